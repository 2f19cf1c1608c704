/*
 * Describes the XML task that creates a cycle type, or updates it when it already exists.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("createOrUpdateCycleType", Namespace = "http://x-tensive.com/dorsanex/task")]
public class CreateOrUpdateCycleTypeTaskXml : XmlTaskBase
{
	[XmlElement("cycleType")]
	public CycleTypeXml? CycleType
	{
		set;
		get;
	}
}
