/*
 * Maps the removeProductionOrder task, which names the production order to remove by its
 * productionOrderIdentifier attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("removeProductionOrder", Namespace = "http://x-tensive.com/dorsanex/task")]
public class RemoveProductionOrderTaskXml : XmlTaskBase
{
	[XmlAttribute("productionOrderIdentifier")]
	public string ExternalIdentifier { get; set; }
}
