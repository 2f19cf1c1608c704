using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from equipment import/export format.
/// </summary>
[XmlType("equipment")]
public class EquipmentXml
{
  /// <summary>
  /// The name of the equipment.
  /// </summary>
  [XmlAttribute("equipmentName")]
  public string EquipmentName { get; set; }
}
