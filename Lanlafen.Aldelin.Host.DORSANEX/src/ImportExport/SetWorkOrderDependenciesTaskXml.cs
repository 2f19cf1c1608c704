/*
 * Maps the setWorkOrderDependencies task, which names one work order by workOrderIdentifier and
 * carries its dependingOrders collection.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("setWorkOrderDependencies", Namespace = "http://x-tensive.com/dorsanex/task")]
public class SetWorkOrderDependenciesTaskXml : XmlTaskBase
{
	[XmlAttribute("workOrderIdentifier")]
	public string ExternalIdentifier { get; set; }

	/// <summary>
	/// Unlike the same property on WorkOrderXml, this one has no initializer, so it is null when
	/// dependingOrders is absent.
	/// </summary>
	[XmlElement("dependingOrders")]
	public WorkOrderCollectionXml DependingOrderIdentifiers { get; set; }
}
