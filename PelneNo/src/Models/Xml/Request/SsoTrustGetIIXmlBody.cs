using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// SSO信任機制取用Request body。
/// </summary>
public sealed record SsoTrustGetIIXmlBody
{
    /// <summary>
    /// Task標籤內部查詢名稱。
    /// </summary>
    [XmlText]
    public string? TaskName { get; set; } = "10103003";

    /// <summary>
    /// params節點。
    /// </summary>
    [XmlElement("params")]
    public SsoTrustGetIIXmlParams? Params { get; set; }
}
