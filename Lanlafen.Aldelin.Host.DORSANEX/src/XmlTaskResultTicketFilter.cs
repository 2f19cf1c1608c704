using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a ticket filter task: the stored filter with the equipment, groups, types and sources it selects.
/// </summary>
[XmlType("taskResultTicketFilter")]
public class XmlTaskResultTicketFilter : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlArray("equipments"), XmlArrayItem("equipment")]
	public EquipmentXml[] Equipment { get; set; }

	[XmlArray("groups"), XmlArrayItem("group")]
	public TicketGroupItemXml[] Groups { get; set; }

	[XmlArray("types"), XmlArrayItem("type")]
	public TicketTypeItemXml[] TicketTypes { get; set; }

	[XmlArray("sources"), XmlArrayItem("source")]
	public TicketSourceItemXml[] TicketSources { get; set; }
}
