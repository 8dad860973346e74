namespace PelneNo.Models.PO;

/// <summary>
/// 系統設定
/// </summary>
public sealed class AppSetting
{
    /// <summary>
    /// Key
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    /// Value
    /// </summary>
    public string Value { get; set; }
}
