/*
 * Contract for the ticket workflow: querying tickets and their stages, messages, assignments and
 * history, creating tickets, and moving them through assignment, the executor's acceptance or
 * refusal, execution, and the author's acceptance or refusal. Every state-changing call takes the
 * acting user and a timestamp from the caller. Most calls identify the user by a numeric id, but
 * Cancel and GetAvailableActions take a user SID string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ITicketService
{
	TicketDto Get(long ticketId);

	/// <summary>
	/// Ticket changes that pass the filter reach the action; dispose the result to unsubscribe.
	/// </summary>
	IDisposable SubscribeToTicketChange(Func<TicketChange, bool> filter, Action<TicketChange> action);

	TicketDto[] GetList();

	global::DORSANEX.Core.Grid.GridRequestResult<TicketGridDto> GetGrid(TicketsFilterDto filter);

	Task<CurrentWorkCenterTicketsDto[]> GetCurrentTicketsAsync(long[] workCenterIds, CancellationToken cancellationToken);

	ForemanTicketCountDto GetTicketCount(TicketCountFilterDto filter);

	FrequentTicketTypeDto[] GetFrequentTicketTypes(long? workCenterId);

	/// <summary>
	/// Takes a user SID rather than a numeric id, so the actions returned depend on which user is
	/// asking.
	/// </summary>
	TicketStageType[] GetAvailableActions(long ticketId, string userSid);

	TicketStageRecordDto[] GetTicketStageRecords(long ticketId);

	TicketMessageDto[] GetTicketMessages(long ticketId);

	TicketAssignmentDto[] GetTicketAssignments(long ticketId);

	TicketHistoryItemDto[] GetTicketHistory(long ticketId);

	/// <summary>
	/// Returns the new ticket id as a long; dueDate and executorId are nullable and may be left
	/// out.
	/// </summary>
	long CreateTicket(
		long equipmentId, 
		long ticketTypeId, 
		long authorUserId, 
		string comment, 
		DateTimeOffset timestamp, 
		DateTimeOffset? dueDate,
		bool productionHalt,
		long? executorId
		);

	void RemoveTicketGroup(long id, long userId, DateTimeOffset timestamp);
	void RemoveTicketSource(long id, long userId, DateTimeOffset timestamp);
	void RemoveTicketType(long id, long userId, DateTimeOffset timestamp);

	void Assign(long ticketId, long userIdAssignTo, long userIdAssignBy, DateTimeOffset timestamp);

	/// <summary>
	/// These are the executor's responses to an assignment, and only the refusal takes a comment.
	/// </summary>
	void AcceptByExecutor(long ticketId, long executorUserId, DateTimeOffset timestamp);
	void RefuseByExecutor(long ticketId, long executorUserId, string comment, DateTimeOffset timestamp);

	void CloseBecauseImpossible(long ticketId, long executorUserId, string comment, DateTimeOffset timestamp);

	void StartExecution(long ticketId, long executorUserId, DateTimeOffset timestamp);
	void CompleteExecution(long ticketId, long executorUserId, DateTimeOffset timestamp);

	/// <summary>
	/// These are the author's responses once execution is complete; as with the executor's refusal,
	/// only the refusal takes a comment.
	/// </summary>
	void AcceptExecution(long ticketId, long authorUserId, DateTimeOffset timestamp);
	void RefuseExecutionAcceptance(long ticketId, long authorUserId, string comment, DateTimeOffset timestamp);
	void Cancel(long ticketId, string userSid, DateTimeOffset timestamp);

	void AddMessage(long ticketId, long userId, string messageText, DateTimeOffset timestamp);
}
