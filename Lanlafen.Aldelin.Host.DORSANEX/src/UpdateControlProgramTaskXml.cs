using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from update control program task import/export format.
/// </summary>
[XmlRoot("updateControlProgram", Namespace = TaskNamespaces.Tasks)]
public class UpdateControlProgramTaskXml : XmlTaskBase
{
  /// <summary>
  /// Selects the existing program; the nested controlProgram may carry a new name.
  /// </summary>
  [XmlAttribute("oldName")]
  public string OldName { get; set; }

  [XmlElement("controlProgram")]
  public ControlProgramXml ControlProgram { get; set; }
}
