/*
 * Full ticket record: its identity and version, and its equipment, type, group and source links.
 * It also holds the author, an optional executor, start and optional end dates, the current stage
 * and the creation comment.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketDto
{
	public long VersionId { get; set; }

	public long Id { get; set; }

	public long EquipmentId { get; set; }

	public long TicketTypeId { get; set; }

	public long TicketGroupId { get; set; }

	public long TicketSourceId { get; set; }

	public DateTimeOffset StartDate { get; set; }

	public long AuthorId { get; set; }

	public long? ExecutorId { get; set; }

	public DateTimeOffset? EndDate { get; set; }

	public TicketStageType CurrentStageType { get; set; }

	public string CreationComment { get; set; }
}
