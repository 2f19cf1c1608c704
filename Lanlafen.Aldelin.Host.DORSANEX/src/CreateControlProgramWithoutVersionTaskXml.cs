using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from control program task without version import/export format.
/// </summary>
[XmlRoot("createControlProgramWithoutVersion", Namespace = TaskNamespaces.Tasks)]
public class CreateControlProgramWithoutVersionTaskXml : XmlTaskBase
{
  /// <summary>
  /// Creates the program alone; no version or file is initialized.
  /// </summary>
  [XmlElement("controlProgram")]
  public ControlProgramXml ControlProgram { get; set; }
}
