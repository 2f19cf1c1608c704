using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from the job pool task import/export format.
/// </summary>
public abstract class JobPoolTaskBaseXml : XmlTaskBase
{
  /// <summary>
  /// Gets or sets the job pool for the job pool task.
  /// </summary>
  [XmlElement("jobPool")]
  public JobPoolXml JobPool { get; set; }
}
