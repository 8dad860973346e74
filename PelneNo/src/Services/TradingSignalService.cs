/*
 * Stores each incoming trading signal once, then, for every trading condition of the signal's
 * strategy, notifies the condition's client and may place an order. An order goes out when the
 * strategy's instrument trades the condition's symbol root and the account is under the daily
 * order limit; its size is the change in position times the condition's order multiplier.
 * PlaceOrderAsync sends symbol roots that ContractInfoService counts as Taiwan's through the XML
 * client manager and all others through the socket manager. ListTradingSignalsAsync returns up to
 * 100 stored signals from a client's subscribed strategies within a time window.
 */
using MapsterMapper;
using Microsoft.EntityFrameworkCore;
using PelneNo.Configurations;
using PelneNo.Factories.Xml;
using PelneNo.Helpers;
using PelneNo.LordeRel;
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using PelneNo.Models.Query;
using PelneNo.Models.Socket.Common;
using PelneNo.Models.Socket.Request;
using PelneNo.Services.Notify;
using PelneNo.SocketClients;
using PelneNo.UoW;

namespace PelneNo.Services;

/// <summary>
/// 接收策略中心的交易訊號：儲存訊號、通知跟單客戶並依其交易條件下單。
/// 國內商品經中台下單，國外商品經 FOMS Socket 下單；委託紀錄由回報建立。
/// </summary>
public sealed class TradingSignalService(
    ILogger<TradingSignalService> _logger,
    UnitOfWork _unitOfWork,
    IMapper _mapper,
    INotifyService _notifyService,
    StrategyCenterService _strategyCenterService,
    ContractInfoService _contractInfoService,
    XmlHelper _xmlHelper,
    PlaceOrderEvtavikCliManager _placeOrderEvtavikCliManager,
    SocketManager _socketManager)
{
    public async Task HandleTradingSignal(List<CreateTradingSignalDto> dtos)
    {
        // Each signal is committed before its orders go out, so a later dto with the same Id, in
        // this list or in a later call, is caught by AnyAsync and skipped.
        foreach (var dto in dtos)
        {
            // 同一訊號只處理一次
            if (await _unitOfWork.TradingSignalRepository.AnyAsync(s => s.Id == dto.Id))
            {
                _logger.LogInformation("重複的交易訊號 {Id}", dto.Id);
                continue;
            }

            var tradingSignal = _mapper.Map<TradingSignal>(dto);
            _unitOfWork.TradingSignalRepository.Add(tradingSignal);
            await _unitOfWork.SaveChangesAsync();

            // An unknown strategy leaves instrument null: clients are still notified, but the
            // check below stops every order.
            var strategy = await _strategyCenterService.GetStrategyWithPositionAsync(dto.StrategyId);
            var instrument = strategy is null ? null : await _unitOfWork.InstrumentRepository.Read(i => i.SymbolRoot == strategy.Strategy.SymbolRoot);
            // These lookups run once per signal and are shared by all its conditions; the order
            // counts are looked up below by the "branch-account" key.
            var tradingConditions = await _unitOfWork.TradingConditionRepository.ListTradingConditionsByStrategyIdAsync(dto.StrategyId, true, true);
            var clients = await _unitOfWork.ClientRepository.ListByIdNumbers(tradingConditions.Select(c => c.IDNumber));
            var dailyOrderCounts = await _unitOfWork.OrderLogRepository.GetClientDailyOrderCountByStrategyId(dto.StrategyId);

            foreach (var tradingCondition in tradingConditions)
            {
                // First throws when no client has the condition's IDNumber. The notification comes
                // before the tradable check, so a client is told of the signal even when no order
                // follows.
                var client = clients.First(c => c.IDNumber == tradingCondition.IDNumber);
                await _notifyService.SendSignalNotificationAsync(tradingSignal, client);

                // 只下策略商品可交易的商品
                if (instrument is null || !instrument.TradableSymbolRoots.Contains(tradingCondition.SymbolRoot!))
                {
                    continue;
                }

                var brokerageAccount = $"{tradingCondition.BranchCode}-{tradingCondition.AccountNumber}";
                // An account with no orders today is absent from the counts and reads as 0.
                if (dailyOrderCounts.GetValueOrDefault(brokerageAccount) >= ConfigurationHelper.MaxDailyOrderLimit)
                {
                    await _notifyService.SendExceedOrderLimitNotificationAsync(tradingSignal, client);
                    continue;
                }

                // Previous position 1, current -1 and multiplier 2 give (-1 - 1) * 2 = -4, which
                // becomes a sell of 4 below.
                var quantity = (dto.CurrentPosition - dto.PreviousPosition) * tradingCondition.OrderMultiplier;
                if (quantity == 0)
                {
                    continue;
                }

                await PlaceOrderAsync(tradingCondition, quantity > 0 ? "B" : "S", Math.Abs(quantity));
            }
        }
    }

    public async Task<List<GetTradingSignalDto>> ListTradingSignalsAsync(ListTradingSignalsQuery query)
    {
        var subscriptions = await _unitOfWork.StrategySubscriptionRepository.GetSubscriptionsAsync(query.IdNumber);
        var strategyIds = subscriptions.Select(s => s.StrategyId).Distinct().ToList();

        var tradingSignalsQuery = _unitOfWork.TradingSignalRepository.Reads()
            .Where(s => strategyIds.Contains(s.StrategyId))
            .Where(s => s.ReceiveDatetime >= query.DatetimeGte && s.ReceiveDatetime <= query.DatetimeLte);

        // Any value other than "desc", in any letter case, sorts ascending.
        if (query.SortOrder.Equals("desc", StringComparison.OrdinalIgnoreCase))
            tradingSignalsQuery = tradingSignalsQuery.OrderByDescending(s => s.ReceiveDatetime);
        else
            tradingSignalsQuery = tradingSignalsQuery.OrderBy(s => s.ReceiveDatetime);

        // Take runs after the sort, so the 100 rows are the earliest or the latest in the window.
        var tradingSignals = await tradingSignalsQuery.Take(100).ToListAsync();

        var responses = new List<GetTradingSignalDto>();
        foreach (var tradingSignal in tradingSignals)
        {
            var response = _mapper.Map<GetTradingSignalDto>(tradingSignal);
            // One strategy-center call per signal. An unknown strategy leaves the names as the
            // mapper set them.
            var strategy = await _strategyCenterService.GetStrategyWithPositionAsync(response.StrategyId);
            if (strategy is not null)
            {
                response.StrategyName = strategy.Strategy.Name;
                response.StrategyDisplayName = strategy.Strategy.DisplayName;
            }
            responses.Add(response);
        }

        return responses;
    }

    /// <summary>
    /// 以熱門合約下單；任務代號 #策略@交易條件# 讓回報找回交易條件
    /// </summary>
    private async Task PlaceOrderAsync(TradingCondition tradingCondition, string buySell, int quantity)
    {
        var symbolRoot = tradingCondition.SymbolRoot!;
        // A symbol root with no hot contract is ordered with an empty contract month.
        var contractMonth = _contractInfoService.GetHotContract(symbolRoot) ?? string.Empty;
        // Strategy 7 and condition 42 give "#7@42#".
        var taskId = $"#{tradingCondition.StrategyId}@{tradingCondition.Id}#";

        // Taiwan symbol roots return here; only the others reach the socket request.
        if (_contractInfoService.IsTaiwanSymbolRoot(symbolRoot))
        {
            var request = PlaceOrderXmlFactory.Create(tradingCondition, contractMonth, buySell, quantity, taskId);
            await _placeOrderEvtavikCliManager.SendXmlAsync(_xmlHelper.Serialize(request), taskId);
            return;
        }

        var body = new PlaceOrderSocketRequestBody
        {
            BranchCode = new PaddingString(tradingCondition.BranchCode, 7).ToString(),
            AccountNumber = new PaddingString(tradingCondition.AccountNumber, 10).ToString(),
            Exchange = _contractInfoService.GetContractInfoBySymbolRoot(symbolRoot)?.Exchange ?? string.Empty,
            BuySell = buySell,
            SymbolRoot = symbolRoot,
            ContractMonth = contractMonth,
            OrderQty = quantity.ToString(),
            ClientInfo = tradingCondition.IpAddress,
        };
        await _socketManager.PlaceOrderAsync(body, taskId);
    }
}
