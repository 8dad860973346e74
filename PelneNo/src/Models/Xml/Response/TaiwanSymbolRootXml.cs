using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;
/// <summary>
///     Represents the XML response for Taiwan futures symbole roots.
/// </summary>
/// <remarks>
///     This may be shared between TWSE and TAIFEX in the future.
/// </remarks>
[XmlRoot(ElementName = "ProductBaseSv")]
public sealed class TaiwanSymbolRootXml
{
    /// <summary>
    ///     Gets the list of symbol root information.
    /// </summary>
    [XmlElement(ElementName = "Topic")]
    public List<TaiwanSymbolRootInfo> SymbolRootInfos { get; set; }
}

/// <summary>
///     Represents the symbol root information for a specific Taiwan futures contract.
///     This class is used to parse the XML response and contains details about the
///     exchange, symbol root, display name, and contract type.
/// </summary>
public sealed record TaiwanSymbolRootInfo
{
    /// <summary>
    ///     Gets the exchange name associated with the symbol root.
    /// </summary>
    public string Exchange { get; } = "TAIFEX";

    /// <summary>
    ///     Gets the symbol root identifier.
    /// </summary>
    [XmlElement("ComID")]
    public string SymbolRoot { get; set; }

    /// <summary>
    ///     Gets the display name of the symbol root.
    /// </summary>
    [XmlElement("ComCName")]
    public string DisplayName { get; set; }

    /// <summary>
    ///     Gets the contract type of the symbol root.
    /// </summary>
    [XmlElement("ComType")]
    public string ContractType { get; set; }
}
