/*
 * Reads a value carried in an element's val attribute.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Response;

public sealed record ValElement
{
    [XmlAttribute("val")] public string? Value { get; set; }
}
