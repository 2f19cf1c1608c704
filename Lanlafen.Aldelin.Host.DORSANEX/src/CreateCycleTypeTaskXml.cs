/*
 * Describes the XML task that creates one cycle type from its nested cycleType element.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("createCycleType", Namespace = "http://x-tensive.com/dorsanex/task")]
public class CreateCycleTypeTaskXml : XmlTaskBase
{
	[XmlElement("cycleType")]
	public CycleTypeXml? CycleType
	{
		set; get;
	}
}
