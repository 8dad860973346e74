using Coravel.Invocable;

namespace PelneNo.Jobs;

public sealed class DeactivateExpiredTradingConditionsJob : IInvocable
{
    // TODO(issue 7, deactivation and expiry jobs: deactivate expired conditions).
    public Task Invoke() => throw new NotImplementedException();
}
