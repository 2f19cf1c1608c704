using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from the job pool import/export format.
/// </summary>
[XmlType("jobPool")]
public sealed class JobPoolXml
{
  [XmlAttribute("name")]
  public string Name { get; set; }

  /// <summary>
  /// Element is "equipment" here but holds a whole collection of equipment and groups.
  /// </summary>
  [XmlElement("equipment")]
  public EquipmentBaseCollectionImportXml Equipment { get; set; }
}
