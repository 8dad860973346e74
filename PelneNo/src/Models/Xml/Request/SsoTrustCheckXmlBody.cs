using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// SSO信任機制檢查Request body。
/// </summary>
public sealed record SsoTrustCheckXmlBody
{
    /// <summary>
    /// Task標籤內部內容，為查詢名稱。
    /// </summary>
    [XmlText]
    public string? TaskName { get; set; } = "SSOTRUSTCHK";

    /// <summary>
    /// Task標籤內部身分證資訊。
    /// </summary>
    [XmlElement("IDNO")]
    public string? IDNumber { get; set; }

    /// <summary>
    /// <para>Task標籤內部type屬性類型。</para>
    /// <para>38:Web。</para>
    /// </summary>
    [XmlElement("TYPE")]
    public string? TYPE { get; set; } = "38";

    /// <summary>
    /// Task標籤內部客戶來源。
    /// </summary>
    [XmlElement("ORIGN")]
    public string? Origin { get; set; } = "U";

    /// <summary>
    /// Task標籤內部客戶來源Server。
    /// </summary>
    [XmlElement("ORGESERVER")]
    public string? OriginServer { get; set; }

    /// <summary>
    /// Task標籤內部信任機制密碼。
    /// </summary>
    [XmlElement("TRUST")]
    public string? TrustSequence { get; set; }

    /// <summary>
    /// Task標籤內部客戶端IP。
    /// </summary>
    [XmlElement("IPAD")]
    public string? ClientIp { get; set; }
}
