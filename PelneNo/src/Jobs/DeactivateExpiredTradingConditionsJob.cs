/*
 * Computes the comparison date from today's Taiwan date, keeps the conditions whose activation is
 * too old, and hands them to the shared deactivate-and-notify helper. The notify job reuses
 * CheckDate and IsExpired, so both jobs agree on what expires.
 */
using Coravel.Invocable;
using PelneNo.Configurations;
using PelneNo.Helpers;
using PelneNo.Models.PO;
using PelneNo.Services.Notify;
using PelneNo.UoW;

namespace PelneNo.Jobs;

/// <summary>
/// 條件單有效天數模式：每日 14:00 停用啟用日距檢查日超過 ConditionExpiryDays 天的交易條件，並通知客戶。
/// 檢查日為週六或週日時，以當週週五比較。
/// </summary>
public sealed class DeactivateExpiredTradingConditionsJob(
    ILogger<DeactivateExpiredTradingConditionsJob> _logger,
    UnitOfWork _unitOfWork,
    INotifyService _notifyService) : IInvocable
{
    /// <summary>
    /// 停用排程的台灣時間
    /// </summary>
    internal static readonly TimeSpan RunTime = TimeSpan.FromHours(14);

    public async Task Invoke()
    {
        var checkDate = CheckDate(DateTimeWrapper.TaiwanNow.Date);
        var tradingConditions = (await _unitOfWork.TradingConditionRepository.ListTradingConditionsWithClientAsync(true))
            .Where(t => IsExpired(t, checkDate))
            .ToList();

        await DeactivateAllTradingConditionsJob.DeactivateAndNotifyAsync(_unitOfWork, _notifyService, tradingConditions);
        _logger.LogInformation("停用逾期交易條件 {Count} 筆 (檢查日 {CheckDate:yyyy-MM-dd})", tradingConditions.Count, checkDate);
    }

    /// <summary>
    /// 台灣日期的比較日：週六、週日改以當週週五
    /// </summary>
    internal static DateTime CheckDate(DateTime taiwanDate) => taiwanDate.DayOfWeek switch
    {
        DayOfWeek.Saturday => taiwanDate.AddDays(-1),
        DayOfWeek.Sunday => taiwanDate.AddDays(-2),
        _ => taiwanDate,
    };

    /// <summary>
    /// 啟用日(台灣日期)距比較日超過設定天數
    /// </summary>
    internal static bool IsExpired(TradingCondition tradingCondition, DateTime checkDate)
        => (checkDate - tradingCondition.ActivateDatetime.AddHours(8).Date).Days > ConfigurationHelper.DeactivateCronJobSettings.ConditionExpiryDays;
}
