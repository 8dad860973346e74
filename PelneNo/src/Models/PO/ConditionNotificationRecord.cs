using System.Text.Json.Serialization;

namespace PelneNo.Models.PO;

/// <summary>
/// 條件到期通知記錄
/// </summary>
public sealed class ConditionNotificationRecord
{
    /// <summary>
    /// TradingCondition.Id
    /// </summary>
    public long ConditionId { get; set; }

    /// <summary>
    /// 通知訊息
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// 通知時間
    /// </summary>
    public DateTime Datetime { get; set; }

    /// <summary>
    /// Excluded from JSON because the condition links back to its notification records, which would
    /// form a cycle.
    /// </summary>
    [JsonIgnore]
    public TradingCondition? TradingCondition { get; set; }
}
