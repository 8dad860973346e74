using Coravel.Invocable;

namespace PelneNo.Jobs;

public sealed class RefreshTaiwanContractInfosJob : IInvocable
{
    // TODO(issue 4, strategy center and contract data: refresh the domestic contract lists).
    public Task Invoke() => throw new NotImplementedException();
}
