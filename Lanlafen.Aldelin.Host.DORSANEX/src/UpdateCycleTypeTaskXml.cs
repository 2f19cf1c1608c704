/*
 * Describes the XML task that updates the cycle type found by its name attribute, using the nested
 * cycleType data.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("updateCycleType", Namespace = "http://x-tensive.com/dorsanex/task")]
public class UpdateCycleTypeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string? Name
	{
		set; get;
	}

	[XmlElement("cycleType")]
	public CycleTypeXml? CycleType
	{
		set; get;
	}
}
