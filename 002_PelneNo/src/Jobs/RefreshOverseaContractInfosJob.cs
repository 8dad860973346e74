using Coravel.Invocable;

namespace PelneNo.Jobs;

public sealed class RefreshOverseaContractInfosJob : IInvocable
{
    // TODO(issue 4, strategy center and contract data: refresh the overseas contract lists).
    public Task Invoke() => throw new NotImplementedException();
}
