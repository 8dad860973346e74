using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO;

/// <summary>
/// 單一帳戶的下單參數設定
/// </summary>
public sealed record GetClientOrderSettingsDto
{
    /// <summary>
    /// 最大下單倍率
    /// </summary>
    [Required] public int MaxOrderMultiplier { get; set; } = 0;

    /// <summary>
    /// 最小下單倍率
    /// </summary>
    [Required] public int MinOrderMultiplier { get; set; } = 0;

    /// <summary>
    /// 最大每日交易次數
    /// </summary>
    [Required] public int MaxDailyOrderLimit { get; set; } = 0;


    /// <summary>
    /// 禁用指令下單前置條件設定
    /// </summary>
    [Required] public GetDeactivateCronJobSettingsDto DeactivateCronJobSettings { get; set; } = null!;
}
