/*
 * Accepts a batch of trading signals by POST and passes it to the service. The IP safelist filter
 * runs first, so callers outside the configured ranges get 403.
 */
using PelneNo.ActionFilters;
using PelneNo.Models.DTO;
using PelneNo.Services;
using Microsoft.AspNetCore.Mvc;


namespace PelneNo.Controllers;

[Route("api/tradingSignal")]
[ServiceFilter(typeof(IpAddressFilterAttribute))]
[ApiController]
public class TradingSignalController(TradingSignalService _tradingSignalService) : Endpoint
{
    [HttpPost]
    public async Task<ActionResult> ReceiveTradingSignalAsync([FromBody] List<CreateTradingSignalDto> dtos)
    {
        await _tradingSignalService.HandleTradingSignal(dtos);

        return Ok();
    }
}
