/*
 * Request body for XML serialization: TaskName becomes the element's text content and the other
 * properties become child elements named by their attributes, with preset defaults.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

public sealed record SsoTrustGetXmlBody
{
    [XmlText]
    public string TaskName { get; set; } = "SSOTRUSTGET";

    [XmlElement("IDNO")]
    public string IDNumber { get; set; }

    [XmlElement("TYPE")]
    public string TYPE { get; set; } = "38";

    [XmlElement("ORIGN")]
    public string Origin { get; set; } = "U";

    [XmlElement("ORGESERVER")]
    public string OriginServer { get; set; }

    [XmlElement("IPAD")]
    public string ClientIp { get; set; }
}
