using System.Text.Json.Serialization;

namespace PelneNo.Models.PO;

/// <summary>
/// 執行下單記錄
/// </summary>
public sealed class ExecutionLog
{
    /// <summary>
    /// Primary key of the execution record, distinct from the condition and order numbers below.
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// TradingCondition.Id
    /// </summary>
    public long TradingConditionId { get; set; }
    /// <summary>
    /// 策略編號，範例: 2000
    /// </summary>
    public int StrategyId { get; set; }
    /// <summary>
    /// 下單管道，範例: tv
    /// </summary>
    public string? OrderSource { get; set; }
    /// <summary>
    /// Order identifiers stay null until supplied, so a failed submission can still be logged.
    /// </summary>
    public string? OrderNumber { get; set; }
    public string? OrderSerialNumber { get; set; }
    public string? BrokerageAccount { get; set; }
    /// <summary>
    /// 商品代號，範例: WTX
    /// </summary>
    public string? Symbol { get; set; }

    /// <summary>
    /// Defaults to empty rather than null, so the non-nullable string always holds a value.
    /// </summary>
    public string SymbolChineseName { get; set; } = string.Empty;

    /// <summary>
    /// B: 買, S: 賣
    /// </summary>
    public string? BuySell { get; set; }
    /// <summary>
    /// 委託價格
    /// </summary>
    public string? OrderPrice { get; set; }
    /// <summary>
    /// 委託總量
    /// </summary>
    public int OrderQty { get; set; }
    /// <summary>
    /// 成交均價
    /// </summary>
    public string? AvgDealtPrice { get; set; }
    /// <summary>
    /// 未成交數
    /// </summary>
    public int UnDealtQty { get; set; }
    /// <summary>
    /// 成交數
    /// </summary>
    public int DealtQty { get; set; }
    /// <summary>
    /// 失效數
    /// </summary>
    public int KillQty { get; set; }
    /// <summary>
    /// Order attributes are kept as raw strings, with no parsing or range checks.
    /// </summary>
    public string? TimeInForce { get; set; }
    public string? PositionType { get; set; }
    public string? OrderType { get; set; }
    /// <summary>
    /// Trade and execution times are strings, unlike RecordDatetime, so they are stored without
    /// DateTime conversion.
    /// </summary>
    public string? TradeDate { get; set; }
    public string? ExecutionDatetime { get; set; }
    /// <summary>
    /// 紀錄時間
    /// </summary>
    public DateTime RecordDatetime { get; set; }
    /// <summary>
    /// 到期月份(週別)，範例: 202507(202507W2,202507W3,202507W4)
    /// </summary>
    public string? ContractMonth { get; set; }
    /// <summary>
    /// 執行狀態，範例: success
    /// </summary>
    public string? Status { get; set; }
    /// <summary>
    /// Error fields are optional and only filled when Status reports a failure.
    /// </summary>
    public string? ErrorCode { get; set; }
    public string? ErrorMessage { get; set; }
    /// <summary>
    /// Ignored in JSON to avoid the cycle back through TradingCondition.ExecutionLogs.
    /// </summary>
    [JsonIgnore]
    public TradingCondition? TradingCondition { get; set; }
}
