/*
 * Loads the conditions, marks each inactive with a deactivation time, saves once and then notifies
 * the clients. The same helper serves the expiry job, which passes its own filtered list.
 */
using Coravel.Invocable;
using PelneNo.Helpers;
using PelneNo.Services.Notify;
using PelneNo.UoW;

namespace PelneNo.Jobs;

/// <summary>
/// 依排程(每日、每週、每月)停用所有啟用中的交易條件，並通知每位客戶重新設定
/// </summary>
public sealed class DeactivateAllTradingConditionsJob(
    ILogger<DeactivateAllTradingConditionsJob> _logger,
    UnitOfWork _unitOfWork,
    INotifyService _notifyService) : IInvocable
{
    public async Task Invoke()
    {
        var tradingConditions = await _unitOfWork.TradingConditionRepository.ListTradingConditionsWithClientAsync(true);
        await DeactivateAndNotifyAsync(_unitOfWork, _notifyService, tradingConditions);
        _logger.LogInformation("停用所有交易條件 {Count} 筆", tradingConditions.Count);
    }

    /// <summary>
    /// 停用交易條件後，每位客戶收到一次重置通知
    /// </summary>
    internal static async Task DeactivateAndNotifyAsync(UnitOfWork unitOfWork, INotifyService notifyService, List<Models.PO.TradingCondition> tradingConditions)
    {
        foreach (var tradingCondition in tradingConditions)
        {
            tradingCondition.Valid = false;
            tradingCondition.DeactivateDatetime = DateTimeWrapper.Now;
        }
        // One save covers every change and runs before any notice, so a failing save sends no
        // notices.
        await unitOfWork.SaveChangesAsync();

        // Client! assumes each condition was loaded with its client. DistinctBy means a client
        // with three conditions gets one notice.
        foreach (var client in tradingConditions.Select(t => t.Client!).DistinctBy(c => c.IDNumber))
        {
            await notifyService.SendDeactivatedNotificationAsync(client);
        }
    }
}
