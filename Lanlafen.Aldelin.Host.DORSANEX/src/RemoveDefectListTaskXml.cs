using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from remove defect list task import/export format.
/// </summary>
[XmlRoot("removeDefectList", Namespace = TaskNamespaces.Tasks)]
public class RemoveDefectListTaskXml : XmlTaskBase
{
  /// <summary>
  /// Attribute is "externalIdentifier" here but "identifier" on the defect list element itself.
  /// </summary>
  [XmlAttribute("externalIdentifier")]
  public string ExternalIdentifier { get; set; }
}
