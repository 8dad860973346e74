using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

/// <summary>
/// 單一 EVTAVIK SSO 登入 XML 請求的根物件。
/// </summary>
[Serializable]
[XmlRoot("xml")]
public sealed record SsoLoginXmlRequest
{
    /// <summary>
    /// 各交易所協定帳號
    /// </summary>
    [XmlElement("clientinfo")]
    public SsoLoginClientInfo ClientInfo { get; set; }

    /// <summary>
    /// 登入功能的工作內容。
    /// </summary>
    [XmlElement("task")]
    public SsoLoginXmlBody Task { get; set; }
}

/// <summary>
/// 各交易所協定帳號
/// </summary>
[Serializable]
public sealed record SsoLoginClientInfo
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
    /// 各交易所協定帳號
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
/// 登入功能的工作內容。
/// </summary>
[Serializable]
public sealed record SsoLoginXmlBody
{
    /// <summary>
    /// 登入 XML 代號
    /// </summary>
    [XmlText]
    public string TaskName { get; set; } = "SSOLOGINALL";

    /// <summary>
    /// 登入參數。
    /// 參數依序為：
    /// 1. program：執行程式名稱。
    /// 2. fatherPrg：父層程式名稱。
    /// 3. ispro_d：是否為 DEMO 程式。
    /// 4. forceLogin：是否強制登入。
    /// </summary>
    [XmlElement("param")]
    public string[] Params { get; set; }
}
