/*
 * Exposes the ticket workflow over HTTP by forwarding each request to ITicketService. Read
 * endpoints pass ticket ids or filter DTOs straight through. State-changing actions add the
 * caller's identity from userProvider and a server-side timestamp from timeProvider.Now, so
 * clients never supply who acted or when. Most actions identify the caller by user id.
 * GetAvailableActions and Cancel pass the user SID instead. Each ticket action is a separate POST
 * route, so it is up to the service to decide which transitions are allowed for a ticket's current
 * stage.
 */
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class TicketController : Controller
    {
        private readonly ITicketService ticketService;
        private readonly IUserStore userStore;
        private readonly ICurrentUserProvider userProvider;
        private readonly IDateTimeOffsetProvider timeProvider;

        public TicketController(
            ITicketService ticketService,
            IUserStore userStore,
            ICurrentUserProvider userProvider,
            IDateTimeOffsetProvider timeProvider)
        {
            this.ticketService = ticketService;
            this.userStore = userStore;
            this.userProvider = userProvider;
            this.timeProvider = timeProvider;
        }
        
        [HttpPost("grid")]
        public GridRequestResult<TicketGridDto> GetGrid([FromBody] TicketsFilterDto filter) => ticketService.GetGrid(filter);
        /// <summary>
        /// The work center ids arrive as a JSON array in the body; the CancellationToken is bound
        /// by ASP.NET Core to the request being aborted and is passed on to the async service call.
        /// </summary>
        [HttpPost("currentByWorkCenter")]
        public Task<CurrentWorkCenterTicketsDto[]> GetCurrentTickets([FromBody] long[] workCenterIds, CancellationToken cancellationToken) => ticketService.GetCurrentTicketsAsync(workCenterIds, cancellationToken);
        [HttpPost("count")]
        public ForemanTicketCountDto GetTicketCount([FromBody] TicketCountFilterDto filter) => ticketService.GetTicketCount(filter);
        /// <summary>
        /// The leading "/" makes this route absolute, so it is served at
        /// /api/tickets/frequentTicketTypes rather than under api/Ticket; workCenterId is optional
        /// and comes from the query string, and null is passed on as is.
        /// </summary>
        [HttpGet("/api/tickets/frequentTicketTypes")]
        public FrequentTicketTypeDto[] GetFrequentTicketTypes(long? workCenterId) => ticketService.GetFrequentTicketTypes(workCenterId);
        [HttpGet("{ticketId}")]
        public TicketDto GetTicket(long ticketId) => ticketService.Get(ticketId);
        /// <summary>
        /// The result depends on who asks: the service receives the caller's SID, so two users can
        /// see different actions for the same ticket.
        /// </summary>
        [HttpGet("{ticketId}/availableActions")]
        public TicketStageType[] GetAvailableActions(long ticketId)
        {
            var userSid = userProvider.GetCurrentUserSid();
            return ticketService.GetAvailableActions(ticketId, userSid);
        }
        [HttpGet("{ticketId}/stageRecords")]
        public TicketStageRecordDto[] GetTicketStageRecords(long ticketId) => ticketService.GetTicketStageRecords(ticketId);
        [HttpGet("{ticketId}/messages")]
        public TicketMessageDto[] GetTicketMessages(long ticketId) => ticketService.GetTicketMessages(ticketId);
        [HttpGet("{ticketId}/assignments")]
        public TicketAssignmentDto[] GetTicketAssignments(long ticketId) => ticketService.GetTicketAssignments(ticketId);
        [HttpGet("{ticketId}/history")]
        public TicketHistoryItemDto[] GetTicketHistory(long ticketId) => ticketService.GetTicketHistory(ticketId);
        /// <summary>
        /// The arguments are positional and must follow the service signature's order; the creator
        /// and creation time come from the server, while the due date, production halt flag and
        /// executor come from the client DTO.
        /// </summary>
        [HttpPost("create")]
        public void CreateTicket([FromBody] CreateTicketDto dto)
            => ticketService.CreateTicket(
                dto.EquipmentId,
                dto.TicketTypeId,
                userProvider.GetCurrentUserId(),
                dto.Comment,
                timeProvider.Now,
                dto.DueDate,
                dto.ProductionHalt,
                dto.ExecutorId
            );
        [HttpPost("{ticketId}/addMessage")]
        public void AddMessage(long ticketId, [FromBody] AddTicketMessageDto dto)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.AddMessage(ticketId, userId, dto.Message, timeProvider.Now);
        }
        [HttpPost("{ticketId}/acceptExecution")]
        public void AcceptExecution(long ticketId)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.AcceptExecution(ticketId, userId, timeProvider.Now);
        }
        /// <summary>
        /// Unlike AcceptExecution, a refusal carries a comment from the request body.
        /// </summary>
        [HttpPost("{ticketId}/refuseExecutionAcceptance")]
        public void RefuseExecutionAcceptance(long ticketId, [FromBody] CommentDto dto)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.RefuseExecutionAcceptance(ticketId, userId, dto.Comment, timeProvider.Now);
        }
        [HttpPost("{ticketId}/cancel")]
        public void Cancel(long ticketId)
        {
            // Cancel identifies the caller by SID, not by user id like the other transitions.
            var userSid = userProvider.GetCurrentUserSid();
            ticketService.Cancel(ticketId, userSid, timeProvider.Now);
        }
        /// <summary>
        /// executorId is a simple parameter with no [FromBody], so it is bound from the route or
        /// query rather than from a JSON body.
        /// </summary>
        [HttpPost("{ticketId}/assign")]
        public void Assign(long ticketId, long executorId)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.Assign(ticketId, executorId, userId, timeProvider.Now);
        }
        [HttpPost("{ticketId}/acceptByExecutor")]
        public void AcceptByExecutor(long ticketId)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.AcceptByExecutor(ticketId, userId, timeProvider.Now);
        }
        /// <summary>
        /// Like the other refusal and close actions, this takes its comment from a CommentDto in
        /// the body.
        /// </summary>
        [HttpPost("{ticketId}/refuseByExecutor")]
        public void RefuseByExecutor(long ticketId, [FromBody] CommentDto dto)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.RefuseByExecutor(ticketId, userId, dto.Comment, timeProvider.Now);
        }
        [HttpPost("{ticketId}/closeBecauseImpossible")]
        public void CloseBecauseImpossible(long ticketId, [FromBody] CommentDto dto)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.CloseBecauseImpossible(ticketId, userId, dto.Comment, timeProvider.Now);
        }
        [HttpPost("{ticketId}/startExecution")]
        public void StartExecution(long ticketId)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.StartExecution(ticketId, userId, timeProvider.Now);
        }
        [HttpPost("{ticketId}/completeExecution")]
        public void CompleteExecution(long ticketId)
        {
            var userId = userProvider.GetCurrentUserId();
            ticketService.CompleteExecution(ticketId, userId, timeProvider.Now);
        }
    }
}
