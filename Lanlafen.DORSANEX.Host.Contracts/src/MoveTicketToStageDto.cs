/*
 * Names a ticket by its id and the stage it should move to.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class MoveTicketToStageDto
{
	public long TicketId { get; set; }

	public TicketStageType NextStageType { get; set; }
}
