using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// 單一 EVTAVIK SSO 期貨帳號 XML 請求的根物件。
/// </summary>
[Serializable]
[XmlRoot("xml")]
public sealed record SsoFuturesAccountXmlRequest
{
    /// <summary>
    /// 各交易所協定帳號
    /// </summary>
    [XmlElement("clientinfo")]
    public SsoFuturesAccountClientInfo ClientInfo { get; set; }

    /// <summary>
    /// 查詢期貨帳號的工作內容。
    /// </summary>
    [XmlElement("task")]
    public SsoFuturesAccountXmlBody Task { get; set; }
}

/// <summary>
/// 各交易所協定帳號
/// </summary>
[Serializable]
public sealed record SsoFuturesAccountClientInfo
{
    /// <summary>
    /// 顧客身分證字號。
    /// </summary>
    [XmlElement("id")]
    public string IDNumber { get; set; }

    /// <summary>
    /// 客戶自訂
    /// U: 網站用戶使用
    /// A: TWS(ALPHA相場程式)
    /// B: 凱基官網
    /// C: 資管需求(new)
    /// </summary>
    [XmlElement("channel")]
    public string Channel { get; set; } = "U";

    /// <summary>
    /// 使用者端IP，若不傳則輸出連線伺服器識別。
    /// </summary>
    [XmlElement("userIp")]
    public string ClientIp { get; set; }

    /// <summary>
    /// 使用者呼叫API主機固定IP
    /// 下單、查詢、歷史成交回報
    /// </summary>
    [XmlElement("platformip")]
    public string PlatformIp { get; set; }

    /// <summary>
    /// 各交易所協定帳號
    /// </summary>
    [XmlElement("platformuser")]
    public string PlatformUser { get; set; } = "YOUR_PLATFORM_USER";

    /// <summary>
    /// 各交易所協定帳號
    /// </summary>
    [XmlElement("platformpassword")]
    public string PlatformPassword { get; set; } = "YOUR_PLATFORM_PASSWORD";

    /// <summary>
    /// 各交易所協定帳號
    /// </summary>
    [XmlElement("platformseqno")]
    public string PlatformSeqNo { get; set; } = "YOUR_PLATFORM_SEQNO";
}

/// <summary>
/// 查詢期貨帳號的工作內容。
/// </summary>
[Serializable]
public sealed record SsoFuturesAccountXmlBody
{
    /// <summary>
    /// 查詢期貨帳號 XML 代號
    /// </summary>
    [XmlText]
    public string TaskName { get; set; } = "SSOACCTF";

    /// <summary>
    /// 顧客身分證字號。
    /// </summary>
    [XmlElement("param")]
    public string IDNumber { get; set; }
}
