using System.Text.Json.Serialization;

namespace PelneNo.Models.PO;

/// <summary>
/// 客戶個資
/// </summary>
public sealed class Client
{
    /// <summary>
    /// IDNumber
    /// </summary>
    public string IDNumber { get; set; }

    /// <summary>
    /// LineNotifyToken
    /// </summary>
    public string? LineNotifyToken { get; set; }

    /// <summary>
    /// Hidden from JSON output so a serialized client does not pull in its conditions, which
    /// reference back to the client.
    /// </summary>
    [JsonIgnore]
    public List<TradingCondition>? TradingConditions { get; set; }
}
