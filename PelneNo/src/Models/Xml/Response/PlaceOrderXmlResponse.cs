/*
 * Maps one order-placement reply onto a record through XmlSerializer, matching uppercase element
 * names. Every field stays as raw text, including prices, dates and times. The order quantity is
 * the one exception and is parsed as an integer. An absent text element leaves its property null.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

public sealed record PlaceOrderXmlResponse
{
    [XmlElement("SRCCODE1")]
    public string SrcCode1 { get; set; } = null!;

    [XmlElement("SRCCODE2")]
    public string SrcCode2 { get; set; } = null!;

    [XmlElement("TRANTYPE")]
    public string TranType { get; set; } = null!;

    [XmlElement("ORDNO")]
    public string OrderNo { get; set; } = null!;

    [XmlElement("ORDSNO")]
    public string OrderSerialNo { get; set; } = null!;

    [XmlElement("BHNO")]
    public string BhNo { get; set; } = null!;

    [XmlElement("ACNO")]
    public string AccountNumber { get; set; } = null!;

    [XmlElement("SYMB1")]
    public string Symbol1 { get; set; } = null!;

    [XmlElement("STK_CNAME")]
    public string StkChineseName { get; set; } = null!;

    [XmlElement("BSCODE1")]
    public string BsCode1 { get; set; } = null!;

    /// <summary>
    /// The price stays a string, so no numeric parsing or culture conversion happens on read.
    /// </summary>
    [XmlElement("ORDPRIC1")]
    public string OrderPrice1 { get; set; } = null!;

    /// <summary>
    /// XmlSerializer parses this text as an Int32; empty or non-numeric content makes Deserialize
    /// throw InvalidOperationException, and an absent element leaves 0.
    /// </summary>
    [XmlElement("ORDQUAN1")]
    public int OrderQuantity1 { get; set; }

    [XmlElement("ORDCLASS")]
    public string OrderClass { get; set; } = null!;

    [XmlElement("ORDOOF")]
    public string OrderOof { get; set; } = null!;

    /// <summary>
    /// Dates and times keep the reply's own text, so callers parse any format themselves.
    /// </summary>
    [XmlElement("TRANDATE")]
    public string TransactionDate { get; set; } = null!;

    [XmlElement("QRCVDATE")]
    public string QueryReceivedDate { get; set; } = null!;

    [XmlElement("QRCVTIME")]
    public string QueryReceivedTime { get; set; } = null!;

    [XmlElement("ORDSTATUS")]
    public string OrderStatus { get; set; } = null!;

    [XmlElement("UDERTAG")]
    public string UserDefineTag { get; set; } = null!;

    [XmlElement("PORDER")]
    public string PreOrder { get; set; } = null!;

    [XmlElement("CDCODE")]
    public string CdCode { get; set; } = null!;

    [XmlElement("CDMEMO")]
    public string CdMemo { get; set; } = null!;

    [XmlElement("WARN_CODE")]
    public string WarnCode { get; set; } = null!;

    [XmlElement("WARN_CODE1")]
    public string WarnCode1 { get; set; } = null!;

    [XmlElement("PRICEKIND")]
    public string PriceKind { get; set; } = null!;
}
