using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;
/// <summary>
///     Represents the XML response for an SSO login request.
/// </summary>
public sealed record SsoLoginXmlResponse
{
    /// <summary>
    ///     Gets or sets the message ID associated with the response.
    /// </summary>
    [XmlElement("MSGID")]
    public string MessageId { get; set; }

    /// <summary>
    ///     Gets or sets the message content of the response.
    /// </summary>
    [XmlElement("MSG")]
    public string Message { get; set; }

    /// <summary>
    ///     Gets or sets the password comparison result from the server.
    /// </summary>
    [XmlElement("PASSWORD_COMPARE")]
    public string PasswordCompare { get; set; }
}
