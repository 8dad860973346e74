/*
 * XmlSerializer target for one contract Topic: exchange, symbol root, contract type, hot month,
 * and lists of contract months and last trade dates.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

public sealed record OverseaContractInfo
{
    [XmlElement("Exchange")]
    public string Exchange { get; set; } = null!;

    [XmlElement("ComID")]
    public string SymbolRoot { get; set; } = null!;

    [XmlElement("ComType")]
    public string ContractType { get; set; } = null!;

    /// <summary>
    /// ComYM wraps YM children; record equality compares this list by reference, not by content.
    /// </summary>
    [XmlArray(ElementName = "ComYM")]
    [XmlArrayItem("YM")]
    public List<string> ContractMonths { get; set; } = null!;

    [XmlArray(ElementName = "LastTradeDate")]
    [XmlArrayItem("Date")]
    public List<string> LastTradeDates { get; set; } = null!;

    [XmlElement("HotMonth")]
    public string HotContract { get; set; } = null!;
}
