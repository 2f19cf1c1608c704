/*
 * Maps a control program element, with name, processing type, program type, category and comment
 * as attributes and the department and equipment collection as child elements.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from control program import/export format.
/// </summary>
[XmlType("controlProgram")]
public sealed class ControlProgramXml : ExtraFieldContainerXml
{
  [XmlAttribute("name")]
  public string Name { get; set; }

  [XmlAttribute("processingType")]
  public string ProcessingType { get; set; }

  [XmlAttribute("programType")]
  public string ProgramType { get; set; }

  [XmlAttribute("category")]
  public string Category { get; set; }

  [XmlElement("department")]
  public XmlDORSANEXDepartment Department { get; set; }

  [XmlAttribute("comment")]
  public string Comment { get; set; }
  
  /// <summary>
  /// Equipments may mix equipment and equipmentGroup entries, and its updateMethod defaults to Put.
  /// </summary>
  [XmlElement("equipments")]
  public EquipmentBaseCollectionImportXml Equipments { get; set; }
}
