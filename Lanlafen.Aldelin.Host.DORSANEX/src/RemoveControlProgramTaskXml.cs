using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from remove control program task import/export format.
/// </summary>
[XmlRoot("removeControlProgram", Namespace = TaskNamespaces.Tasks)]
public class RemoveControlProgramTaskXml : XmlTaskBase
{
  /// <summary>
  /// Identifies the control program to remove by name.
  /// </summary>
  [XmlAttribute("name")]
  public string Name { get; set; }
}
