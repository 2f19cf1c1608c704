using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from remove control program version task import/export format.
/// </summary>
[XmlRoot("removeControlProgramVersion", Namespace = TaskNamespaces.Tasks)]
public class RemoveControlProgramVersionTaskXml : XmlTaskBase
{
  [XmlAttribute("controlProgramName")]
  public string ControlProgramName { get; set; }

  /// <summary>
  /// Together with the program name, identifies the version to remove.
  /// </summary>
  [XmlAttribute("versionNumber")]
  public int VersionNumber { get; set; }
}
