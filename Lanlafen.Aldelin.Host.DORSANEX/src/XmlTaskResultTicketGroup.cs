using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a ticket group task: the stored group.
/// </summary>
[XmlType("taskResultTicketGroup")]
public class XmlTaskResultTicketGroup : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("icon")]
	public string Icon { get; set; }

	[XmlAttribute("index")]
	public int Index { get; set; }
}
