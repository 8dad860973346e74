/*
 * Maps one order record from an XML response onto a flat object for XmlSerializer, binding each
 * property to an upper-case element name through its attribute. Every value stays a string, so
 * prices, quantities, dates, times and flags arrive exactly as written and any parsing is left to
 * the caller. An element that is absent leaves its property null.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response
{
    /// <summary>
    /// As a record, two instances compare equal only when every raw string matches. It declares no
    /// constructor, so it keeps the public parameterless one that XmlSerializer needs to create it
    /// before setting properties.
    /// </summary>
    public sealed record GetOrderXmlResponse
    {
        [XmlElement("BKRSID")]
        public string? BkrsId { get; set; }

        [XmlElement("ACCTID")]
        public string? AccountId { get; set; }

        [XmlElement("ORDKIND")]
        public string? OrderKind { get; set; }

        [XmlElement("CMBF")]
        public string? Cmbf { get; set; }

        [XmlElement("ORDNO")]
        public string? OrderNo { get; set; }

        /// <summary>
        /// The XML element is FURTURID even though the property is Symbol; serialization follows
        /// the attribute string, so renaming the property leaves the XML unchanged, but editing the
        /// string breaks the mapping.
        /// </summary>
        [XmlElement("FURTURID")]
        public string? Symbol { get; set; }

        [XmlElement("CNAM")]
        public string? ChineseName { get; set; }

        /// <summary>
        /// Elements ending in 1 and 2 form two parallel sets: name, settlement, call/put flag,
        /// strike, buy/sell code and match price, one set per suffix.
        /// </summary>
        [XmlElement("COMMNAME1")]
        public string? ChineseName1 { get; set; }

        [XmlElement("STLMENTM1")]
        public string? SettlementDate1 { get; set; }

        [XmlElement("CPFLAG1")]
        public string? CallPutFlag1 { get; set; }

        [XmlElement("STRKPRICE1")]
        public string? StrikePrice1 { get; set; }

        [XmlElement("BSCODE1")]
        public string? BsCode1 { get; set; }

        [XmlElement("MATCHPRIC1")]
        public string? MatchPrice1 { get; set; }

        [XmlElement("COMMNAME2")]
        public string? ChineseName2 { get; set; }

        [XmlElement("STLMENTM2")]
        public string? SettlementDate2 { get; set; }

        [XmlElement("CPFLAG2")]
        public string? CallPutFlag2 { get; set; }

        [XmlElement("STRKPRICE2")]
        public string? StrikePrice2 { get; set; }

        [XmlElement("BSCODE2")]
        public string? BsCode2 { get; set; }

        /// <summary>
        /// Only this element sets IsNullable. When writing, a null MatchPrice2 becomes an empty
        /// element marked xsi:nil instead of being omitted. When reading, such an element yields
        /// null.
        /// </summary>
        [XmlElement("MATCHPRIC2", IsNullable =true)]
        public string? MatchPrice2 { get; set; }

        [XmlElement("ORDTYPE")]
        public string? OrderType { get; set; }

        [XmlElement("BUYS")]
        public string? Bs { get; set; }

        [XmlElement("ORDPRIC")]
        public string? OrderPrice { get; set; }

        /// <summary>
        /// ORDQUAN1 binds to OrderQty and ORDQUAN_M binds to RemoveQty further down, so the
        /// suffixes in the element names do not match the property names.
        /// </summary>
        [XmlElement("ORDQUAN1")]
        public string? OrderQty { get; set; }

        [XmlElement("MATCHQUAN")]
        public string? MatchQty { get; set; }

        [XmlElement("PRICE_AVG")]
        public string? AveragePrice { get; set; }

        [XmlElement("UNMATCHQUAN")]
        public string? UnMatchQty { get; set; }

        [XmlElement("ORDQUAN_M")]
        public string? RemoveQty { get; set; }

        [XmlElement("ORDOOF")]
        public string? OrderOof { get; set; }

        [XmlElement("TRANTYPE")]
        public string? TranType { get; set; }

        /// <summary>
        /// TRANSTATUS and TRANSTATUS2 are read into separate properties, and nothing in this type
        /// checks them against each other.
        /// </summary>
        [XmlElement("TRANSTATUS")]
        public string? OrderStatusCode { get; set; }

        [XmlElement("TRANSTATUS2")]
        public string? OrderStatusMessage { get; set; }

        [XmlElement("ERRCODE")]
        public string? ErrorCode { get; set; }

        [XmlElement("ERRMESSAGE")]
        public string? ErrorMessage { get; set; }

        [XmlElement("ORDCOND")]
        public string? OrderCondition { get; set; }

        [XmlElement("SRCCODE1")]
        public string? SrcCode1 { get; set; }

        [XmlElement("SRCCODE2")]
        public string? SrcCode2 { get; set; }

        [XmlElement("SRCNAME2")]
        public string? SrcName2 { get; set; }

        [XmlElement("TRANDATE")]
        public string? TradeDate { get; set; }

        [XmlElement("RESTIME")]
        public string? ResponseTime { get; set; }

        [XmlElement("QRCVDATE")]
        public string? QueryReceivedDate { get; set; }

        [XmlElement("QRCVTIME")]
        public string? QueryReceivedTime { get; set; }

        [XmlElement("ORDSNO")]
        public string? OrderSerialNo { get; set; }

        [XmlElement("ORIORDSNO")]
        public string? OriginalOrderSerialNo { get; set; }

        [XmlElement("KIND_PRICE")]
        public string? KindPrice { get; set; }

        [XmlElement("DFLAG")]
        public string? DeleteFlag { get; set; }

        [XmlElement("PFLAG")]
        public string? UpdatePriceFlag { get; set; }

        [XmlElement("MFLAG")]
        public string? UpdateQtyFlag { get; set; }

        [XmlElement("UDERTAG")]
        public string? UserDefineTag { get; set; }

        [XmlElement("MKTT")]
        public string? MarketTimeType { get; set; }

        /// <summary>
        /// STATUSC is a third status element, read independently of TRANSTATUS and TRANSTATUS2.
        /// </summary>
        [XmlElement("STATUSC")]
        public string? Status { get; set; }

        [XmlElement("BUYSNAME")]
        public string? BuysName { get; set; }

        [XmlElement("OKINDNAME")]
        public string? OrderKindChinese { get; set; }
    }
}
