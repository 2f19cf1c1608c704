/*
 * Defines the task messages that change individual operations: a batch patchOperations task and
 * the single-operation tasks it can hold, such as scheduling, running and moving an operation into
 * or out of a pool. Each single task names its operation through the operationIdentifier
 * attribute. Time values are kept as string attributes and exposed as DateTimeOffset properties
 * that convert through XmlDateTimeOffsetHelper on every get and set.
 * RemoveScheduleOperationsTaskXml is a separate root task with a plain list of identifiers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("patchOperations", Namespace = "http://x-tensive.com/dorsanex/task")]
public class PatchOperationsTaskXml : XmlTaskBase
{
	/// <summary>
	/// Eight element names map to eight task types. The element name decides the type when reading,
	/// and the runtime type decides the name when writing. Patches keeps its default null when the
	/// patches element is absent.
	/// </summary>
	[XmlArray("patches")]
	[XmlArrayItem("updateOperationDocuments", typeof(UpdateOperationDocumentsTaskXml))]
	[XmlArrayItem("updateOperationTags", typeof(UpdateOperationTagsTaskXml))]
	[XmlArrayItem("scheduleOperation", typeof(ScheduleOperationTaskXml))]
	[XmlArrayItem("runOperation", typeof(RunOperationTaskXml))]
	[XmlArrayItem("completeOperation", typeof(CompleteOperationTaskXml))]
	[XmlArrayItem("unscheduleOperation", typeof(UnscheduleOperationTaskXml))]
	[XmlArrayItem("pushOperationToPool", typeof(PushOperationToPoolTaskXml))]
	[XmlArrayItem("removeOperationFromPool", typeof(RemoveOperationFromPoolTaskXml))]
	public XmlTaskBase[]? Patches { get; set; }
}

[XmlRoot("pushOperationToPool", Namespace = "http://x-tensive.com/dorsanex/task")]
public class PushOperationToPoolTaskXml : XmlTaskBase
{
	[XmlAttribute("operationIdentifier")]
	public string ExternalIdentifier { get; set; }

	[XmlAttribute("poolName")]
	public string JobPoolName { get; set; }

	/// <summary>
	/// A plain int, so a missing order attribute reads as 0.
	/// </summary>
	[XmlAttribute("order")]
	public int Order { get; set; }

	/// <summary>
	/// The attribute names keep the spelling earlestStartTime and latestEndTime, and incoming XML
	/// must match it exactly.
	/// </summary>
	[XmlAttribute("earlestStartTime")]
	public string EarlestStartTimeString { get; set; }

	[XmlAttribute("latestEndTime")]
	public string LatestEndTimeString { get; set; }

	/// <summary>
	/// Neither DateTimeOffset property is serialized. They only translate the string attributes, so
	/// nothing parsed is cached between reads.
	/// </summary>
	[XmlIgnore]
	public DateTimeOffset EarlestStartTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(EarlestStartTimeString);
		set => EarlestStartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}

	[XmlIgnore]
	public DateTimeOffset LatestEndTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(LatestEndTimeString);
		set => LatestEndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}
}

[XmlRoot("removeOperationFromPool", Namespace = "http://x-tensive.com/dorsanex/task")]
public class RemoveOperationFromPoolTaskXml : XmlTaskBase
{
	[XmlAttribute("operationIdentifier")]
	public string ExternalIdentifier { get; set; }
}

[XmlRoot("removeScheduleOperations", Namespace = "http://x-tensive.com/dorsanex/task")]
public class RemoveScheduleOperationsTaskXml : XmlTaskBase
{
	/// <summary>
	/// Each operation element holds one operation identifier as its text.
	/// </summary>
	[XmlArray("operations")]
	[XmlArrayItem("operation")]
	public string[]? Operations { get; set; }
}

[XmlRoot("runOperation", Namespace = "http://x-tensive.com/dorsanex/task")]
public class RunOperationTaskXml : XmlTaskBase
{
	[XmlAttribute("operationIdentifier")]
	public string ExternalIdentifier { get; set; }

	[XmlAttribute("startTime")]
	public string StartTimeString { get; set; }

	/// <summary>
	/// Reads and writes StartTimeString through the helper; the string is the serialized value.
	/// </summary>
	[XmlIgnore]
	public DateTimeOffset StartTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(StartTimeString);
		set => StartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}
}

[XmlRoot("scheduleOperation", Namespace = "http://x-tensive.com/dorsanex/task")]
public class ScheduleOperationTaskXml : XmlTaskBase
{
	[XmlAttribute("operationIdentifier")]
	public string ExternalIdentifier { get; set; }

	/// <summary>
	/// Optional child element. When it is null, no equipment element is written.
	/// </summary>
	[XmlElement("equipment")]
	public EquipmentXml? Equipment { get; set; }

	[XmlAttribute("startTime")]
	public string StartTimeString { get; set; }

	[XmlAttribute("endTime")]
	public string EndTimeString { get; set; }

	/// <summary>
	/// StartTime and EndTime each wrap their own string attribute in the same way.
	/// </summary>
	[XmlIgnore]
	public DateTimeOffset StartTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(StartTimeString);
		set => StartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}

	[XmlIgnore]
	public DateTimeOffset EndTime
	{
		get => XmlDateTimeOffsetHelper.Deserialize(EndTimeString);
		set => EndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
	}
}
