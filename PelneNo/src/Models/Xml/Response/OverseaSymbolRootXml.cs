/*
 * Same ProductBaseSv root as OverseaContractXml; the serializer's chosen type decides how Topics
 * are read.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

[XmlRoot("ProductBaseSv")]
public sealed class OverseaSymbolRootXml
{
    [XmlElement("Topic")]
    public List<OverseaSymbolRootInfo> SymbolRootInfos { get; set; } = null!;
}
