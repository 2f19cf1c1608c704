using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the ticket type to update; Type carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateTicketType", Namespace = XmlNamespaces.Task)]
public class UpdateTicketTypeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("type")]
	public TicketTypeXml Type { get; set; }
}
