/*
 * Declares the XML shapes of schedule content: production operations and the identity, quantity
 * and reserved-component pieces they refer to. ProductionOperationXml extends OperationXml, from
 * which it uses Identifier, Status, TechnologyStage, Equipment and the scheduled and actual times.
 * It adds order, batch, quantities, product version and reserved components. Its ToString builds a
 * multi-line readable summary from whichever of these parts are present.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("productIdent")]
public class ProductIdentXml
{
	[XmlAttribute("productCode")]
	public string? ProductCode { get; set; }
}

[XmlType("productionOperation", Namespace = "http://x-tensive.com/dorsanex/schedule")]
public class ProductionOperationXml : OperationXml
{
	[XmlAttribute("productionType")]
	public ProductionType ProductionType { get; set; }

	[XmlElement("quantity")]
	public QuantityXml? Quantity { get; set; }

	[XmlAttribute("order")]
	public string? Order { get; set; }

	[XmlAttribute("batchNumber")]
	public string? BatchNumber { get; set; }

	[XmlAttribute("scheduledQuantity")]
	public decimal ScheduledQuantity { get; set; }

	[XmlElement("productVersion")]
	public ProductVersionIdentXml? ProductVersion { get; set; }

	[XmlArray("reservedComponents")]
	[XmlArrayItem("reservedComponent")]
	public ReservedComponentXml[] ReservedComponents { get; set; } = System.Array.Empty<ReservedComponentXml>();

	public override string ToString()
	{
		var result = new System.Text.StringBuilder();

		// The first line always appears and gives the identifier, the status name from
		// EnumExtensions.GetName, the order, the batch and the scheduled quantity.
		result.AppendLine($"Production operation ({Identifier}) in {EnumExtensions.GetName(Status)} by '{Order}'({BatchNumber}). Quantity: {ScheduledQuantity}");
		if (TechnologyStage != null)
		{
			result.AppendLine($"\tUse technology '{TechnologyStage.TechnologyName}'({TechnologyStage.StageNumber})");
		}

		if (ProductVersion != null)
		{
			result.AppendLine($"\tProduce product with code '{ProductVersion.ProductCode}' and version {ProductVersion.VersionNumber}");
		}

		if (Equipment != null)
		{
			result.AppendLine($"\tAssigned for '{Equipment.EquipmentName}'");
		}

		// Scheduled times are printed only for the Scheduled, Started and Completed statuses. This
		// branch reads .Value, so operations in these statuses are expected to carry both
		// scheduled times.
		if (Status == JobStatus.Scheduled
		    || Status == JobStatus.Started
		    || Status == JobStatus.Completed)
		{
			result.AppendLine($"\tScheduled time: {ScheduledStartTime.Value} - {ScheduledEndTime.Value}");
		}

		// The actual start is appended without a line break. When an end exists, the next branch
		// finishes the same line as " - end"; with only a start, the text ends without a trailing
		// newline.
		if (ActualStartTime.HasValue)
		{
			result.Append($"\tActual time: {ActualStartTime.Value}");
		}

		if (ActualEndTime.HasValue)
		{
			result.AppendLine($" - {ActualEndTime}");
		}

		return result.ToString();
	}
}

[XmlType("productVersionIdent")]
public class ProductVersionIdentXml
{
	[XmlAttribute("productCode")]
	public string? ProductCode { get; set; }

	[XmlAttribute("versionNumber")]
	public int VersionNumber { get; set; }
}

/// <summary>
/// The three quantities by quality are child elements, not attributes, and each reads as 0 when its
/// element is missing.
/// </summary>
[XmlType("quantityWithQuality")]
public class QuantityXml
{
	[XmlElement("acceptedQuantity")]
	public decimal Accepted { get; set; }

	[XmlElement("undefinedQuantity")]
	public decimal Undefined { get; set; }

	[XmlElement("rejectedQuantity")]
	public decimal Rejected { get; set; }
}

[XmlType("reservedComponent")]
public class ReservedComponentXml
{
	[XmlElement("component")]
	public ProductIdentXml? Component { get; set; }

	[XmlAttribute("batch")]
	public string? Batch { get; set; }

	[XmlAttribute("quantity")]
	public decimal Quantity { get; set; }
}
