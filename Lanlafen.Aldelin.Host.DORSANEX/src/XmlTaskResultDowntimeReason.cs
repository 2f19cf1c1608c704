using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a downtime reason task: the stored reason with the name of its type.
/// </summary>
[XmlType("taskResultDowntimeReason")]
public class XmlTaskResultDowntimeReason : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("color")]
	public string Color { get; set; }

	[XmlAttribute("reasonCategory")]
	public DowntimeCategory ReasonCategory { get; set; }

	[XmlAttribute("reasonType")]
	public string ReasonType { get; set; }

	[XmlAttribute("allowSetInAnalytics")]
	public bool AllowSetInAnalytics { get; set; }

	[XmlAttribute("allowSetInOperator")]
	public bool AllowSetInOperator { get; set; }
}
