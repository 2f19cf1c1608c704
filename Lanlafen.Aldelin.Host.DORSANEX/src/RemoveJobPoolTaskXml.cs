using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from the remove job pool task import/export format.
/// </summary>
[XmlRoot("removeJobPool", Namespace = TaskNamespaces.Tasks)]
public class RemoveJobPoolTaskXml : XmlTaskBase
{
  /// <summary>
  /// Identifies the job pool to remove by name.
  /// </summary>
  [XmlAttribute("name")]
  public string Name { get; set; }
}
