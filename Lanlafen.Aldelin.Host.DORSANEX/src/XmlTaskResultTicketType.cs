using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a ticket type task: the stored type with its ticket source.
/// </summary>
[XmlType("taskResultTicketType")]
public class XmlTaskResultTicketType : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("index")]
	public int Index { get; set; }

	[XmlElement("source")]
	public TicketSourceItemXml Source { get; set; }
}
