using System.Xml.Serialization;



namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML export format to/from parameter import/export format.
/// </summary>
/// <remarks>
/// The parameter set that is an export format of the <see cref="ParameterSet"/> class.
/// </remarks>
[XmlType("parameterSet")]
public class ParameterSetXml
{

  /// <summary>
  /// Gets or sets the name.
  /// </summary>
  [XmlAttribute("name")]
  public required string Name { get; set; }

  /// <summary>
  /// Gets or sets the description.
  /// </summary>
  [XmlAttribute("description")]
  public string Description { get; set; }

  /// <summary>
  /// Serialised as "equipments" even though the property is named WorkCenters.
  /// </summary>
  [XmlElement("equipments")]
  public EquipmentBaseCollectionImportXml WorkCenters { get; set; }

  /// <summary>
  /// Gets or sets the parameters.
  /// </summary>
  [XmlElement("parameters")]
  public ParameterCollectionXml Parameters { get; set; }
}
