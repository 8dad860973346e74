using PelneNo.Models.POJO;

namespace PelneNo.Models.DTO;

/// <summary>
/// 一組訂閱條件＝ 策略 ＋ 倉位轉換條件 ＋ 開倉條件 （實質上為訂閱結算倉位的一個基本單位）
/// </summary>
public record GetConditionSettingDto
{
    /// <summary>
    /// 策略
    /// </summary>
    public GetStrategyDto Strategy { get; set; } = null!;

    /// <summary>
    /// 選股條件-訂閱條件
    /// </summary>
    public GetStrategySubscriptionDto Subscription { get; set; } = null!;

    /// <summary>
    /// 實驗組合
    /// </summary>
    public GetPositionChangeDto PositionChange { get; set; } = null!;

    /// <summary>
    /// 實驗組合
    /// </summary>
    public GetTradingConditionDto TradingCondition { get; set; } = null!;


    /// <summary>
    /// Contracts this condition set may trade; starts empty, not null, so iterating needs no null
    /// check.
    /// </summary>
    public List<ContractInfo> TradableSymbolRoots { get; set; } = new();
}
