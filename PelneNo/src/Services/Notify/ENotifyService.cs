/*
 * Turns trading events for one client into Chinese push messages and posts each one to a notify
 * server over HTTP. Each public method looks up the strategy's display name through
 * StrategyCenterService and builds a title, a short description and a multi-line content. It then
 * passes these, with the client's ID number, to SendNotifyAsync. The expiry paths first store a
 * ConditionNotificationRecord and push only when that store succeeds, so an identical message for
 * one condition goes out once. Every request is signed with a timestamp-based sequence and a token
 * derived from it and the configured API key, and a failed push is logged, not thrown.
 */
using PelneNo.Configurations;
using PelneNo.Models.Database;
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using PelneNo.UoW;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.Text;
using System.Text.Json;

namespace PelneNo.Services.Notify
{
    public sealed class ENotifyService : INotifyService
    {
        private readonly ILogger<ENotifyService> _logger;
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Used only to open a fresh scope for the notification-record write.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private readonly ContractInfoService _contractInfoService;
        private readonly StrategyCenterService _strategyCenterService;

        public ENotifyService(
            ILogger<ENotifyService> _logger,
            IHttpClientFactory _httpClientFactory,
            IServiceProvider _serviceProvider,
            ContractInfoService _contractInfoService,
            StrategyCenterService _strategyCenterService
            )
        {
            this._logger = _logger;
            this._httpClientFactory = _httpClientFactory;
            this._serviceProvider = _serviceProvider;
            this._contractInfoService = _contractInfoService;
            this._strategyCenterService = _strategyCenterService;
        }

        public async Task SendSignalNotificationAsync(TradingSignal tradingSignal, Client client)
        {
            // 推播策略訊號
            var strategyWithPositionChangeDto = await _strategyCenterService.GetStrategyWithPositionAsync(tradingSignal.StrategyId, true);
            // Without strategy data no signal push is sent at all, unlike the order and execution
            // reports.
            if (strategyWithPositionChangeDto == null)
                return;

            // The product name comes from the strategy's symbol root, not from the signal itself.
            var productName = _contractInfoService.GetSymbolRootDisplayName(strategyWithPositionChangeDto.Strategy.SymbolRoot);
            var strategyDisplayName = strategyWithPositionChangeDto.Strategy.DisplayName ?? string.Empty;
            // Computed once for both the content and the description; a Bs other than exactly B or
            // S throws here, before anything is sent.
            var strBs = ConvertBsChinese(tradingSignal.Bs);

            var message = new StringBuilder();
            message.AppendLine($"策略名稱: {strategyDisplayName}")
                  .AppendLine($"策略商品: {productName}")
                  .AppendLine($"訊號口數: {tradingSignal.Qty}口")
                  .AppendLine($"倉位別: {ConvertPositionTypeChinese(tradingSignal.PositionType)}")
                  .AppendLine($"買賣別: {strBs}")
                  .AppendLine($"成交價: {tradingSignal.Price}")
                  .AppendLine($"訊號接收時間: {tradingSignal.ReceiveDatetime.AddHours(8)}");

            string title = "策略訊號觸發通知";
            // Side, product and quantity run together without spaces, e.g. side 買進, product X and
            // Qty 2 give 買進X2口.
            string desc = $"策略 {strategyDisplayName} {strBs}{productName}{tradingSignal.Qty}口，詳情請查看通知內文";
            string content = message.ToString();

            await SendNotifyAsync(title, desc, content, client.IDNumber);
        }

        public async Task SendExceedOrderLimitNotificationAsync(TradingSignal tradingSignal, Client client)
        {
            // 推播超過跟單筆數的錯誤
            var strategyWithPositionChangeDto = await _strategyCenterService.GetStrategyWithPositionAsync(tradingSignal.StrategyId, true);
            // As with signals, a missing strategy means no push.
            if (strategyWithPositionChangeDto == null)
                return;
            // Holds the strategy's display name, not a product name.
            var productName = strategyWithPositionChangeDto.Strategy.DisplayName ?? string.Empty;
            var message = new StringBuilder();
            message.AppendLine($"策略名稱: {productName}")
                  .AppendLine($"原因: 已達跟單筆數上限")
                  .AppendLine($"(24小時內最多{ConfigurationHelper.MaxDailyOrderLimit}筆)");

            string title = "跟單失敗通知";
            string desc = $"策略 {productName} 跟單失敗，詳情請查看通知內文";
            string content = message.ToString();

            await SendNotifyAsync(title, desc, content, client.IDNumber);
        }

        public async Task SendOrderNotificationAsync(OrderLog orderLog, Client client)
        {
            // 推播委託回報
            var strategyWithPositionChangeDto = await _strategyCenterService.GetStrategyWithPositionAsync(orderLog.StrategyId, true);
            // A missing strategy still sends the report, with an empty strategy name.
            var productName = strategyWithPositionChangeDto?.Strategy.DisplayName ?? string.Empty;

            var message = new StringBuilder();
            message.AppendLine($"策略名稱: {productName}")
                .AppendLine($"委託商品: {orderLog.Symbol} {orderLog.SymbolChineseName}")
                .AppendLine($"委託帳號: {orderLog.BrokerageAccount}")
                .AppendLine($"委託口數: {ConvertBsChinese(orderLog.BuySell)} {orderLog.OrderQty}口")
                .AppendLine($"委託價格: {orderLog.OrderPrice}")
                .AppendLine($"委託狀態: {orderLog.OrderStatus}");

            string title = "委託回報通知";
            string desc = $"策略 {productName} 跟單委託回報，詳情請查看通知內文";
            string content = message.ToString();

            await SendNotifyAsync(title, desc, content, client.IDNumber);
        }

        public async Task SendExecutionNotificationAsync(ExecutionLog executionLog, Client client)
        {
            // 推播成交回報
            var strategyWithPositionChangeDto = await _strategyCenterService.GetStrategyWithPositionAsync(executionLog.StrategyId, true);
            // As with order reports, missing strategy data leaves the name empty but the report is
            // still sent.
            var productName = strategyWithPositionChangeDto?.Strategy.DisplayName ?? string.Empty;

            var message = new StringBuilder();
            message.AppendLine($"策略名稱: {productName}")
                .AppendLine($"委託書號: {executionLog.OrderNumber}")
                .AppendLine($"成交商品: {executionLog.Symbol} {executionLog.SymbolChineseName}")
                .AppendLine($"成交帳號: {executionLog.BrokerageAccount}")
                .AppendLine($"買賣別: {ConvertBsChinese(executionLog.BuySell)}")
                .AppendLine($"已成交: {executionLog.DealtQty}口")
                .AppendLine($"未成交: {executionLog.UnDealtQty}口")
                .AppendLine($"成交均價: {executionLog.AvgDealtPrice}")
                .AppendLine($"成交狀態: {executionLog.Status}");

            string title = "成交回報通知";
            string desc = $"策略 {productName} 跟單成交回報，詳情請查看通知內文";
            string content = message.ToString();

            await SendNotifyAsync(title, desc, content, client.IDNumber);
        }

        public async Task SendDeactivatedNotificationAsync(Client client)
        {
            // 推播跟單設定遭重置
            string title = "跟單設定重置通知";
            string desc = "您目前所設定的跟單條件，即將被重置。請於開盤前重新進行設定並啟用";
            // The description and the content carry the same sentence, so the push shows it in
            // both places.
            string content = "您目前所設定的跟單條件，即將被重置。請於開盤前重新進行設定並啟用";

            // Unlike the expiry pushes, no record is kept, so each call pushes again.
            await SendNotifyAsync(title, desc, content, client.IDNumber);
        }

        /// <summary>
        /// 向E策略Notify Server發送跟單條件到期通知
        /// </summary>
        /// <param name="tradingCondition">交易條件物件</param>
        /// <param name="hoursBeforeExpiry">距離到期前的小時數，負數時不執行通知</param>
        public async Task SendConditionExpiryNotificationAsync(TradingCondition tradingCondition, Client client, int hoursBeforeExpiry, DateTime expiryDatetime)
        {
            // Negative hours end the call before any lookup, record or push.
            if (hoursBeforeExpiry < 0)
                return;
            var strategyWithPositionChangeDto = await _strategyCenterService.GetStrategyWithPositionAsync(tradingCondition.StrategyId, true);
            var strategyName = strategyWithPositionChangeDto?.Strategy.DisplayName ?? string.Empty;

            var message = new StringBuilder();
            message.AppendLine($"策略名稱: {strategyName}")
                .AppendLine($"您的跟單設定將於 {hoursBeforeExpiry + 1} 小時後到期")
                .AppendLine($"({expiryDatetime.AddHours(8)})")
                .AppendLine("為避免影響您的交易，建議您在到期前重新設定");

            // The content, together with the condition ID, is the key that stops repeats. Because
            // it embeds the hour count and the expiry time, each distinct hour gets its own record
            // and one push, while a repeat call with the same hour and expiry time is suppressed.
            string content = message.ToString();

            // Record first, push second: the push happens only when a new record was stored.
            bool canNotify = await SaveNotificationRecord(tradingCondition.Id, content);

            if (canNotify)
            {
                string title = "跟單設定到期通知";
                string desc = $"策略 {strategyName} ";
                desc += $"跟單設定即將到期，詳情請查看通知內文";
                await SendNotifyAsync(title, desc, content, client.IDNumber);
            }
        }

        /// <summary>
        /// 向E策略Notify Server發送策略訂閱到期通知
        /// </summary>
        /// <param name="tradingCondition">交易條件物件</param>
        public async Task SendSubscriptionExpiredNotificationAsync(TradingCondition tradingCondition, Client client)
        {
            var strategyWithPositionChangeDto = await _strategyCenterService.GetStrategyWithPositionAsync(tradingCondition.StrategyId, true);
            var strategyName = strategyWithPositionChangeDto?.Strategy.DisplayName ?? string.Empty;

            var message = new StringBuilder();
            message.AppendLine($"策略名稱: {strategyName}")
                .AppendLine("您所購買的策略權限已到期，當前跟單設定將失效");

            string content = message.ToString();
            // This content has no time in it, so for each condition and strategy name the
            // subscription notice is pushed at most once.
            bool canNotify = await SaveNotificationRecord(tradingCondition.Id, content);

            if (canNotify)
            {
                string title = "策略訂閱到期通知";
                string desc = $"策略 {strategyName} ";
                desc += $"訂閱已到期，詳情請查看通知內文";
                await SendNotifyAsync(title, desc, content, client.IDNumber);
            }
        }

        /// <summary>
        /// 轉換買賣別的英文字串為中文字串
        /// </summary>
        /// <exception cref="ArgumentException">買賣別不是 B 或 S</exception>
        private static string ConvertBsChinese(string bs)
        {
            // Exact, case-sensitive match; a lowercase b or a null value also throws.
            if (bs == "B")
                return "買進";
            else if (bs == "S")
                return "賣出";
            else
                throw new ArgumentException("Invalid BS value");
        }

        /// <summary> 
        /// 轉換倉位別的英文字串為中文字串
        /// </summary>
        private static string ConvertPositionTypeChinese(string positionType)
        {
            // Case-insensitive; any other value, empty included, maps to 自動, while null throws on
            // the Equals call.
            if (positionType.Equals("O", StringComparison.InvariantCultureIgnoreCase))
                return "開倉";
            else if (positionType.Equals("C", StringComparison.InvariantCultureIgnoreCase))
                return "平倉";
            else
                return "自動";
        }

        /// <summary>
        /// 儲存Notify紀錄
        /// </summary>
        /// <param name="conditionId">交易條件ID</param>
        /// <param name="message">訊息內容</param>
        /// <returns>true = 紀錄儲存成功,發送到期Notify; false = Notify已存在</returns>
        private async Task<bool> SaveNotificationRecord(long conditionId, string message)
        {
            // Resolves its own UnitOfWork from a new scope, which is disposed when the method
            // returns.
            using var scope = _serviceProvider.CreateScope();
            var unitOfWork = scope.ServiceProvider.GetRequiredService<UnitOfWork>();

            var record = new ConditionNotificationRecord
            {
                ConditionId = conditionId,
                Message = message,
                Datetime = Helpers.DateTimeWrapper.Now
            };

            // Pre-check on the exact condition ID and message; a match returns false, so the
            // caller skips the push.
            if (await unitOfWork.ConditionExpiryNotificationRepository.AnyAsync(c => c.ConditionId == conditionId && c.Message == message))
                return false; // 已存在 -> 不需再發送到期通知

            try
            {
                unitOfWork.ConditionExpiryNotificationRepository.Add(record);
                await unitOfWork.SaveChangesAsync();
                return true;
            }
            catch (DbUpdateException ex)
            {
                // SQL Server error 2627 is handled like the pre-check finding the record: it
                // returns false, sends no push and logs nothing.
                if (ex.InnerException is SqlException sqlEx && sqlEx.Number == 2627)
                    return false;

                // Other update errors are logged and also yield false; exceptions of any other
                // type reach the caller.
                _logger.LogError(ex, "Unexpected database error occurred");
            }

            return false;
        }

        /// <summary>
        /// 發送通知到E策略Notify Server
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="message">訊息</param>
        /// <param name="content">內容</param>
        /// <param name="idNumber">身分證字號</param>
        private async Task<bool> SendNotifyAsync(string title, string message, string content, string idNumber)
        {
            // The relative path posted below resolves against this named client's configuration.
            var httpClient = _httpClientFactory.CreateClient("NotifyApi");

            var sequence = GenerateSequence();
            var apiKey = ConfigurationHelper.NotifyConfig.ApiKey;
            // The sequence and token are built per request, so each push carries a fresh pair.
            var token = GenerateToken(sequence, apiKey);

            // The headers are added to the client instance returned for this call, not to the
            // request message.
            httpClient.DefaultRequestHeaders.Add("sequence", sequence);
            httpClient.DefaultRequestHeaders.Add("tokenID", token);

            // The anonymous object is serialized with property names exactly as written, so the
            // server sees a lowercase data wrapper holding PascalCase fields.
            var fields = new
            {
                data = new
                {
                    MsgType = "1", // 1:個人訊息
                    FuncID = "M4701",
                    Title1 = title,
                    Front1 = message,
                    Front3 = content,
                    LinkType = "0",
                    AppCode = "2", // 2:e策略
                    ProvideID = "7",
                    PushType = "12",
                    NotifyClass = "8",
                    IDNumber = idNumber,
                    AppGoto = ConfigurationHelper.NotifyConfig.ProductGuid
                }
            };

            try
            {
                var jsonBody = JsonSerializer.Serialize(fields);

                var body = new StringContent(jsonBody, Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync("backend/PushServerPrivateSend", body);
                // Only a success status code returns true; any other status falls through to the
                // warning.
                if (response.IsSuccessStatusCode) return true;
            }
            catch { }

            // Also reached on any exception from serialization or the post, which is caught here,
            // so push failures never raise to the caller.
            _logger.LogWarning("發送E策略 Notify失敗，客戶: {IdNumber} 訊息內容: {content}", idNumber, content);
            return false;
        }

        private static string GenerateSequence()
        {
            // Milliseconds since the Unix epoch; the decimal digits are UTF-8 encoded and then
            // Base64-encoded, e.g. a 13-digit value becomes a 20-character sequence.
            var timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var sequence = Convert.ToBase64String(Encoding.UTF8.GetBytes(timestamp.ToString()));
            return sequence;
        }

        private static string GenerateToken(string sequence, string apiKey)
        {
            // D2 pads to two digits, e.g. a length of 8 gives 08, but a length of 100 or more
            // gives three digits.
            var apiKeyLength = apiKey.Length.ToString("D2");
            var interleaved = InterleaveStrings(apiKey, sequence);
            var sequenceLength = sequence.Length.ToString("D2");
            // Example: key abc and sequence 12345 give 03 + a1b2c345 + 05 = 03a1b2c34505, which is
            // then Base64-encoded.
            var concatenated = apiKeyLength + interleaved + sequenceLength;
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(concatenated));
            return token;
        }

        /// <summary>
        /// Alternates characters starting with str1, then appends whatever remains of the longer
        /// string; an empty input returns the other string unchanged.
        /// </summary>
        private static string InterleaveStrings(string str1, string str2)
        {
            var sb = new StringBuilder();

            var maxLength = Math.Max(str1.Length, str2.Length);
            for (int i = 0; i < maxLength; i++)
            {
                if (i < str1.Length)
                    sb.Append(str1[i]);
                if (i < str2.Length)
                    sb.Append(str2[i]);
            }

            return sb.ToString();
        }
    }
}
