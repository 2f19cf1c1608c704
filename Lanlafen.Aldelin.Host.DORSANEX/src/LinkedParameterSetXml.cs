using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML linked parameterSet export format.
/// </summary>
[XmlType("linkedParameterSet")]
public class LinkedParameterSetXml
{
  [XmlAttribute("name")]
  public string Name { get; set; }
}
