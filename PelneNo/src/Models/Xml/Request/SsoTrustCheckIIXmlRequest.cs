using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// 單一 EVTAVIK SSO 主機意願 XML 請求的根物件。
/// </summary>
[Serializable]
[XmlRoot("xml")]
public sealed record SsoTrustCheckIIXmlRequest
{
    /// <summary>
    /// 各交易所協定帳號
    /// </summary>
    [XmlElement("clientinfo")]
    public ClientInfo ClientInfo { get; set; }

    /// <summary>
    /// 送出主機意願查詢的工作內容。
    /// </summary>
    [XmlElement("task")]
    public SsoTrustCheckIIXmlBody Task { get; set; }
}

/// <summary>
/// 送出主機意願查詢的工作內容。
/// </summary>
[Serializable]
public sealed record SsoTrustCheckIIXmlBody
{
    /// <summary>
    /// 交易功能代號
    /// </summary>
    [XmlText]
    public string TaskName { get; set; } = "10103004";

    /// <summary>
    /// 交易功能的參數內容。
    /// </summary>
    [XmlElement("params")]
    public SsoTrustCheckIIXmlParams Params { get; set; }
}
