using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// SSO信任機制檢查Request。
/// </summary>
public sealed record SsoTrustCheckXmlRequest
{
    /// <summary>
    /// Clientinfo節點。
    /// </summary>
    [XmlElement("clientinfo")]
    public ClientInfo? ClientInfo { get; set; }

    /// <summary>
    /// Task節點。
    /// </summary>
    [XmlElement("task")]
    public SsoTrustCheckXmlBody? Task { get; set; }
}
