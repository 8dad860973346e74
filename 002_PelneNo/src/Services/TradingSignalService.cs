using PelneNo.Models.DTO;
using PelneNo.Models.Query;

namespace PelneNo.Services;

public sealed class TradingSignalService
{
    // TODO(issue 6, trading signals and orders): store the signals and place the orders.
    public Task HandleTradingSignal(List<CreateTradingSignalDto> dtos) => throw new NotImplementedException();

    // TODO(issue 6, trading signals and orders): list the client's signals.
    public Task<List<GetTradingSignalDto>> ListTradingSignalsAsync(ListTradingSignalsQuery query) => throw new NotImplementedException();
}
