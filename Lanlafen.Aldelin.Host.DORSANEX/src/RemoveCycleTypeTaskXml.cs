/*
 * Describes the XML task that removes a cycle type, identified by its name attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("removeCycleType", Namespace = "http://x-tensive.com/dorsanex/task")]
public class RemoveCycleTypeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string? Name
	{
		set; get;
	}
}
