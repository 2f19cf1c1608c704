using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a ticket source task: the stored source with the name of its group.
/// </summary>
[XmlType("taskResultTicketSource")]
public class XmlTaskResultTicketSource : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("group")]
	public string Group { get; set; }
}
