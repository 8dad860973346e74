using Coravel.Invocable;

namespace PelneNo.Jobs;

public sealed class ScheduleSettlementRuleJob : IInvocable
{
    // TODO(issue 4, strategy center and contract data: post today's settlement rules).
    public Task Invoke() => throw new NotImplementedException();
}
