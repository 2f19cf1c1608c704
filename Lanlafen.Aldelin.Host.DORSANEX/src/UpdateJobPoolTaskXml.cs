using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from the update job pool task import/export format.
/// </summary>
[XmlRoot("updateJobPool", Namespace = TaskNamespaces.Tasks)]
public class UpdateJobPoolTaskXml : XmlTaskBase
{
  /// <summary>
  /// Gets or sets the job pool old name.
  /// </summary>
  [XmlAttribute("oldName")]
  public string OldName { get; set; }

  /// <summary>
  /// Replaces the pool found by OldName; its name may differ.
  /// </summary>
  [XmlElement("jobPool")]
  public JobPoolXml JobPool { get; set; }
}
