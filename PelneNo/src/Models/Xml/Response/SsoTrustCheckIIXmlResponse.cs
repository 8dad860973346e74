using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

/// <summary>
///     Represents the XML response for an SSO trust check request.
/// </summary>
public sealed record SsoTrustCheckIIXmlResponse
{
    /// <summary>
    ///     Gets or sets the result code of the response.
    /// </summary>
    [XmlElement("chrRtnCode")]
    public ValElement ResultCode { get; set; }

    /// <summary>
    ///     Gets or sets the result message returned by the server.
    /// </summary>
    [XmlElement("arychrRtnMessage")]
    public ValElement Result { get; set; }

    /// <summary>
    ///     Gets or sets the length of the trust information.
    /// </summary>
    [XmlElement("intInfoLen")]
    public ValElement IntInfoLen { get; set; }

    /// <summary>
    ///     Gets or sets the trust information array.
    /// </summary>
    [XmlElement("arychrTrustInfo")]
    public ValElement ArychrTrustInfo { get; set; }
}
