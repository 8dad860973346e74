/*
 * Downloads the product XML and walks every Topic. For each Taiwan contract ending today with a
 * published price, it posts one settlement rule and marks it in the memory cache.
 */
using System.Globalization;
using System.Xml.Linq;
using Coravel.Invocable;
using Microsoft.Extensions.Caching.Memory;
using PelneNo.Helpers;
using PelneNo.Services;

namespace PelneNo.Jobs;

/// <summary>
/// 國內合約於最後交易日收盤後，將其最後結算價排入策略中心的結算規則。
/// 報價主機的 ProductBaseSv1802T1.xml 提供到期日(EndDate)與結算價(SettlementPrice)；
/// 結算價公布前每 5 分鐘重試，每個合約只送一次。
/// </summary>
public sealed class ScheduleSettlementRuleJob(
    ContractInfoService _contractInfoService,
    StrategyCenterService _strategyCenterService,
    IMemoryCache _memoryCache) : IInvocable
{
    private static readonly string CACHE_KEY_PREFIX = "SETTLEMENT";

    public async Task Invoke()
    {
        // No file means nothing to do until the next run.
        var xml = await _contractInfoService.GetXmlAsync("ProductBaseSv1802T1.xml");
        if (xml is null)
        {
            return;
        }

        var today = DateTimeWrapper.TaiwanNow.ToString("yyyyMMdd");
        foreach (var topic in XDocument.Parse(xml).Root!.Elements("Topic"))
        {
            var symbol = (string?)topic.Element("ComID") ?? string.Empty;
            var endDate = (string?)topic.Element("EndDate") ?? string.Empty;
            var settlementPrice = (string?)topic.Element("SettlementPrice");
            if (symbol.Length != 5 || endDate != today || settlementPrice is null)
            {
                continue;
            }

            // A 5-character ComID such as ABCDE yields root ABC, and the first six characters of
            // the yyyyMMdd end date give the month.
            var symbolRoot = symbol[..3];
            var contractMonth = endDate[..6];
            var cacheKey = $"{CACHE_KEY_PREFIX}{symbolRoot}{contractMonth}";
            if (!_contractInfoService.IsTaiwanSymbolRoot(symbolRoot) || _memoryCache.TryGetValue(cacheKey, out _))
            {
                continue;
            }

            // A price that is not a plain decimal throws here and stops the remaining topics.
            await _strategyCenterService.AddSettlementRuleAsync(
                SymbolHelper.ConvertToStrategyCenterSymbolRoot(symbolRoot),
                contractMonth,
                decimal.Parse(settlementPrice, CultureInfo.InvariantCulture));
            // The mark is set only after the post returns, so a failed post is retried on the next
            // run. The in-process cache is lost on restart.
            _memoryCache.Set(cacheKey, true, TimeSpan.FromDays(1));
        }
    }
}
