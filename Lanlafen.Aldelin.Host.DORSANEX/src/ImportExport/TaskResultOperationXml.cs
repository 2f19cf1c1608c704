/*
 * Describes the operation data returned in task results. XmlTaskResultOperation carries identity,
 * equipment, technology stage, statuses, scheduled and actual times, and text fields. Its
 * XmlInclude attributes register the maintenance and production subclasses, so a property typed as
 * the base can hold either one. XmlTaskResultOperationCollection returns such operations plus
 * warnings and tells the two kinds apart by element name.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("taskResultOperation"), XmlInclude(typeof(XmlTaskResultProductionOperation)), XmlInclude(typeof(XmlTaskResultMaintenanceOperation))]
public class XmlTaskResultOperation : XmlTaskResultBase
{
	/// <summary>
	/// Id is written as a child element, while Identifier is an attribute.
	/// </summary>
	[XmlElement("id")]
	public long Id { get; set; }

	[XmlAttribute("identifier")]
	public string? Identifier { get; set; }

	[XmlElement("equipment")]
	public EquipmentXml? Equipment { get; set; }

	[XmlElement("technologyStage")]
	public TechnologyStageIdentXml? TechnologyStage { get; set; }

	[XmlAttribute("status")]
	public JobStatus Status { get; set; }

	[XmlAttribute("secondaryStatus")]
	public SecondaryJobStatus SecondaryStatus { get; set; }

	/// <summary>
	/// Converted on every access through the helper's nullable overloads; only
	/// ScheduledStartTimeString is serialized. The other three time pairs follow the same pattern.
	/// </summary>
	[XmlIgnore]
	public DateTimeOffset? ScheduledStartTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(ScheduledStartTimeString);
		set => ScheduledStartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}

	[XmlAttribute("scheduledStartTime")]
	public string? ScheduledStartTimeString { get; set; }

	[XmlIgnore]
	public DateTimeOffset? ScheduledEndTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(ScheduledEndTimeString);
		set => ScheduledEndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}

	[XmlAttribute("scheduledEndTime")]
	public string? ScheduledEndTimeString { get; set; }

	[XmlIgnore]
	public DateTimeOffset? ActualStartTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(ActualStartTimeString);
		set => ActualStartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}

	[XmlAttribute("actualStartTime")]
	public string? ActualStartTimeString { get; set; }

	[XmlIgnore]
	public DateTimeOffset? ActualEndTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(ActualEndTimeString);
		set => ActualEndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}

	[XmlAttribute("actualEndTime")]
	public string? ActualEndTimeString { get; set; }

	[XmlElement("description")]
	public string? Description { get; set; }

	[XmlElement("comment")]
	public string? Comment { get; set; }
}

[XmlType("taskResultOperationCollection")]
public class XmlTaskResultOperationCollection : XmlTaskResultBase
{
	[XmlArray("operations")]
	[XmlArrayItem("taskResultMaintenanceOperation", typeof(XmlTaskResultMaintenanceOperation))]
	[XmlArrayItem("taskResultProductionOperation", typeof(XmlTaskResultProductionOperation))]
	public XmlTaskResultOperation[]? Operations { get; set; }

	/// <summary>
	/// Has no initializer, so it is null when no warnings element is read or set.
	/// </summary>
	[XmlArray("warnings")]
	[XmlArrayItem("warning")]
	public string[] Warnings { get; set; }
}
