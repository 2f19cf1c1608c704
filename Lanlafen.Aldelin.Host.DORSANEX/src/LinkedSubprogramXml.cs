using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML linked subprogram export format.
/// </summary>
[XmlType("subprogram")]
public class LinkedSubprogramXml
{
  [XmlAttribute("name")]
  public string Name { get; set; }

  /// <summary>
  /// Each subprogram carries its own linked parameter set list with its own update method.
  /// </summary>
  [XmlElement("parameterSets")]
  public LinkedParameterSetCollectionXml ParameterSets { get; set; }
}
