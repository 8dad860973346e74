using System.Xml.Serialization;
namespace PelneNo.Models.Xml.Response;

/// <summary>
///     Represents the XML response for an SSO trust check request.
/// </summary>
public sealed record SsoTrustCheckXmlResponse
{
    /// <summary>
    ///     Gets or sets the result code of the trust check.
    /// </summary>
    [XmlElement("RESULT_CODE")]
    public string ResultCode { get; set; }

    /// <summary>
    ///     Gets or sets the result message of the trust check.
    /// </summary>
    [XmlElement("RESULT_MSG")]
    public string ResultMessage { get; set; }
}
