/*
 * Wraps the records element: the rowCount attribute, plus each record child deserialized as T into
 * Data.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

public sealed record ResponseObjectCollection<T>
{
    [XmlAttribute("rowCount")]
    public int RowCount { get; set; }

    [XmlElement("record")]
    public List<T> Data { get; set; } = [];
}
