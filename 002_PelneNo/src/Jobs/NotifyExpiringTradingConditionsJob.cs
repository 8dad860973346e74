using Coravel.Invocable;

namespace PelneNo.Jobs;

public sealed class NotifyExpiringTradingConditionsJob : IInvocable
{
    // TODO(issue 7, deactivation and expiry jobs: warn of conditions about to expire).
    public Task Invoke() => throw new NotImplementedException();
}
