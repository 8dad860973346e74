/*
 * Works out the next 14:00 Taiwan run and selects the conditions that run's check date would
 * expire. Each selected condition gets a notice with the hours left and the run time converted
 * back to UTC.
 */
using Coravel.Invocable;
using PelneNo.Helpers;
using PelneNo.Services.Notify;
using PelneNo.UoW;

namespace PelneNo.Jobs;

/// <summary>
/// 條件單有效天數模式：每小時通知下一次 14:00 停用排程將停用的交易條件，距停用不足 24 小時時發送；
/// 14:00 當小時不含本次停用的交易條件；相同內容的通知只發送一次。
/// </summary>
public sealed class NotifyExpiringTradingConditionsJob(UnitOfWork _unitOfWork, INotifyService _notifyService) : IInvocable
{
    public async Task Invoke()
    {
        var taiwanNow = DateTimeWrapper.TaiwanNow;
        var nextRun = taiwanNow.Date + DeactivateExpiredTradingConditionsJob.RunTime;
        // At 13:30 the gap is 0.5 hours, floored to 0. At 14:10 the next run is tomorrow: 23.8
        // hours, floored to 23. At exactly 14:00:00 the gap is 24, the only case that returns
        // below.
        if (nextRun <= taiwanNow)
        {
            nextRun = nextRun.AddDays(1);
        }

        var hoursBeforeExpiry = (int)Math.Floor((nextRun - taiwanNow).TotalHours);
        if (hoursBeforeExpiry >= 24)
        {
            return;
        }

        var checkDate = DeactivateExpiredTradingConditionsJob.CheckDate(nextRun.Date);
        // 停用排程當小時，本次停用的交易條件不再通知
        var thisRunCheckDate = taiwanNow.Hour == DeactivateExpiredTradingConditionsJob.RunTime.Hours
            ? DeactivateExpiredTradingConditionsJob.CheckDate(taiwanNow.Date) : (DateTime?)null;
        var tradingConditions = await _unitOfWork.TradingConditionRepository.ListTradingConditionsWithClientAsync(true);
        foreach (var tradingCondition in tradingConditions.Where(t => DeactivateExpiredTradingConditionsJob.IsExpired(t, checkDate)
            && !(thisRunCheckDate is { } date && DeactivateExpiredTradingConditionsJob.IsExpired(t, date))))
        {
            // Subtracting 8 hours turns the Taiwan run time back into UTC.
            await _notifyService.SendConditionExpiryNotificationAsync(tradingCondition, tradingCondition.Client!, hoursBeforeExpiry, nextRun.AddHours(-8));
        }
    }
}
