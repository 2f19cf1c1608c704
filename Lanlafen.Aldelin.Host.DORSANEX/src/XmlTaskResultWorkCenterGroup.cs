using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a work center group task: the stored group with its equipment.
/// </summary>
[XmlType("taskResultWorkCenterGroup")]
public class XmlTaskResultWorkCenterGroup : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlArray("equipments")]
	[XmlArrayItem("equipment")]
	public EquipmentXml[] Equipments { get; set; }
}
