using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from update parameters set task import/export format.
/// </summary>
[XmlRoot("updateParameterSet", Namespace = TaskNamespaces.Tasks)]
public class UpdateParameterSetTaskXml : ParameterSetTaskBaseXml
{
  /// <summary>
  /// Selects the existing set; the nested parameterSet may carry a new name.
  /// </summary>
  [XmlAttribute("parameterSetName")]
  public required string ParameterSetName { get; set; }
}
