/*
 * Parses a broker report message into a record of string fields, then turns it into an order log
 * or an execution log. FromMessage checks the 1000 or 2000 prefix and takes the text after the
 * tab-hash-newline separator. It pulls the 9xx key/value pairs out with the generated regex and
 * copies each known key into its property, using an empty string for any missing key. ToOrderLog
 * handles 1000 reports and ToExecutionLog handles 2000 reports; both read the
 * StrategyId@TradingConditionId tag, from which FromMessage has already removed the hash marks.
 * All three public methods return null on rejected input and also catch any exception, log it
 * through Serilog and return null.
 */
using PelneNo.Helpers;
using PelneNo.Models.PO;
using Serilog;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Text.RegularExpressions;

namespace PelneNo.Models.POJO;

/// <summary>
/// 新建委託/停損回報(1000)或成交回報(2000)的剖析結果。
/// 欄位型別固定映射 STRING，缺漏欄位保持 null/空字串，依 EVTAVIK 委託回報參數表 V2.12 的中文代碼比對。
/// </summary>
public sealed partial record OrderExecutionReport
{
    /// <summary>
    /// These are the two values FromMessage stores in ResponseType, for the 1000 and 2000 prefixes.
    /// The conversion methods compare against them with ordinal Equals, so the case must match
    /// exactly.
    /// </summary>
    public const string ORDER = "order";
    public const string EXECUTION = "execution";

    /// <summary>回報類型：order（1000 委託）、execution（2000 成交）。</summary>
    public string? ResponseType { get; set; }
    /// <summary>900：回報類型代碼（與第一行一致）。</summary>
    public string? ResponseCode { get; set; }
    /// <summary>901：原始委託序號（5 碼）。</summary>
    public string? OriginalOrderSerialNo { get; set; }
    /// <summary>902：交易單位/讀取路徑1（1 碼）。</summary>
    public string? SrcCode1 { get; set; }
    /// <summary>903：委託來源/讀取路徑2（15 碼）。</summary>
    public string? SrcCode2 { get; set; }
    /// <summary>904：分公司+帳號（15 碼）。</summary>
    public string? BranchCodeWithAccountNumber { get; set; }
    /// <summary>905：委託類別（1 碼）。</summary>
    public string? OrderKind { get; set; }
    /// <summary>906：成數（1 碼）。</summary>
    public string? Cmbf { get; set; }
    /// <summary>907：交易市場（2 碼）。</summary>
    public string? MarketType { get; set; }
    /// <summary>908：交易日（8 碼）。</summary>
    public string? TradeDate { get; set; }
    /// <summary>909：原始委託單日期（8 碼）。</summary>
    public string? OrderDate { get; set; }
    /// <summary>910：原始委託單時間（8 碼）。</summary>
    public string? OriginalOrderTime { get; set; }
    /// <summary>911：委託書號（10 碼）。</summary>
    public string? OrderNo { get; set; }
    /// <summary>912：分公司代號（4 碼）。</summary>
    public string? BranchCode { get; set; }
    /// <summary>913：帳號（11 碼）。</summary>
    public string? AccountNumber { get; set; }
    /// <summary>914：投資人姓名（40 碼）。</summary>
    public string? DisplayName { get; set; }
    /// <summary>915：成交時間（8 碼）。</summary>
    public string? DealTime { get; set; }
    /// <summary>916：原始委託時間（8 碼）。</summary>
    public string? OrderTime { get; set; }
    /// <summary>920：商品代碼（12 碼）。</summary>
    public string? Symbol { get; set; }
    /// <summary>921：商品中文名稱（20 碼）。</summary>
    public string? ChineseName { get; set; }
    /// <summary>922：委託條件（2 碼）。</summary>
    public string? OrderCondition { get; set; }
    /// <summary>923：倉別（1 碼代號）。</summary>
    public string? OrderOof { get; set; }
    /// <summary>924：倉別中文（ex. 新開倉）。</summary>
    public string? OrderOofMessage { get; set; }
    /// <summary>925：委託方式（1 碼代號）。</summary>
    public string? OrderType { get; set; }
    /// <summary>926：委託方式中文（ex. 一般）。</summary>
    public string? OrderTypeMessage { get; set; }
    /// <summary>927：買賣別（1 碼代號）。</summary>
    public string? BuySell { get; set; }
    /// <summary>928：買賣別中文（ex. 買進）。</summary>
    public string? BuySellMessage { get; set; }
    /// <summary>929：成交記號中文（NULL / 略）。</summary>
    public string? DealTypeMessage { get; set; }
    /// <summary>931：商品年月（6 或 8 碼）。</summary>
    public string? ContractMonth { get; set; }
    /// <summary>940：委託價格。</summary>
    public string? OrderPrice { get; set; }
    /// <summary>941：成交均價。</summary>
    public string? AvgDealtPrice { get; set; }
    /// <summary>956：成交價。</summary>
    public string? DealtPrice { get; set; }
    /// <summary>942：委託數量。</summary>
    public string? OrderQty { get; set; }
    /// <summary>943：未成交量。</summary>
    public string? UnDealtQty { get; set; }
    /// <summary>944：消除量。</summary>
    public string? KillQty { get; set; }
    /// <summary>945：成交量。</summary>
    public string? DealtQty { get; set; }
    /// <summary>950：委託狀態（4 或 8 碼）。</summary>
    public string? OrderStatus { get; set; }
    /// <summary>951：委託結果中文（「委託成功」或「委託失敗」）。</summary>
    public string? OrderStatusMessage { get; set; }
    /// <summary>952：回覆代碼（1 或 4 碼）。</summary>
    public string? StatusCode { get; set; }
    /// <summary>953：回覆訊息（42 碼）。</summary>
    public string? StatusMessage { get; set; }
    /// <summary>954：委託失敗錯誤代碼（ex. 1010）。</summary>
    public string? ErrorCode { get; set; }
    /// <summary>955：委託失敗錯誤訊息（ex. 下單內容有誤：客戶商品交易單位有誤(降冪或ＳＰＲＥＡＤ帳號無此商品交易單位)）。</summary>
    public string? ErrorMessage { get; set; }
    /// <summary>998：使用者自訂欄位（StrategyId@TradingConditionId）。</summary>
    public string? UserDefinedTag { get; set; }

    /// <summary>
    /// Each key is a standalone three-digit number starting with 9. Its value is at most one
    /// whitespace-free token, and it must be followed by the next key or the end of the text. A
    /// value containing inner spaces therefore fails the lookahead, and that key is dropped from
    /// the result entirely. A token that looks like a key is the value when a key or the end
    /// follows it, so a price of 950 stays a value; otherwise a key followed directly by another
    /// key yields an empty value.
    /// </summary>
    [GeneratedRegex(@"\b(9\d{2})\b\s+((?!\b9\d{2}\s+(?!9\d{2}(?:\s|$))\S)\S+)?(?=\s+9\d{2}\b(?:\s|$)|$|\s+$)")]
    private static partial Regex ReportKeyValueMatchRegex();

    /// <summary>
    /// Returns null when the prefix is neither 1000 nor 2000, or when the separator does not split
    /// the message into exactly two parts. It also returns null when tag 998 is missing or not
    /// wrapped in '#'. Only the prefix of the header part before the separator is checked; the rest
    /// of the header is ignored.
    /// </summary>
    public static OrderExecutionReport? FromMessage(string message)
    {
        try
        {
            var report = new OrderExecutionReport();
            // Only the first four characters choose the type, so a header such as "10001" still
            // counts as an order report.
            if (message.StartsWith("1000")) report.ResponseType = OrderExecutionReport.ORDER;
            else if (message.StartsWith("2000")) report.ResponseType = OrderExecutionReport.EXECUTION;
            else return null;

            // A message without the separator, or with it twice, gives a part count other than two
            // and is rejected.
            var parts = message.Split("\t#\n");
            if (parts.Length != 2) return null;

            string responseValues = parts[1];

            // Example: for a body of "901 00012 998 #5@77#", the matches give 901 → "00012" and
            // 998 → "#5@77#".
            Regex regex = ReportKeyValueMatchRegex();
            MatchCollection matches = regex.Matches(responseValues);
            Dictionary<string, string> tagDict = [];
            foreach(Match match in matches)
            {
                string key = match.Groups[1].Value.Trim();
                string value = match.Groups[2].Value.Trim();
                // Groups[2] is empty when a key has no value, so that key maps to an empty string.
                // A key that appears twice keeps its last value because the indexer overwrites the
                // earlier entry.
                tagDict[key] = value;
            }
            // 951 is read before the tag check; it is the text that ToOrderLog later compares with
            // ValidOrderStatusMessages.
            report.OrderStatusMessage = tagDict.TryGetValue("951", out var statusMsg) ?
                                        statusMsg : string.Empty;
            report.UserDefinedTag = tagDict.TryGetValue("998", out var userDefinedTag) ?
                                            userDefinedTag : string.Empty;
            // A missing 998 becomes an empty string, which fails StartsWith, so reports without
            // the tag are dropped. A lone "#" passes both checks and leaves an empty tag, which
            // the conversion methods later reject because splitting it on '@' gives one part.
            if(!report.UserDefinedTag.StartsWith('#') || !report.UserDefinedTag.EndsWith('#'))
            {
                return null;
            }
            // Removes every '#', not just the outer pair, so "#5@77#" and "#5#@77#" both become
            // "5@77".
            report.UserDefinedTag = report.UserDefinedTag.Replace("#", "");

            // EVTAVIK 直接依附於 803 後回覆的欄位 — 900~956（V2.12）
            report.ResponseCode = tagDict.TryGetValue("900", out var respCode) ? respCode : string.Empty;
            // Each remaining field follows the same pattern, taking the value for its key or an
            // empty string. After a successful parse, none of the properties is null.
            report.OriginalOrderSerialNo = tagDict.TryGetValue("901", out var origSerial) ? origSerial : string.Empty;
            report.SrcCode1 = tagDict.TryGetValue("902", out var src1) ? src1 : string.Empty;
            report.SrcCode2 = tagDict.TryGetValue("903", out var src2) ? src2 : string.Empty;
            report.BranchCodeWithAccountNumber = tagDict.TryGetValue("904", out var brAcc) ? brAcc : string.Empty;
            report.OrderKind = tagDict.TryGetValue("905", out var kind) ? kind : string.Empty;
            report.Cmbf = tagDict.TryGetValue("906", out var cmbf) ? cmbf : string.Empty;
            report.MarketType = tagDict.TryGetValue("907", out var market) ? market : string.Empty;
            report.TradeDate = tagDict.TryGetValue("908", out var tradeDate) ? tradeDate : string.Empty;
            report.OrderDate = tagDict.TryGetValue("909", out var orderDate) ? orderDate : string.Empty;
            report.OriginalOrderTime = tagDict.TryGetValue("910", out var origTime) ? origTime : string.Empty;
            report.OrderNo = tagDict.TryGetValue("911", out var orderNo) ? orderNo : string.Empty;
            report.BranchCode = tagDict.TryGetValue("912", out var branch) ? branch : string.Empty;
            report.AccountNumber = tagDict.TryGetValue("913", out var account) ? account : string.Empty;
            report.DisplayName = tagDict.TryGetValue("914", out var display) ? display : string.Empty;
            // ToExecutionLog combines this 915 time with the 909 OrderDate, not with the 908
            // TradeDate.
            report.DealTime = tagDict.TryGetValue("915", out var dealTime) ? dealTime : string.Empty;
            // ToOrderLog pairs this 916 time with the 909 OrderDate to build the order timestamp.
            report.OrderTime = tagDict.TryGetValue("916", out var orderTime) ? orderTime : string.Empty;
            report.Symbol = tagDict.TryGetValue("920", out var symbol) ? symbol : string.Empty;
            report.ChineseName = tagDict.TryGetValue("921", out var chineseName) ? chineseName : string.Empty;
            report.OrderCondition = tagDict.TryGetValue("922", out var condition) ? condition : string.Empty;
            report.OrderOof = tagDict.TryGetValue("923", out var oof) ? oof : string.Empty;
            report.OrderOofMessage = tagDict.TryGetValue("924", out var oofMsg) ? oofMsg : string.Empty;
            report.OrderType = tagDict.TryGetValue("925", out var orderType) ? orderType : string.Empty;
            report.OrderTypeMessage = tagDict.TryGetValue("926", out var orderTypeMsg) ? orderTypeMsg : string.Empty;
            report.BuySell = tagDict.TryGetValue("927", out var buySell) ? buySell : string.Empty;
            report.BuySellMessage = tagDict.TryGetValue("928", out var buySellMsg) ? buySellMsg : string.Empty;
            report.DealTypeMessage = tagDict.TryGetValue("929", out var dealMsg) ? dealMsg : string.Empty;
            report.ContractMonth = tagDict.TryGetValue("931", out var contractMonth) ? contractMonth : string.Empty;
            report.OrderPrice = tagDict.TryGetValue("940", out var orderPrice) ? orderPrice : string.Empty;
            report.AvgDealtPrice = tagDict.TryGetValue("941", out var avgPrice) ? avgPrice : string.Empty;
            // Quantities stay as text here. The conversion methods turn a blank value into 0 and
            // parse anything else with int.Parse, which throws on text such as "1.5"; the method
            // then returns null.
            report.OrderQty = tagDict.TryGetValue("942", out var orderQty) ? orderQty : string.Empty;
            report.UnDealtQty = tagDict.TryGetValue("943", out var unDeal) ? unDeal : string.Empty;
            report.KillQty = tagDict.TryGetValue("944", out var kill) ? kill : string.Empty;
            report.DealtQty = tagDict.TryGetValue("945", out var dealt) ? dealt : string.Empty;
            report.OrderStatus = tagDict.TryGetValue("950", out var status) ? status : string.Empty;
            // 951 為中文結果(委託成功/委託失敗),沿用既有 OrderStatusMessage 欄位
            report.StatusCode = tagDict.TryGetValue("952", out var statusCode) ? statusCode : string.Empty;
            report.StatusMessage = tagDict.TryGetValue("953", out var statusText) ? statusText : string.Empty;
            report.ErrorCode = tagDict.TryGetValue("954", out var errCode) ? errCode : string.Empty;
            report.ErrorMessage = tagDict.TryGetValue("955", out var errMsg) ? errMsg : string.Empty;
            report.DealtPrice = tagDict.TryGetValue("956", out var price) ? price : string.Empty;

            return report;
        }
        catch
        {
            // Reached for any failure, including a null message. The whole raw message is written
            // to the log.
            Log.ForContext<OrderExecutionReport>().Error("Failed to parse OrderExecutionReport from message: {Message}", message);
            return null;
        }
    }

    /// <summary>
    /// 將回報轉換為 OrderLog（送單紀錄）。若為成交回報  (2000) 或委託狀態無效則回傳 null。
    /// UserDefinedTag 格式: "StrategyId@TradingConditionId"
    /// </summary>
    public OrderLog? ToOrderLog()
    {
        try
        {
            // A null ResponseType throws here and is caught below, so the method still returns
            // null; reports built by FromMessage always have it set. An empty 951, stored when the
            // key was missing, is not in the set, so such order reports are skipped.
            if(!ResponseType!.Equals(ORDER) || !ValidOrderStatusMessages.Contains(OrderStatusMessage))
            {
                return null;
            }

            // Example: "5@77" gives StrategyId 5 and TradingConditionId 77. "5@77@1" gives three
            // parts and "5" gives one part, and both return null.
            string[] tradingParams = UserDefinedTag!.Split("@");
            if(tradingParams.Length != 2)
            {
                return null;
            }
            // Trim drops spaces around each part. Text such as "abc", or a strategy id above
            // int.MaxValue, returns null here without logging, unlike an exception.
            if(!int.TryParse(tradingParams[0].Trim(), out int strategyId))
            {
                return null;
            }
            if(!long.TryParse(tradingParams[1].Trim(), out var tradingConditionId))
            {
                return null;
            }

            // BrokerageAccount joins 912 and 913 with a hyphen: "1234" and "5678" give
            // "1234-5678", and two empty fields give "-". OrderDatetime comes from
            // SocketMessageHelper using the 909 date and 916 time. RecordDatetime is the moment of
            // conversion.
            OrderLog orderLog = new OrderLog()
            {
                TradingConditionId = tradingConditionId,
                StrategyId = strategyId,
                OrderSource = SrcCode2,
                OrderNumber = OrderNo,
                OrderSerialNumber = OriginalOrderSerialNo,
                BrokerageAccount = $"{BranchCode}-{AccountNumber}",
                Symbol = Symbol,
                SymbolChineseName = ChineseName,
                BuySell = BuySell,
                OrderPrice = OrderPrice,
                OrderQty = string.IsNullOrWhiteSpace(OrderQty) ? 0 : int.Parse(OrderQty!),
                TimeInForce = OrderCondition,
                PositionType = OrderOofMessage,
                OrderType = OrderTypeMessage,
                OrderDatetime = SocketMessageHelper.CombineDatetimeString(OrderDate, OrderTime),
                RecordDatetime = DateTimeWrapper.Now,
                ContractMonth = ContractMonth,
                OrderStatus = OrderStatusMessage,
                Status = StatusMessage,
                ErrorCode = ErrorCode,
                ErrorMessage = ErrorMessage
            };
            return orderLog;
        }
        catch
        {
            // Catches exceptions from int.Parse on OrderQty and from the date helper, among
            // others. The record itself is logged as the Report property.
            Log.ForContext<OrderExecutionReport>().Error("Failed to convert OrderExecutionReport to OrderLog: {Report}", this);
            return null;
        }
    }

    /// <summary>
    /// 將回報轉換為 ExecutionLog（成交紀錄）。若不是成交回報 (2000) 則回傳 null。
    /// UserDefinedTag 格式: "StrategyId@TradingConditionId"
    /// </summary>
    public ExecutionLog? ToExecutionLog()
    {
        try
        {
            // Unlike ToOrderLog, this method makes no 951 status check, so every 2000 report with
            // a valid tag is converted.
            if(!ResponseType!.Equals(EXECUTION))
            {
                return null;
            }
            // Same tag rule as ToOrderLog: exactly one '@', an int before it and a long after it.
            string[] tradingParams = UserDefinedTag!.Split("@");
            if(tradingParams.Length != 2)
            {
                return null;
            }
            if(!int.TryParse(tradingParams[0].Trim(), out int strategyId))
            {
                return null;
            }
            if(!long.TryParse(tradingParams[1].Trim(), out var tradingConditionId))
            {
                return null;
            }

            // All four quantities follow the blank-to-zero rule, and any non-integer text throws
            // into the catch. ExecutionDatetime pairs the 909 order date with the 915 deal time,
            // while the 908 trade date is copied separately into TradeDate.
            ExecutionLog executionLog = new ExecutionLog()
            {
                TradingConditionId = tradingConditionId,
                StrategyId = strategyId,
                OrderSource = SrcCode2,
                OrderNumber = OrderNo,
                OrderSerialNumber = OriginalOrderSerialNo,
                BrokerageAccount = $"{BranchCode}-{AccountNumber}",
                Symbol = Symbol,
                SymbolChineseName = ChineseName,
                BuySell = BuySell,
                OrderPrice = OrderPrice,
                OrderQty = string.IsNullOrWhiteSpace(OrderQty) ? 0 : int.Parse(OrderQty!),
                AvgDealtPrice = AvgDealtPrice,
                UnDealtQty = string.IsNullOrWhiteSpace(UnDealtQty) ? 0 : int.Parse(UnDealtQty!),
                DealtQty = string.IsNullOrWhiteSpace(DealtQty) ? 0 : int.Parse(DealtQty!),
                KillQty = string.IsNullOrWhiteSpace(KillQty) ? 0 : int.Parse(KillQty!),
                TimeInForce = OrderCondition,
                PositionType = OrderOofMessage,
                OrderType = OrderTypeMessage,
                TradeDate = TradeDate,
                ExecutionDatetime = SocketMessageHelper.CombineDatetimeString(OrderDate, DealTime),
                RecordDatetime = DateTimeWrapper.Now,
                ContractMonth = ContractMonth,
                Status = StatusMessage,
                ErrorCode = ErrorCode,
                ErrorMessage = ErrorMessage
            };
            return executionLog;
        }
        catch
        {
            // Any exception from int.Parse or the date helper ends here, with the whole record
            // logged.
            Log.ForContext<OrderExecutionReport>().Error("Failed to convert OrderExecutionReport to ExecutionLog: {Report}", this);
            return null;
        }
    }

    /// <summary>
    /// Matched by exact text against the 951 value. ToOrderLog drops order reports whose 951 is
    /// anything else, including the empty string stored when the key was missing.
    /// </summary>
    private static readonly HashSet<string> ValidOrderStatusMessages = new HashSet<string> {"委託成功", "委託失敗"};
}
