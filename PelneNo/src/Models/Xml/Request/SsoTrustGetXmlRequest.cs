using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// SSO信任機制取用Request。
/// </summary>
public sealed record SsoTrustGetXmlRequest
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
    public SsoTrustGetXmlBody? Task { get; set; }
}
