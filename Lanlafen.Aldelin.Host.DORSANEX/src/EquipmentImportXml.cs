using System.Xml.Serialization;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from work center import/export format.
/// </summary>
[XmlType("equipment")]
public class EquipmentImportXml : EquipmentBaseImportXml
{

  /// <summary>
  /// Initializes a new instance of the <see cref="EquipmentImportXml"/> class.
  /// </summary>
  public EquipmentImportXml()
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="EquipmentImportXml"/> class.
  /// </summary>
  /// <param name="equipment">The equipment.</param>
  public EquipmentImportXml(Equipment equipment)
  {
    // Copies only the name; nothing else about the equipment is exported.
    Name = equipment.Name;
  }

}
