/*
 * Serves the signed-in client's own data: profile read and update, trading condition settings,
 * subscribed strategies, order logs and trading signals. Each action takes the caller's IdNumber
 * or brokerage accounts from User through extension methods, not from the request body or query.
 * Identity fields bound from the query string are overwritten before the service call. Profile
 * results get their BrokerageAccounts replaced from User before being returned. Both list queries
 * have their date bounds replaced by DateTimeWrapper's result before they reach the services.
 */
using PelneNo.Extensions;
using PelneNo.Helpers;
using PelneNo.Models.DTO;
using PelneNo.Models.Query;
using PelneNo.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace PelneNo.Controllers;

[Route("api/client")]
[Authorize(Policy = "RequireClientRole")]
[ApiController]
public class ClientController : Endpoint
{
    private ClientService _clientService;
    private OrderLogService _orderLogService;
    private TradingSignalService _tradingSignalService;
    private ILogger<ClientController> _logger;

    public ClientController(
        ClientService _clientService,
        OrderLogService _orderLogService,
        TradingSignalService _tradingSignalService,
        ILogger<ClientController> _logger
    )
    {
        this._clientService = _clientService;
        this._orderLogService = _orderLogService;
        this._tradingSignalService = _tradingSignalService;
        this._logger = _logger;
    }

    [HttpGet]
    public async Task<ActionResult<GetClientDto>> GetAsync()
    {
        var idNumber = User.GetIdNumber();
        // A null result becomes a NotFoundClient problem response through the inherited
        // HandleFailure.
        var client = await _clientService.GetOrCreateClientAsync(idNumber);
        if (client is not null)
        {
            // BrokerageAccounts is taken from the principal on every request, replacing whatever
            // the service returned in that field.
            client.BrokerageAccounts = User.GetBrokerageAccounts();
            return Ok(client);
        }
        else
        {
            return HandleFailure(DomainErrors.NotFoundClient());
        }
    }

    /// <summary>
    /// 更新用戶資訊，目前限制只能更新 Line 訂閱用的 Notify Token
    /// </summary>
    [HttpPatch]
    public async Task<ActionResult<GetClientDto>> UpdateAsync([FromBody] UpdateClientDto updateClientDto)
    {
        var idNumber = User.GetIdNumber();
        // A null result is reported as UpdateFailed. The log entry with the caller's IP is written
        // only when the update returns a client.
        var client = await _clientService.UpdateAsync(idNumber, updateClientDto);
        if (client is not null)
        {
            _logger.LogInformation("{IdNumber}({IpAddress})更新notfiy token",
                idNumber, User.GetIpAddress());
            client.BrokerageAccounts = User.GetBrokerageAccounts();
            return Ok(client);
        }
        else
        {
            return HandleFailure(DomainErrors.UpdateFailed());
        }
    }


    #region 交易條件

    [HttpGet("settings")]
    public async Task<ActionResult<List<GetConditionSettingDto>>> ListConditionSettingsAsync()
    {
        var idNumber = User.GetIdNumber();
        var records = await _clientService.ListConditionSettingsAsync(idNumber);
        return Ok(records);
    }

    #endregion 交易條件

    #region 訂閱策略

    [HttpGet("strategies")]
    public async Task<ActionResult<List<GetStrategyWithPositionChangeDto>>> ListStrategiesAsync()
    {
        var idNumber = User.GetIdNumber();
        var records = await _clientService.ListStrategiesAsync(idNumber);
        return Ok(records);
    }

    #endregion 訂閱策略

    #region 交易紀錄

    [HttpGet("orderLogs")]
    public async Task<ActionResult<List<GetOrderLogDto>>> ListOrderLogsAsync([FromQuery] ListOrderLogsQuery query)
    {
        // Overwriting BrokerageAccounts limits the log search to the caller's own accounts,
        // whatever the query string held. Each date bound is then replaced with DateTimeWrapper's
        // result for it.
        query.BrokerageAccounts = User.GetBrokerageAccounts();
        query.DatetimeGte = DateTimeWrapper.HandleDatetimeGte(query.DatetimeGte);
        query.DatetimeLte = DateTimeWrapper.HandleDatetimeLte(query.DatetimeLte);
        var records = await _orderLogService.ListOrderLogsAsync(query);
        return Ok(records);
    }

    #endregion

    #region 訊號即時報表

    [HttpGet("tradingSignals")]
    public async Task<ActionResult<List<GetTradingSignalDto>>> ListTradingSignalsAsync([FromQuery] ListTradingSignalsQuery query)
    {
        var idNumber = User.GetIdNumber();
        // IdNumber is set from the principal, replacing any value bound from the query string, so
        // the service lists signals for the caller's IdNumber only.
        query.IdNumber = idNumber;
        query.DatetimeGte = DateTimeWrapper.HandleDatetimeGte(query.DatetimeGte);
        query.DatetimeLte = DateTimeWrapper.HandleDatetimeLte(query.DatetimeLte);
        var records = await _tradingSignalService.ListTradingSignalsAsync(query);
        return Ok(records);
    }

    #endregion 訊號即時報表
}
