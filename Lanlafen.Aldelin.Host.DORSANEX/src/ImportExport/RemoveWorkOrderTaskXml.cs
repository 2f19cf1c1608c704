/*
 * Maps the removeWorkOrder task, which names the work order to remove through its
 * workOrderIdentifier attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("removeWorkOrder", Namespace = "http://x-tensive.com/dorsanex/task")]
public class RemoveWorkOrderTaskXml : XmlTaskBase
{
	[XmlAttribute("workOrderIdentifier")]
	public string ExternalIdentifier { get; set; }
}
