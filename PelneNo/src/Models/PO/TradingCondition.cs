using System.Text.Json.Serialization;

namespace PelneNo.Models.PO;

/// <summary>
/// 交易條件
/// </summary>
public sealed record TradingCondition
{
    /// <summary>
    /// Primary Key
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// 策略編號，範例: 2000
    /// </summary>
    public int StrategyId { get; set; }
    /// <summary>
    /// 身份證字號
    /// </summary>
    public string IDNumber { get; set; }
    /// <summary>
    /// 分公司代號，範例: 9039
    /// </summary>
    public string BranchCode { get; set; }
    /// <summary>
    /// 資金帳號
    /// </summary>
    public string AccountNumber { get; set; }
    /// <summary>
    /// 用戶端IP
    /// </summary>
    public string IpAddress { get; set; }
    /// <summary>
    /// 啟用時間
    /// </summary>
    public DateTime ActivateDatetime { get; set; }
    /// <summary>
    /// 停用時間
    /// </summary>
    public DateTime? DeactivateDatetime { get; set; }
    /// <summary>
    /// 條件狀態
    /// </summary>
    public bool Valid { get; set; }
    /// <summary>
    /// 商品代號
    /// </summary>
    public string? SymbolRoot { get; set; }
    /// <summary>
    /// 交易允許到期月份
    /// </summary>
    public string? ContractMonth { get; set; }
    /// <summary>
    /// 訂單乘數
    /// </summary>
    public int OrderMultiplier { get; set; }

    /// <summary>
    /// Navigation properties are ignored in JSON so serializing a condition never walks into its
    /// client or logs and loops back.
    /// </summary>
    [JsonIgnore]
    public Client? Client { get; set; }
    /// <summary>
    /// Lists are null unless loaded, so code reading them must handle null rather than treat it as
    /// empty.
    /// </summary>
    [JsonIgnore]
    public List<OrderLog>? OrderLogs { get; set; }
    [JsonIgnore]
    public List<ExecutionLog>? ExecutionLogs { get; set; }
    [JsonIgnore]
    public List<ConditionNotificationRecord>? ConditionExpiryNotifications { get; set; }
}
