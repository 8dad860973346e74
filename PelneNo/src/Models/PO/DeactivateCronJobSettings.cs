using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.PO;

/// <summary>
/// 停用指定臨時交易條件排程設定
/// </summary>
public sealed class DeactivateCronJobSettings
{
    /// <summary>
    /// 由設定區段初始化
    /// </summary>
    public DeactivateCronJobSettings(IConfigurationSection section)
    {
        // GetValue<int> yields 0 for a missing key, so an absent setting silently becomes 0 rather
        // than failing.
        Mode = section.GetValue<int>("Mode");
        DayOfWeek = section.GetValue<int>("DayOfWeek");
        DayOfMonth = section.GetValue<int>("DayOfMonth");
        Hour = section.GetValue<int>("Hour");
        Minute = section.GetValue<int>("Minute");
        // Zero here comes from a missing key as well, and [Required] never rejects it because an
        // int always has a value.
        ConditionExpiryDays = section.GetValue<int>("ConditionExpiryDays");
    }

    /// <summary>
    /// Cron type: daily 1, weekly 2, monthly 3.
    /// </summary>
    [Required]
    public int Mode { get; set; }

    /// <summary>
    /// 1: 週日, 2: 週一, ……, 7: 週六
    /// </summary>
    [Required]
    public int DayOfWeek { get; set; }

    /// <summary>
    /// 1-31
    /// </summary>
    [Required]
    public int DayOfMonth { get; set; }

    /// <summary>
    /// 0-23
    /// </summary>
    [Required]
    public int Hour { get; set; }

    /// <summary>
    /// 0-59
    /// </summary>
    [Required]
    public int Minute { get; set; }

    /// <summary>
    /// 執行此 cron job 後，距離啟動的天數超過設定天數的條件，
    /// 系統將判定為「長期未使用」。
    /// 
    /// 若檢查日期為週五、週六或週日，為避免誤判，
    /// 系統會改以「當週週五」作為統一比較日期。
    /// </summary>
    [Required]
    public int ConditionExpiryDays { get; set; }
}
