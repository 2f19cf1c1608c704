using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the ticket filter to update; Filter carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateTicketFilter", Namespace = XmlNamespaces.Task)]
public class UpdateTicketFilterTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("filter")]
	public TicketFilterXml Filter { get; set; }
}
