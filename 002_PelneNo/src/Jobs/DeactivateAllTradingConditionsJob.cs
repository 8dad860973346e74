using Coravel.Invocable;

namespace PelneNo.Jobs;

public sealed class DeactivateAllTradingConditionsJob : IInvocable
{
    // TODO(issue 7, deactivation and expiry jobs: deactivate every valid condition).
    public Task Invoke() => throw new NotImplementedException();
}
