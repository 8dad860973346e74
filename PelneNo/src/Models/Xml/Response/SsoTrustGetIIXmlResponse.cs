using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;
/// <summary>
///     Represents the XML response for retrieving trust sequence information from the EVTAVIK SSO system.
/// </summary>
public sealed record SsoTrustGetIIXmlResponse
{
    /// <summary>
    ///     Gets or sets the trust sequence array returned by the extended trust query.
    /// </summary>
    [XmlElement("arychrTrustSeq")]
    public ValElement TrustSequence { get; set; }
}
