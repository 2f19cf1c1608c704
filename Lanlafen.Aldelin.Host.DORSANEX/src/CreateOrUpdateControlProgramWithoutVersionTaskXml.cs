using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from update or create control program without version task import/export format.
/// </summary>
[XmlRoot("createOrUpdateControlProgramWithoutVersion", Namespace = TaskNamespaces.Tasks)]
public class CreateOrUpdateControlProgramWithoutVersionTaskXml : XmlTaskBase
{

  /// <summary>
  /// No version is included, so no file initialization runs.
  /// </summary>
  [XmlElement("controlProgram")]
  public ControlProgramXml ControlProgram { get; set; }
}
