using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.Query;

/// <summary>
/// 客戶端發起SSO驗證
/// </summary>
public sealed record SsoTrustGetBody
{
    /// <summary>
    /// The id number of client
    /// </summary>
    [Required]
    public string IDNumber { get; set; }

    /// <summary>
    /// The IP address of client
    /// </summary>
    [Required]
    public string ClientIp { get; set; }
}
