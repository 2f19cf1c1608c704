using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the ticket group to update; Group carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateTicketGroup", Namespace = XmlNamespaces.Task)]
public class UpdateTicketGroupTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("group")]
	public TicketGroupXml Group { get; set; }
}
