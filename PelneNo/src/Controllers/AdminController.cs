/*
 * Serves admin HTTP endpoints that pass straight through to services: subscription statistics per
 * strategy and per-strategy subscription details from AdminService, reading and partly updating
 * client order settings through AppSettingService, a sink for client log messages, and a health
 * summary built from HealthCheckService. Every action needs the RequireAdminRole policy from the
 * class attribute unless it carries AllowAnonymous. Three actions carry it: the settings read, the
 * log intake and the health check. Failures from the settings update go through the shared
 * HandleFailure inherited from Endpoint.
 */
using PelneNo.Models.DTO;
using PelneNo.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace PelneNo.Controllers;

[ApiController]
[Authorize(Policy = "RequireAdminRole")]
public class AdminController : Endpoint
{
    private ILogger<AdminController> _logger;
    private AdminService _adminService;
    private AppSettingService _appSettingService;
    private HealthCheckService _healthCheckService;

    public AdminController(
        ILogger<AdminController> _logger,
        AdminService _adminService,
        AppSettingService _appSettingService,
        HealthCheckService _healthCheckService
    )
    {
        this._logger = _logger;
        this._adminService = _adminService;
        this._appSettingService = _appSettingService;
        this._healthCheckService = _healthCheckService;
    }


    [HttpGet("api/strategies")]
    public async Task<ActionResult<List<GetStrategySubscriptionStatisticDto>>> ListSubscriptionStatisticsAsync()
    {
        var records = await _adminService.ListSubscriptionStatisticsAsync();
        return Ok(records);
    }

    /// <summary>
    /// The int route constraint means a non-numeric strategyId does not match this route, so the
    /// action is never reached for it.
    /// </summary>
    [HttpGet("api/strategies/{strategyId:int}/subscriptions")]
    public async Task<ActionResult<List<GetStrategySubscriptionDetailDto>>> ListSubscriptionDetailsAsync(int strategyId)
    {
        var records = await _adminService.ListSubscriptionDetailsAsync(strategyId);
        return Ok(records);
    }

    [AllowAnonymous]
    [HttpGet("api/clientOrderSettings")]
    public async Task<ActionResult<GetClientOrderSettingsDto>> GetClientOrderSettingsAsync()
    {
        GetClientOrderSettingsDto setting = await _appSettingService.GetClientOrderSettingsAsync();
        return Ok(setting);
    }

    [AllowAnonymous]
    [HttpPost("api/logs")]
    public ActionResult ReceiveClientLog([FromBody] CreateLogDto createLogDto)
    {
        // Every occurrence of the substring "ERR" is rewritten, so "ERR timeout" is logged as "WRN
        // timeout". The entry is always written at Information level whatever the client sent.
        createLogDto.Message = createLogDto.Message.Replace("ERR", "WRN");
        _logger.LogInformation("客戶端Log: {Message}", createLogDto.Message);
        return Ok();
    }

    [HttpPatch("api/clientOrderSettings")]
    public async Task<ActionResult<GetClientOrderSettingsDto>> UpsertClientOrderSettingsAsync([FromBody] UpdateClientOrderSettingsDto updateClientOrderSettingsDto)
    {
        var result = await _appSettingService.UpsertClientOrderSettingsAsync(updateClientOrderSettingsDto);
        // Match sends a success value to Ok and the error case to HandleFailure, which turns it
        // into a problem-details response.
        return result.Match(Ok, HandleFailure);
    }

    [AllowAnonymous]
    [HttpGet("api/health")]
    public async Task<ActionResult<Dictionary<string, HealthCheckEntryDto>>> HealthCheck()
    {
        var healthReport = await _healthCheckService.CheckHealthAsync();
        var result = new Dictionary<string, HealthCheckEntryDto>();

        foreach (var entry in healthReport.Entries)
        {
            result[entry.Key] = new HealthCheckEntryDto
            {
                Status = entry.Value.Status.ToString(),
                Duration = entry.Value.Duration,
                Error = entry.Value.Exception?.Message,
                Tags = entry.Value.Tags
            };
        }

        // This is added after the loop, so it overwrites any registered check with the same key.
        // It reports the overall report status and total duration rather than a single check.
        result["OrderPlacementService"] = new HealthCheckEntryDto
        {
            Status = healthReport.Status.ToString(),
            Duration = healthReport.TotalDuration,
            Error = null,
            Tags = new[] { "OrderPlacementService" }
        };

        return Ok(result);
    }
}
