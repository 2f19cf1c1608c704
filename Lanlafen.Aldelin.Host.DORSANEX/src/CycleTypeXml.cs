/*
 * Maps the XML cycleType element, whose name attribute sits alongside inherited extra-field
 * content.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("cycleType", Namespace = "http://x-tensive.com/dorsanex/catalog")]
public class CycleTypeXml : ExtraFieldContainerXml
{
	[XmlAttribute("name")]
	public string? Name
	{
		get;
		set;
	}
}
