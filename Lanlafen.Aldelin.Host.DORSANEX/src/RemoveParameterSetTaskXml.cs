using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from remove parameter set task import/export format.
/// </summary>
[XmlRoot("removeParameterSet", Namespace = TaskNamespaces.Tasks)]
public class RemoveParameterSetTaskXml : XmlTaskBase
{
  /// <summary>
  /// Identifies the parameter set to remove by name.
  /// </summary>
  [XmlAttribute("parameterSetName")]
  public required string ParameterSetName { get; set; }
}
