using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Lets the serializer recognise both subtypes wherever the abstract base is declared.
/// </summary>
[XmlInclude(typeof(EquipmentImportXml))]
[XmlInclude(typeof(EquipmentGroupImportXml))]
public abstract class EquipmentBaseImportXml
{

  /// <summary>
  /// Gets or sets the name.
  /// </summary>
  [XmlAttribute("name")]
  public string Name { get; set; }

}
