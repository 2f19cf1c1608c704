using System.Xml.Serialization;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from work center group import/export format.
/// </summary>
[XmlType("equipmentGroup")]
public class EquipmentGroupImportXml : EquipmentBaseImportXml
{
  /// <summary>
  /// Initializes a new instance of the <see cref="EquipmentGroupImportXml"/> class.
  /// </summary>
  public EquipmentGroupImportXml()
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="EquipmentGroupImportXml"/> class.
  /// </summary>
  /// <param name="equipmentGroup">The equipment group.</param>
  public EquipmentGroupImportXml(ReferenceBookOfGroupOfWorkingCenters equipmentGroup)
  {
    // Copies only the name; nothing else about the group is exported.
    Name = equipmentGroup.Name;
  }

}
