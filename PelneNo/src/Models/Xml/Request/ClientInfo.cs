/*
 * Carries client details as repeated param elements; a null array writes none.
 */
using System.Xml.Serialization;

namespace PelneNo.Models.Xml.Request;

public sealed record ClientInfo
{
    [XmlElement("param")] public string[]? Param { get; set; }
}
