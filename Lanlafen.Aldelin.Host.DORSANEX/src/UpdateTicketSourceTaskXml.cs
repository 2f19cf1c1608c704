using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the ticket source to update; Source carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateTicketSource", Namespace = XmlNamespaces.Task)]
public class UpdateTicketSourceTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("source")]
	public TicketSourceXml Source { get; set; }
}
