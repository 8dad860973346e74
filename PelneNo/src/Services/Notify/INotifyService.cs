/*
 * Declares asynchronous notifications sent to a Client about trading signals, order-limit
 * breaches, orders, executions, deactivation, and trading-condition expiry or ended subscriptions;
 * each returns a Task for callers to await.
 */
using PelneNo.Models.PO;

namespace PelneNo.Services.Notify
{
    public interface INotifyService
    {
        Task SendSignalNotificationAsync(TradingSignal tradingSignal, Client client);
        Task SendExceedOrderLimitNotificationAsync(TradingSignal tradingSignal, Client client);
        Task SendOrderNotificationAsync(OrderLog orderLog, Client client);
        Task SendExecutionNotificationAsync(ExecutionLog executionLog, Client client);
        Task SendDeactivatedNotificationAsync(Client client);
        /// <summary>
        /// The lead time in hours and the expiry moment arrive as separate arguments, and nothing
        /// here requires them to agree.
        /// </summary>
        Task SendConditionExpiryNotificationAsync(TradingCondition tradingCondition, Client client, int hoursBeforeExpiry, DateTime expiryDatetime);
        Task SendSubscriptionExpiredNotificationAsync(TradingCondition tradingCondition, Client client);
    }
}
