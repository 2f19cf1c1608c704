/*
 * Ticket life-cycle stages numbered 1 to 10, so the default value 0 matches no member.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
	public enum TicketStageType
	{
		New = 1,
		AssignedToExecutor = 2,
		AcceptedByExecutor = 3,
		ExecutionImpossible = 4,
		ExecutionRefused = 5,
		Executing = 6,
		CompletedByExecutor = 7,
		AcceptedByAuthor = 8,
		RefusedByAuthor = 9,
		Cancelled = 10,
	}
}
