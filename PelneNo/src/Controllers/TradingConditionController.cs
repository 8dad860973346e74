/*
 * Client endpoints to create, deactivate and list trading conditions, restricted by the
 * RequireClientRole policy. Each action takes the identity number from the authenticated user
 * instead of from the request, so the identity passed to the service is the caller's own. Service
 * results are logged, then mapped through Match to a 200 or to the HandleFailure response.
 */
using FuturesAI.SharedKernel.Monads;
using PelneNo.Extensions;
using PelneNo.Helpers;
using PelneNo.Models.DTO;
using PelneNo.Models.Query;
using PelneNo.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace PelneNo.Controllers;

[ApiController]
[Route("api/client/tradingConditions")]
[Authorize(Policy = "RequireClientRole")]
public class TradingConditionController(TradingConditionService _tradingConditionService, ILogger<TradingConditionController> _logger) : Endpoint
{
    [HttpPost]
    public async Task<ActionResult<GetTradingConditionDto>> CreateTradingConditionAsync([FromBody] CreateTradingConditionDto tradingConditionDto)
    {
        var brokerageAccounts = User.GetBrokerageAccounts();
        // Rejects the request with a not-found error, before the service is called, when the
        // requested account is not among the user's brokerage accounts.
        if (!brokerageAccounts.Contains(tradingConditionDto.BrokerageAccount))
        {
            return HandleFailure(DomainErrors.NotFoundBrokerageAccount());
        }

        // Overwrites any IDNumber supplied in the body, so the service only ever receives the
        // caller's own.
        tradingConditionDto.IDNumber = User.GetIdNumber();
        var result = await _tradingConditionService.CreateAsync(tradingConditionDto);

        if (result.IsFailure)
        {
            _logger.LogWarning("啟用條件單失敗 {Body} {Reason}", tradingConditionDto, result.Error.Message);
        }
        else
        {
            _logger.LogInformation("啟用條件單成功 {Body}", tradingConditionDto);
        }

        return result.Match(Ok, HandleFailure);
    }

    [HttpDelete("{conditionId}")]
    public async Task<ActionResult<GetTradingConditionDto>> DeactivateTradingConditionAsync(int conditionId)
    {
        var idNumber = User.GetIdNumber();

        var result = await _tradingConditionService.DeactivateAsync(conditionId, idNumber);
        if (result.IsFailure)
        {
            _logger.LogWarning("{IdNumber}({ClientIp})停用條件單ID{Id}失敗 {Reason}", idNumber, User.GetIpAddress(), conditionId, result.Error.Message);
        }
        else
        {
            _logger.LogInformation("{IdNumber}({ClientIp})停用條件單ID{Id}成功", idNumber, User.GetIpAddress(), conditionId);
        }

        return result.Match(Ok, HandleFailure);
    }

    [HttpGet]
    public async Task<ActionResult<List<GetTradingConditionDto>>> ListConditionsAsync([FromQuery] ListTradingConditionsQuery query)
    {
        var idnumber = User.GetIdNumber();
        // As in create, any IdNumber supplied in the query string is replaced by the caller's own.
        query.IdNumber = idnumber;

        var result = await _tradingConditionService.ListTradingConditionsByIdNumber(query);

        return Ok(result);
    }
}
