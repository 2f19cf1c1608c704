/*
 * Production-operation result that adds quantities by quality, order, batch, scheduled quantity,
 * product version and reserved components to the shared operation result fields.
 */
using System.Xml.Serialization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("XmlTaskResultProductionOperation")]
public class XmlTaskResultProductionOperation : XmlTaskResultOperation
{
	[XmlElement("quantity")]
	public QuantityXml? Quantity { get; set; }

	[XmlAttribute("order")]
	public string? Order { get; set; }

	[XmlAttribute("batchNumber")]
	public string? BatchNumber { get; set; }

	/// <summary>
	/// Holds whole numbers only: this attribute is an int here, while ProductionOperationXml uses a
	/// decimal.
	/// </summary>
	[XmlAttribute("scheduledQuantity")]
	public int ScheduledQuantity { get; set; }

	[XmlElement("productVersion")]
	public ProductVersionIdentXml? ProductVersion { get; set; }

	[XmlArray("reservedComponents")]
	[XmlArrayItem("reservedComponent")]
	public ReservedComponentXml[]? ReservedComponents { get; set; }
}
