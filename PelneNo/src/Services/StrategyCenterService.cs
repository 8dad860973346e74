/*
 * Talks to the strategy center over HTTP through named clients from IHttpClientFactory. It fetches
 * strategies with positions, patches an instrument's current contract month and posts settlement
 * rules. Strategy fetches try the "StrategyCenter" client first and then "StrategyCenterFallBack",
 * and each fetched strategy gets a symbol root display name from ContractInfoService.
 * Single-strategy results are kept in IMemoryCache under the prefix plus the id. Fetch and patch
 * failures are logged and swallowed, while a failed settlement-rule post is rethrown.
 */
using System.Text;
using System.Text.Json;
using PelneNo.Controllers;
using PelneNo.Helpers;
using PelneNo.Models.DTO;
using Microsoft.Extensions.Caching.Memory;

namespace PelneNo.Services;

public class StrategyCenterService
{
    /// <summary>
    /// Combined with the id to form cache keys, so strategy 42 is stored under "STRATEGY42".
    /// </summary>
    private static readonly string CACHE_KEY_PREFIX = "STRATEGY";
    private readonly ILogger<StrategyCenterService> _logger;
    private readonly IMemoryCache _memoryCache;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ContractInfoService _contractInfoService;
    /// <summary>
    /// Case-insensitive matching lets camelCase JSON bind to the DTO properties.
    /// </summary>
    private readonly JsonSerializerOptions options;

    public StrategyCenterService(ILogger<StrategyCenterService> _logger, IMemoryCache _memoryCache,
        IHttpClientFactory _httpClientFactory, ContractInfoService _contractInfoService)
    {
        this._logger = _logger;
        this._memoryCache = _memoryCache;
        this._httpClientFactory = _httpClientFactory;
        this._contractInfoService = _contractInfoService;
        options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
    }

    public async Task<GetStrategyWithPositionChangeDto?> GetStrategyWithPositionAsync(int strategyId,
        bool useCache = true)
    {
        var cacheKey = CACHE_KEY_PREFIX + strategyId;
        // With useCache false the cache is not read, but a fetched result is still written back
        // below, which refreshes the entry.
        if (useCache && _memoryCache.TryGetValue(cacheKey, out GetStrategyWithPositionChangeDto? strategy))
            return strategy;

        var strategies = await GetStrategiesWithPositionAsync([strategyId]);
        // A miss is not cached, so an unknown id triggers a request on every call.
        if (strategies.Count == 0) return null;

        // No expiration options are passed, so the entry stays until the cache evicts it.
        _memoryCache.Set(cacheKey, strategies.First());
        return strategies.First();
    }

    public async Task<List<GetStrategyWithPositionChangeDto>> GetStrategiesWithPositionAsync(List<int> strategyIds)
    {
        // An empty id list returns at once without sending any request.
        if (strategyIds.Count == 0) return [];
        // The ids are joined by commas; [3, 7] gives "api/strategies/position?strategyIds=3,7".
        var url = $"api/strategies/position?strategyIds={string.Join(',', strategyIds)}";

        var strategies = await FetchStrategiesAsync(url, "StrategyCenter");

        // The fallback client runs only when the primary returned null. An empty array from the
        // primary is not null and is returned as is.
        strategies ??= await FetchStrategiesAsync(url, "StrategyCenterFallBack");

        return strategies ?? [];
    }

    public async Task UpdateInstrumentHotContractMonthAsync(string symbolRoot, string contractMonth)
    {
        var httpClient = _httpClientFactory.CreateClient("StrategyCenter");
        // The converted form is used both in the URL and in the error log below.
        symbolRoot = SymbolHelper.ConvertToStrategyCenterSymbolRoot(symbolRoot);

        var url = $"api/instruments/{symbolRoot}";

        var body = new
        {
            currentContractMonth = contractMonth
        };

        var json = JsonSerializer.Serialize(body);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        try
        {
            // The response status is not checked, so only an exception thrown by the send itself
            // reaches the catch. The caller is never told whether the patch succeeded.
            await httpClient.PatchAsync(url, content);
        }
        catch (Exception ex)
        {
            _logger.LogError("更新合約月份失敗 {SymbolRoot} {ContractMonth} {Error}", symbolRoot, contractMonth,
                ex.Message);
        }
    }

    public async Task AddSettlementRuleAsync(string symbolRoot,string contractMonth, decimal settlementPrice)
    {
        var httpClient = _httpClientFactory.CreateClient("StrategyCenter");

        var url = $"api/contractSettlementRules";

        var body = new
        {
            symbolRoot = symbolRoot,
            contractMonth = contractMonth,
            settlementPrice = settlementPrice,
            createTime = DateTimeWrapper.Now
        };

        var json = JsonSerializer.Serialize(body);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        try
        {
            // An error status throws like a failed request, so the success log is written only for
            // an accepted rule.
            var response = await httpClient.PostAsync(url, content);
            response.EnsureSuccessStatusCode();
            _logger.LogInformation("新增結算排程成功 {SymbolRoot} {ContractMonth} {SettlementPrice}", symbolRoot,
                contractMonth, 
                settlementPrice);
        }
        catch (Exception ex)
        {
            // The caller sees the failure, so the rule is tried again on a later run.
            _logger.LogError("新增結算排程失敗 {SymbolRoot} {ContractMonth} {SettlementPrice} {Error}", symbolRoot,
                contractMonth, settlementPrice, ex.Message);
            throw;
        }
    }

    private async Task<List<GetStrategyWithPositionChangeDto>?> FetchStrategiesAsync(string url,
        string clientName)
    {
        try
        {
            var httpClient = _httpClientFactory.CreateClient(clientName);
            var response = await httpClient.GetAsync(url);
            // A non-success status throws into the catch, which makes this method return null and
            // so triggers the fallback.
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            var strategies =
                JsonSerializer.Deserialize<List<GetStrategyWithPositionChangeDto>>(content, options);
            if (strategies is not null)
            {
                //append symbol root display name
                strategies.ForEach(s =>
                {
                    // Display names are set on the deserialized objects themselves, so anything
                    // cached from this list already carries them.
                    s.Strategy.SymbolRootDisplayName = _contractInfoService.GetSymbolRootDisplayName(s.Strategy.SymbolRoot);
                });
                
                return strategies;
            }
        }
        catch (Exception ex)
        {
            _logger.LogError("查詢策略失敗 {ClientName} {Url} {Error}", clientName, url, ex.Message);
        }

        // Null signals failure to the caller. It is also returned when the body deserializes to a
        // JSON null.
        return null;
    }
}
