/*
 * Models the XML body sent to place a futures order: a root holding optional clientinfo params and
 * one task element. The task's text is its task name, and its children are the order fields, all
 * written by XmlSerializer. Many fields default to fixed codes. Those initialized to null! are
 * left for the caller to set, because XmlSerializer skips a null string element instead of writing
 * it empty.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

public sealed record PlaceOrderXmlRequest
{
    [XmlElement("clientinfo")] public ClientInfo? ClientInfo { get; set; }

    /// <summary>
    /// Must be assigned before serializing, because a null task drops the whole order element.
    /// </summary>
    [XmlElement("task")] public PlaceOrderTaskXmlBody Task { get; set; } = null!;
}

public sealed record PlaceOrderTaskXmlBody
{
    /// <summary>
    /// Written as the text content of the task element, next to the child elements below.
    /// </summary>
    [XmlText] public string TaskName { get; set; } = "OrdFO";

    [XmlElement("ORDKIND")] public string OrderKind { get; set; } = "F";

    [XmlElement("CMBF")] public string Cmbf { get; set; } = "1";

    [XmlElement("MKTT")] public string MarketTimeType { get; set; } = "0";

    [XmlElement("SRCCODE2")] public string SrcCode2 { get; set; } = "E";

    [XmlElement("CLIENTIP")] public string ClientIp { get; set; } = null!;

    /// <summary>
    /// 下單 01, 改量 02, 刪單 03, 回補 04
    /// </summary>
    [XmlElement("TRANTYPE")] public string TranType { get; set; } = "01";

    /// <summary>
    /// 分公司代號，預設為"000"總公司即可
    /// </summary>
    [XmlElement("BHNO")] public string BranchCode { get; set; } = "000";

    [XmlElement("ORDNO")] public string OrderNo { get; set; } = null!;

    [XmlElement("ACNO")] public string AccountNumber { get; set; } = null!;

    [XmlElement("ORDCLASS")] public string OrderClass { get; set; } = "P";

    [XmlElement("ORDCOND")] public string OrderCond { get; set; } = "F";

    [XmlElement("ORDOOF")] public string OrderOof { get; set; } = null!;

    /// <summary>
    /// 期貨商品代碼
    /// </summary>
    [XmlElement("SYMB1")] public string Symbol1 { get; set; } = null!;

    /// <summary>
    /// 價格型態：0:限價, 2:市價, 3:停損限價, 4:停損市價
    /// </summary>
    [XmlElement("PRICEKIND")] public string PriceKind { get; set; } = "0";

    [XmlElement("CPFLAG1")] public string CallPutFlag1 { get; set; } = null!;

    /// <summary>
    /// YYYYMM
    /// </summary>
    [XmlElement("STLMENTM1")] public string SettlementMonth1  {get;set;}=null!;

    [XmlElement("STRKPRICE1")]
    public string StrikePrice1 { get; set; } = null!;

    [XmlElement("BSCODE1")] public string BsCode1 { get; set; } = null!;

    /// <summary>
    /// 委託價格
    /// </summary>
    [XmlElement("ORDPRIC1")] public decimal OrderPrice1 { get; set; }

    /// <summary>
    /// Nullable, unlike the price, so the quantity can be left unset.
    /// </summary>
    [XmlElement("ORDQUAN1")] public int? OrderQty1 { get; set; }

    [XmlElement("UDERTAG")]
    public string? UserDefineTag { get; set; }

    [XmlElement("ORISRCCD1")]
    public string? OriginalSrccd1 { get; set; }

    [XmlElement("ORIORDSNO")]
    public string? OriginalOrderSerialNo { get; set; }

    /// <summary>
    /// Defaults to "1"; setting it to null removes the element.
    /// </summary>
    [XmlElement("EKEYCHECK")]
    public string? EkeyCheck { get; set; } = "1";

    [XmlElement("REGUSRID")]
    public string? IDNumber { get; set; }
}
