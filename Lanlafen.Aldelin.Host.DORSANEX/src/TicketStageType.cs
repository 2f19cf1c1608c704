/*
 * Ten stages numbered 1 to 10 in declaration order. Zero is not a member, so
 * default(TicketStageType) matches no stage.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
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
      Cancelled = 10
    }
}
