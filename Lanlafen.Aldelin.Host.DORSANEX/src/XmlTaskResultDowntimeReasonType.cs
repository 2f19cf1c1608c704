using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a downtime reason type task: the stored id and name.
/// </summary>
[XmlType("taskResultDowntimeReasonType")]
public class XmlTaskResultDowntimeReasonType : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }
}
