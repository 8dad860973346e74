using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// SSO信任機制檢查Request Params節點。
/// </summary>
public sealed record SsoTrustCheckIIXmlParams
{
    /// <summary>
    /// 身分證號碼。
    /// </summary>
    [XmlElement("arychrID")]
    public string? IDNumber { get; set; }

    /// <summary>
    /// 身分證字號型態。
    /// </summary>
    [XmlElement("arychrType")]
    public string? ArychrType { get; set; } = "FO";

    /// <summary>
    /// 客戶來源。
    /// </summary>
    [XmlElement("chrSrc")]
    public string? Origin { get; set; }

    /// <summary>
    /// 客戶來源Server。
    /// </summary>
    [XmlElement("arychrSrcServerIP")]
    public string? OriginServer { get; set; }

    /// <summary>
    /// 客戶端IP。
    /// </summary>
    [XmlElement("arychrIP")]
    public string? ClientIp { get; set; }

    /// <summary>
    /// 信任機制密碼。
    /// </summary>
    [XmlElement("arychrTrustSeq")]
    public string? TrustSequence { get; set; }
}
