using System.Text.Json.Serialization;

namespace PelneNo.Models.PO;

/// <summary>
/// 提交下單記錄
/// </summary>
public sealed class OrderLog
{
    /// <summary>
    /// Primary key of the submitted order record.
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
    /// Nullable so a record can exist before the broker returns an order number.
    /// </summary>
    public string? OrderNumber { get; set; }
    public string? OrderSerialNumber { get; set; }
    public string? BrokerageAccount { get; set; }
    /// <summary>
    /// 商品代號，範例: WTX
    /// </summary>
    public string? Symbol { get; set; }

    /// <summary>
    /// Empty by default instead of null, so the non-nullable string always holds a value.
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
    /// These order attributes are free-form strings with no enforced set of values.
    /// </summary>
    public string? TimeInForce { get; set; }
    public string? PositionType { get; set; }
    public string? OrderType { get; set; }
    /// <summary>
    /// Order time stays a string, while RecordDatetime is a DateTime set when stored.
    /// </summary>
    public string? OrderDatetime { get; set; }
    /// <summary>
    /// 紀錄時間
    /// </summary>
    public DateTime RecordDatetime { get; set; }
    /// <summary>
    /// 到期月份(週別)，範例: 202507(202507W2,202507W3,202507W4)
    /// </summary>
    public string? ContractMonth { get; set; }
    /// <summary>
    /// 系統狀態 (監控表格內的所有狀態)
    /// </summary>
    public string? OrderStatus { get; set; }
    /// <summary>
    /// 執行狀態，範例: success
    /// </summary>
    public string? Status { get; set; }
    /// <summary>
    /// Error fields are optional and are filled alongside a failing Status.
    /// </summary>
    public string? ErrorCode { get; set; }
    public string? ErrorMessage { get; set; }
    /// <summary>
    /// Not serialized, because TradingCondition.OrderLogs points back here and would recurse.
    /// </summary>
    [JsonIgnore]
    public TradingCondition? TradingCondition { get; set; }
}
