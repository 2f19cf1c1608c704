using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from update control program version task import/export format.
/// </summary>
[XmlRoot("updateControlProgramVersion", Namespace = TaskNamespaces.Tasks)]
public class UpdateControlProgramVersionTaskXml : ControlProgramVersionTaskBaseXml
{
  /// <summary>
  /// Selects the existing version; the version element carries the new number.
  /// </summary>
  [XmlAttribute("oldVersionNumber")]
  public int OldVersionNumber { get; set; }
}
