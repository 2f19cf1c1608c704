/*
 * Maps the task XML that creates or updates one production order, and the batch task that carries
 * several such changes. CreateOrUpdateProductionOrderTaskXml wraps a single ProductionOrderXml.
 * PatchProductionOrdersTaskXml holds an array whose items are either that wrapper or a removal
 * task, chosen by element name. The deadline is stored as a string attribute and exposed as a
 * DateTimeOffset through XmlDateTimeOffsetHelper.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("createOrUpdateProductionOrder", Namespace = "http://x-tensive.com/dorsanex/task")]
public class CreateOrUpdateProductionOrderTaskXml : XmlTaskBase
{
	/// <summary>
	/// With IsNullable false, a null ProductionOrder is omitted from the output instead of being
	/// written as an xsi:nil element.
	/// </summary>
	[XmlElement("productionOrder", IsNullable = false)]
	public ProductionOrderXml ProductionOrder { get; set; }
}

/// <summary>
/// Наследование ImportEntityXmlBase не требуется
/// </summary>
[XmlType("productionOrder", Namespace = "http://x-tensive.com/dorsanex/planning")]
public class ProductionOrderXml
{
	[XmlAttribute("identifier")]
	public string ExternalIdentifier { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("productCode")]
	public string ProductCode { get; set; }

	/// <summary>
	/// This property is not serialized. Each get parses DeadlineInternal and each set rewrites it,
	/// so the string attribute is the only stored state.
	/// </summary>
	[XmlIgnore]
	public DateTimeOffset Deadline
	{
		get => XmlDateTimeOffsetHelper.Deserialize(DeadlineInternal);
		set => DeadlineInternal = XmlDateTimeOffsetHelper.Serialize(value);
	}

	[XmlAttribute("deadline")]
	public string DeadlineInternal { get; set; }

	[XmlAttribute("quantity")]
	public decimal Quantity { get; set; }

	[XmlAttribute("comment")]
	public string Comment { get; set; }
		
	[XmlAttribute("erpOrderReference")]
	public string ErpOrderReference { get; set; }
		
	[XmlAttribute("erpOrderDetailReference")]
	public string ErpOrderDetailReference { get; set; }
}
 
[XmlRoot("patchProductionOrders", Namespace = "http://x-tensive.com/dorsanex/task")]
public class PatchProductionOrdersTaskXml : XmlTaskBase
{
	/// <summary>
	/// On reading, the element name inside patches picks the concrete type; on writing, the runtime
	/// type picks the element name.
	/// </summary>
	[XmlArray("patches")]
	[XmlArrayItem("createOrUpdateProductionOrder", typeof(CreateOrUpdateProductionOrderTaskXml))]
	[XmlArrayItem("removeProductionOrder", typeof(RemoveProductionOrderTaskXml))]
	public XmlTaskBase[] Patches { get; set; }
}
