/*
 * Factory methods that each build a fresh Error with a dotted code naming the area, a Chinese
 * message for the client and an ErrorType category. No instance is cached, so callers never share
 * one.
 */
using FuturesAI.SharedKernel;

namespace PelneNo.Helpers;

/// <summary>
/// Every error the services and controllers report to a client.
/// </summary>
public static class DomainErrors
{
    /// <summary>
    /// The three Database.* errors carry no detail about which row or table failed.
    /// </summary>
    public static Error DeleteFailed() =>
        new("Database.DeleteFailed", "刪除資料失敗", ErrorType.Failure);

    public static Error GetTrustSequenceFailed() =>
        new("Sso.GetTrustSequenceFailed", "取得信任序號失敗", ErrorType.Failure);

    public static Error InsertFailed() =>
        new("Database.InsertFailed", "新增資料失敗", ErrorType.Failure);

    public static Error InstrumentAlreadyExists() =>
        new("Instrument.AlreadyExists", "商品已存在", ErrorType.Conflict);

    public static Error InvalidIdNumber() =>
        new("Client.InvalidIdNumber", "身分證字號不可為空", ErrorType.Validation);

    public static Error InvalidSsoTrustSequence() =>
        new("Sso.InvalidTrustSequence", "信任序號驗證失敗", ErrorType.Unauthorized);

    /// <summary>
    /// Both arguments are interpolated into the message, so the client sees which root and month
    /// were rejected.
    /// </summary>
    public static Error InvalidSymbolRootAndContractMonth(string symbolRoot, string contractMonth) =>
        new("TradingCondition.InvalidSymbolRootAndContractMonth", $"商品 {symbolRoot} 或合約月份 {contractMonth} 不可交易", ErrorType.Validation);

    public static Error NotFoundBrokerageAccount() =>
        new("Client.NotFoundBrokerageAccount", "查無此期貨帳號", ErrorType.NotFound);

    public static Error NotFoundClient() =>
        new("Client.NotFound", "查無此客戶", ErrorType.NotFound);

    public static Error NotFoundContractInfo(string symbolRoot) =>
        new("ContractInfo.NotFound", $"查無商品 {symbolRoot} 的合約資訊", ErrorType.NotFound);

    public static Error NotFoundInstrument() =>
        new("Instrument.NotFound", "查無此商品", ErrorType.NotFound);

    public static Error NotFoundStrategy(int strategyId) =>
        new("Strategy.NotFound", $"查無策略 {strategyId}", ErrorType.NotFound);

    /// <summary>
    /// One code covers both cases the message names: never subscribed, or subscription expired.
    /// </summary>
    public static Error NotFoundSubscription() =>
        new("Subscription.NotFound", "未訂閱此策略或訂閱已到期", ErrorType.NotFound);

    public static Error NotFoundTradingCondition() =>
        new("TradingCondition.NotFound", "查無此交易條件", ErrorType.NotFound);

    /// <summary>
    /// The caller's message is passed through as is, so the text comes from whatever failed, not
    /// from this class; VerifySignatureFailed does the same.
    /// </summary>
    public static Error SsoLoginFailed(string message) =>
        new("Sso.LoginFailed", message, ErrorType.Unauthorized);

    /// <summary>
    /// AlreadyDeactivated and AlreadyExists are Conflict rather than Validation: the request is
    /// well formed but clashes with stored state.
    /// </summary>
    public static Error TradingConditionAlreadyDeactivated() =>
        new("TradingCondition.AlreadyDeactivated", "交易條件已停用", ErrorType.Conflict);

    public static Error TradingConditionAlreadyExists() =>
        new("TradingCondition.AlreadyExists", "此策略已有啟用中的交易條件", ErrorType.Conflict);

    public static Error UpdateFailed() =>
        new("Database.UpdateFailed", "更新資料失敗", ErrorType.Failure);

    public static Error VerifySignatureFailed(string message) =>
        new("TradingCondition.VerifySignatureFailed", message, ErrorType.Validation);
}
