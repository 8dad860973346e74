/*
 * Holds notification system connection settings; `required` forces all three properties to be set
 * whenever an instance is created.
 */
namespace PelneNo.Models.PO;

/// <summary>
/// 通知系統設定
/// </summary>
public sealed class NotifyConfig
{
    public required string ServerIp { get; set; }
    public required string ApiKey { get; set; }
    public required string ProductGuid { get; set; }
}
