/*
 * One ticket history entry; its ItemType has Message, Assignment and Stage values that match the
 * three payload properties.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class TicketHistoryItemDto
{
	public long Id { get; set; }

	public DateTimeOffset Timestamp { get; set; }

	public TicketHistoryItemType ItemType { get; set; }

	public TicketAssignmentDto Assignment { get; set; }

	public TicketMessageDto Message { get; set; }

	public TicketStageRecordDto StageRecord { get; set; }
}
