using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO;

/// <summary>
/// 禁用指令下單條件設定
/// </summary>
public sealed record GetDeactivateCronJobSettingsDto
{
    /// <summary>
    /// 禁用模式：週 or 月
    /// </summary>
    [Required] public int Mode { get; set; }

    /// <summary>
    /// 星期幾禁用指令下單
    /// (週日：0 ~ 週六：6)
    /// </summary>
    [Required] public int DayOfWeek { get; set; } = 0;

    /// <summary>
    /// 每月幾號禁用指令下單
    /// </summary>
    [Required] public int DayOfMonth { get; set; } = 0;

    /// <summary>
    /// 幾時禁用指令下單
    /// </summary>
    [Required] public int Hour { get; set; } = 0;

    /// <summary>
    /// 幾分禁用指令下單
    /// </summary>
    [Required] public int Minute { get; set; } = 0;

    /// <summary>
    /// 禁用天數
    /// </summary>
    [Required] public int ConditionExpiryDays { get; set; } = 0;
}
