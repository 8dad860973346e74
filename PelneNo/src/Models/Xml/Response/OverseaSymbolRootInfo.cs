/*
 * One symbol-root Topic: exchange, symbol root, display name and contract type, kept as raw text;
 * an absent element leaves null.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

public sealed record OverseaSymbolRootInfo
{
    [XmlElement("Exchange")]
    public string Exchange { get; set; } = null!;

    [XmlElement("ComID")]
    public string SymbolRoot { get; set; } = null!;

    [XmlElement("ComCName")]
    public string DisplayName { get; set; } = null!;

    [XmlElement("ComType")]
    public string ContractType { get; set; } = null!;
}
