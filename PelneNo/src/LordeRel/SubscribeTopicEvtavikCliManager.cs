/*
 * Receives pushed order and execution reports from the middle tier and stores them. The base
 * constructor opens the connection, and this constructor then subscribes to TscRsp/Fut. Each
 * pushed message reaches OnMessage, which parses it into an OrderExecutionReport and routes it by
 * ResponseType. An order report is inserted once per OrderDatetime and OrderSerialNumber and then
 * sent through INotifyService. An execution report updates the row matched on serial number, order
 * number and trade date, or is inserted as a new row. Each handler creates its own DI scope, so
 * each message gets a fresh UnitOfWork.
 */
using AlmeRix;
using PelneNo.Configurations;
using PelneNo.Models.PO;
using PelneNo.Models.POJO;
using PelneNo.Services.Notify;
using PelneNo.UoW;
using Microsoft.EntityFrameworkCore;
using System.Threading.Channels;

namespace PelneNo.LordeRel
{
    /// <summary>
    /// 主動回報功能
    /// </summary>
    public sealed class SubscribeTopicEvtavikCliManager : BaseEvtavikCliManager
    {

        /// <summary>
        /// <see cref="ILogger{TCategoryName}"/> 主動回報日誌
        /// </summary>
        private readonly ILogger<SubscribeTopicEvtavikCliManager> _logger;

        /// <summary>
        /// <see cref="IServiceProvider"/> 服務提供者
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// 建構式
        /// </summary>
        public SubscribeTopicEvtavikCliManager(ILogger<SubscribeTopicEvtavikCliManager> logger, IServiceProvider serviceProvider) : base(
                logger,
                "INI\\主動回報.ini",
                "demo-user",
                "<PASSWORD>")
        {
            // The logger is stored again here because the base class keeps its copy private.
            _logger = logger;
            _serviceProvider = serviceProvider;

            // 訂閱 回報時間/成交
            _tscCli.subscribeNoRecover("TscRsp", "Fut");
        }

        /// <summary>
        /// 主動回報
        /// </summary>
        protected override async void OnMessage(object cli, object subr, int why)
        {
            // receive(0) reads the message from the subscriber passed with the event. A message
            // that FromMessage cannot parse gives a null report and is dropped.
            var message = ((ITscCliSubscriber)subr).receive(0);

            var report = OrderExecutionReport.FromMessage(message);

            if (report is null)
            {
                return;
            }

            // 根據回報類型分發處理
            if (report.ResponseType == OrderExecutionReport.ORDER)
            {
                // A report whose type is neither ORDER nor EXECUTION matches neither branch and is
                // ignored.
                var orderLog = report.ToOrderLog();
                await HandleOrderLog(orderLog);
            }
            else if (report.ResponseType == OrderExecutionReport.EXECUTION)
            {
                var executionLog = report.ToExecutionLog();
                await HandleExecutionLog(executionLog);
            }
        }

        /// <summary>
        /// 處理委託回報
        /// </summary>
        /// <param name="orderLog">委託記錄</param>
        private async Task HandleOrderLog(OrderLog? orderLog)
        {
            if (orderLog is null)
            {
                return;
            }

            try
            {
                // A new scope per report gives each message its own UnitOfWork, which is disposed
                // when the method returns.
                using var scope = _serviceProvider.CreateScope();
                var unitOfWork = scope.ServiceProvider.GetRequiredService<UnitOfWork>();
                // A report already stored with the same OrderDatetime and OrderSerialNumber is
                // skipped, so a repeated push is not inserted or notified a second time.
                if (await unitOfWork.OrderLogRepository.AnyAsync(o =>
                   o.OrderDatetime == orderLog.OrderDatetime
                   && o.OrderSerialNumber == orderLog.OrderSerialNumber))
                {
                    return;
                }

                unitOfWork.OrderLogRepository.Add(orderLog);
                await unitOfWork.SaveChangesAsync();

                // After the save, the row is read back by orderLog.Id together with its
                // TradingCondition and that condition's Client, which the notification call needs.
                var orderLogTarget = await unitOfWork.OrderLogRepository.Reads().Where(o => o.Id == orderLog.Id)
                    .Include(o => o.TradingCondition)
                    .ThenInclude(t => t.Client)
                    .FirstOrDefaultAsync();

                if (orderLogTarget != null)
                {
                    var notifyService = scope.ServiceProvider.GetRequiredService<INotifyService>();
                    var client = orderLogTarget.TradingCondition.Client;

                    await notifyService.SendOrderNotificationAsync(orderLogTarget, client);
                }
                return;
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings and not rethrown, so one bad report does not
                // stop later messages from being handled.
                _logger.LogWarning(ex, $"處理委託回報失敗 {orderLog.OrderNumber} {orderLog.OrderSerialNumber} {orderLog.BrokerageAccount}");
            }
        }

        /// <summary>
        /// 處理成交回報
        /// </summary>
        /// <param name="executionLog">成交記錄</param>
        private async Task HandleExecutionLog(ExecutionLog? executionLog)
        {
            if (executionLog is null)
            {
                return;
            }

            try
            {
                using var scope = _serviceProvider.CreateScope();
                var unitOfWork = scope.ServiceProvider.GetRequiredService<UnitOfWork>();


                // Execution rows are keyed by serial number, order number and trade date. A later
                // report for the same order overwrites the stored quantities, status and error
                // fields instead of adding a row.
                var executionLogTarget = await unitOfWork.ExecutionLogRepository.Reads()
                    .Where(o =>
                        o.OrderSerialNumber == executionLog.OrderSerialNumber
                        && o.OrderNumber == executionLog.OrderNumber
                        && o.TradeDate == executionLog.TradeDate
                        )
                    .FirstOrDefaultAsync();
                if (executionLogTarget is not null)
                {
                    executionLogTarget.ExecutionDatetime = executionLog.ExecutionDatetime;
                    executionLogTarget.AvgDealtPrice = executionLog.AvgDealtPrice;
                    executionLogTarget.DealtQty = executionLog.DealtQty;
                    executionLogTarget.UnDealtQty = executionLog.UnDealtQty;
                    executionLogTarget.KillQty = executionLog.KillQty;
                    executionLogTarget.Status = executionLog.Status;
                    executionLogTarget.ErrorCode = executionLog.ErrorCode;
                    executionLogTarget.ErrorMessage = executionLog.ErrorMessage;
                    executionLogTarget.RecordDatetime = executionLog.RecordDatetime;

                    unitOfWork.ExecutionLogRepository.Update(executionLogTarget);
                    await unitOfWork.SaveChangesAsync();

                    return;
                }

                // No match means this is the first report for that order on that trade date, so
                // the incoming log is inserted as is.
                unitOfWork.ExecutionLogRepository.Add(executionLog);
                await unitOfWork.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, $"處理成交回報失敗 {executionLog.OrderNumber} {executionLog.OrderSerialNumber} {executionLog.BrokerageAccount}");
            }
        }
    }
}
