using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from create defect list task import/export format.
/// </summary>
[XmlRoot("createDefectList", Namespace = TaskNamespaces.Tasks)]
public class CreateDefectListTaskXml : XmlTaskBase
{
  [XmlElement("defectList")]
  public DefectListXml DefectList { get; set; }
}
