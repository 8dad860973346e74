/*
 * Maps a root element whose records child holds the typed record rows.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

[XmlRoot("root")]
public sealed record XmlResponseRoot<T>
{
    [XmlElement("records")]
    public ResponseObjectCollection<T> Records { get; set; } = null!;
}
