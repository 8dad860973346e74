/*
 * Root of a ProductBaseSv reply; each unwrapped Topic child becomes one contract entry.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

[XmlRoot("ProductBaseSv")]
public sealed class OverseaContractXml
{
    [XmlElement("Topic")]
    public List<OverseaContractInfo> ContractInfos { get; set; } = null!;
}
