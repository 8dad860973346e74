namespace PelneNo.Models.PO;

/// <summary>
/// 訂閱記錄
/// </summary>
public sealed class StrategySubscription
{
    /// <summary>
    /// StrategyId
    /// </summary>
    public int StrategyId => int.Parse(InternalStrategyId);

    /// <summary>
    /// 對內策略編號
    /// </summary>
    public string InternalStrategyId { get; set; }

    /// <summary>
    /// 訂閱人身分證號
    /// </summary>
    public string IDNumber { get; set; }

    /// <summary>
    /// 訂閱人姓名
    /// </summary>
    public string ClientName { get; set; }

    /// <summary>
    /// 平台類型(TW, TWOTC, US)
    /// </summary>
    public string Platform { get; set; }

    /// <summary>
    /// 訂閱開始時間
    /// </summary>
    public DateTime StartedAt { get; set; }

    /// <summary>
    /// 訂閱失效時間
    /// </summary>
    public DateTime ExpiredAt { get; set; }
}
