using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from indicator import/export format.
/// </summary>
[XmlType("indicator")]
public class IndicatorXml
{
  /// <summary>
  /// The name of the indicator.
  /// </summary>
  [XmlAttribute("name")]
  public string Name { get; set; }

  /// <summary>
  /// The equipment name.
  /// </summary>
  [XmlAttribute("equipmentName")]
  public string EquipmentName { get; set; }
}
