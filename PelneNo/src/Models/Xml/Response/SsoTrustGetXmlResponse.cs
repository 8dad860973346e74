using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;
/// <summary>
///     Represents the response object for a trust sequence retrieval from the EVTAVIK SSO system.
/// </summary>
public sealed record SsoTrustGetXmlResponse
{
    /// <summary>
    ///     Gets or sets the trust sequence identifier.
    /// </summary>
    [XmlElement("TRUST_SEQ")]
    public string TrustSequence { get; set; }
}
