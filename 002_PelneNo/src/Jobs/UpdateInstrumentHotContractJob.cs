using Coravel.Invocable;

namespace PelneNo.Jobs;

public sealed class UpdateInstrumentHotContractJob : IInvocable
{
    // TODO(issue 4, strategy center and contract data: send each instrument's hot contract to the strategy center).
    public Task Invoke() => throw new NotImplementedException();
}
