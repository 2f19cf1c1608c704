/*
 * Maps the task XML that creates or updates one work order, and the batch task whose patches can
 * create, remove or re-link work orders. A work order can point to a production order and to a
 * dependent order by identifier strings. It can also carry optional product and technology version
 * references and a collection of depending orders.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("createOrUpdateWorkOrder", Namespace = "http://x-tensive.com/dorsanex/task")]
public class CreateOrUpdateWorkOrderTaskXml : XmlTaskBase
{
	[XmlElement("workOrder", IsNullable = false)]
	public WorkOrderXml WorkOrder { get; set; }
}

/// <summary>
/// Наследование ImportEntityXmlBase не требуется
/// </summary>
[XmlType("workOrder", Namespace = "http://x-tensive.com/dorsanex/planning")]
public class WorkOrderXml
{
	[XmlAttribute("identifier")]
	public string ExternalIdentifier { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// Both order links are optional identifier strings and stay null when their attributes are
	/// absent.
	/// </summary>
	[XmlAttribute("productionOrderIdentifier")]
	public string? ProductionOrderIdentifier { get; set; }

	[XmlAttribute("dependentOrderIdentifier")]
	public string? DependentOrderIdentifier { get; set; }

	[XmlElement("productVersion")]
	public ProductVersionIdentXml? ProductVersion { get; set; }

	[XmlElement("technologyVersion")]
	public TechnologyVersionIdentXml? TechnologyVersion { get; set; }

	[XmlAttribute("quantity")]
	public decimal Quantity { get; set; }

	[XmlAttribute("comment")]
	public string Comment { get; set; }

	/// <summary>
	/// Initialized to an empty collection, so it is not null after construction or after reading
	/// XML that has no dependingOrders element.
	/// </summary>
	[XmlElement("dependingOrders")]
	public WorkOrderCollectionXml DependingOrderIdentifiers { get; set; } = new();
}
 
[XmlRoot("patchWorkOrders", Namespace = "http://x-tensive.com/dorsanex/task")]
public class PatchWorkOrdersTaskXml : XmlTaskBase
{
	/// <summary>
	/// There are three patch kinds. Each element name inside patches maps to one task type, in both
	/// directions.
	/// </summary>
	[XmlArray("patches")]
	[XmlArrayItem("createOrUpdateWorkOrder", typeof(CreateOrUpdateWorkOrderTaskXml))]
	[XmlArrayItem("removeWorkOrder", typeof(RemoveWorkOrderTaskXml))]
	[XmlArrayItem("setWorkOrderDependencies", typeof(SetWorkOrderDependenciesTaskXml))]
	public XmlTaskBase[] Patches { get; set; }
}
