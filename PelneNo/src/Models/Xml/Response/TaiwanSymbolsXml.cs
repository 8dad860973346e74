using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;
/// <summary>
///     Represents the XML response for Taiwan futures symbols.
/// </summary>
/// <remarks>
///     This may be shared between TWSE and TAIFEX in the future.
/// </remarks>
[XmlRoot(ElementName = "ProductBaseSv")]

public sealed record TaiwanSymbolsXml
{
    /// <summary>
    /// One Topic element may appear per symbol and each becomes one list entry. XmlSerializer reads
    /// repeated elements sharing this name straight into the list with no wrapper element.
    /// SymbolRoot and ContractMonth are computed per entry, so a five-character ComID such as ABCDE
    /// gives root ABC, and an EndDate beginning 202406 gives contract month 202406.
    /// </summary>
    [XmlElement(ElementName = "Topic")]
    public List<TaiwanSymbolInfo> SymbolInfos { get; set; }
}

/// <summary>
///     Represents the symbol information for Taiwan futures symbols.
///     This class is used to parse the XML response from Taiwan futures APIs.
/// </summary>
public sealed record TaiwanSymbolInfo
{
    /// <summary>
    ///     Gets or sets the symbol identifier.
    /// </summary>
    [XmlElement("ComID")]
    public string Symbol { get; set; }

    /// <summary>
    ///     Gets or sets the last trade date.
    /// </summary>
    [XmlElement("EndDate")]
    public string LastTradeDate { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether it is the near-month contract.
    /// </summary>
    [XmlElement("Nearby")]
    public bool NearBy { get; set; }

    /// <summary>
    ///     Gets the symbol root based on the symbol.
    /// </summary>
    /// <returns>Symbol root if the symbol is 5 characters, otherwise empty string.</returns>
    public string SymbolRoot => Symbol.Length == 5 ? Symbol.Substring(0, 3) : string.Empty;

    /// <summary>
    ///     Gets the contract month based on the last trade date.
    /// </summary>
    public string ContractMonth => LastTradeDate.Substring(0, 6);
}
