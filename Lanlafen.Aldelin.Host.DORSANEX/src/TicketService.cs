/*
 * Keeps tickets raised against equipment and moves each one through its stage workflow for
 * authors, executors and users with dispatcher rights. Every method that changes data loads its
 * entities through the shared database session, checks the acting user's role, changes the ticket,
 * and then publishes a TicketChange through the notification service so subscribers see each step.
 * All stage moves pass through MoveToStage, which asks GetAvailableActions whether the user may
 * make that transition and closes the ticket when the target is a closed stage. Role checks use
 * the clock's current time, while event times come from the callers' timestamp arguments. Removal
 * methods delete tickets before the types, sources and groups above them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using User = Lanlafen.Aldelin.Host.Security.User;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class TicketService : ITicketService
    {
        /// <summary>
        /// Stages that mark a ticket as needing attention. GetCurrentTicketsAsync returns only
        /// tickets whose actual stage record is one of these, so adding a stage here widens what
        /// that method reports.
        /// </summary>
        private static readonly TicketStageType[] importantStageTypes =
        {
            TicketStageType.New,
            TicketStageType.ExecutionImpossible,
            TicketStageType.ExecutionRefused,
            TicketStageType.CompletedByExecutor,
            TicketStageType.RefusedByAuthor
        };

        private const int FrequentTicketTypesTake = 5;
        private const int FrequentTicketTypesDays = 30;

        private readonly IDatabaseContext dbContext;
        private readonly IUserStore userStore;
        private readonly IAvailabilitySettingsService availabilitySettingsService;
        private readonly ICurrentUserProvider currentUserProvider;
        private readonly IWorkCenterStaffGuard workCenterStaffGuard;
        /// <summary>
        /// Supplies the moment at which staff roles are checked. The times stored on tickets and
        /// sent in events come from the timestamp arguments instead.
        /// </summary>
        private readonly IDateTimeOffsetProvider clock;
        private readonly TicketMapper ticketMapper;
        private readonly TicketMessageMapper ticketMessageMapper;
        private readonly TicketStageRecordMapper ticketStageRecordMapper;
        private readonly TicketAssignmentMapper ticketAssignmentMapper;
        private readonly IEquipmentStaffService equipmentStaffService;
        /// <summary>
        /// Single channel for all change events: Notify forwards to it and SubscribeToTicketChange
        /// registers listeners on it.
        /// </summary>
        private readonly TicketNotificationService ticketNotificationService;

        public TicketService(
            IDatabaseContext dbContext,
            IUserStore userStore,
            IAvailabilitySettingsService availabilitySettingsService,
            ICurrentUserProvider currentUserProvider,
            IWorkCenterStaffGuard workCenterStaffGuard,
            IDateTimeOffsetProvider clock,
            TicketMapper ticketMapper,
            TicketMessageMapper ticketMessageMapper,
            TicketStageRecordMapper ticketStageRecordMapper,
            TicketAssignmentMapper ticketAssignmentMapper,
            IEquipmentStaffService equipmentStaffService,
            TicketNotificationService ticketNotificationService)
        {
            this.dbContext = dbContext;
            this.userStore = userStore;
            this.availabilitySettingsService = availabilitySettingsService;
            this.currentUserProvider = currentUserProvider;
            this.workCenterStaffGuard = workCenterStaffGuard;
            this.clock = clock;
            this.ticketMapper = ticketMapper;
            this.ticketMessageMapper = ticketMessageMapper;
            this.ticketStageRecordMapper = ticketStageRecordMapper;
            this.ticketAssignmentMapper = ticketAssignmentMapper;
            this.equipmentStaffService = equipmentStaffService;
            this.ticketNotificationService = ticketNotificationService;
        }

        /// <summary>
        /// Loads a ticket by id and throws HasNoRightsForEquipment unless the ticket's equipment is
        /// available to the current user. Get uses this, but the workflow methods load tickets
        /// directly and rely on their own role checks.
        /// </summary>
        private Ticket InnerGet(long id)
        {
            var ticket = dbContext.Session.Query.SingleOrDefault<Ticket>(id);
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            if (!availabilitySettingsService.AvailableForUser(ticket.Equipment.Id, currentUserSid)) {
                throw new HasNoRightsForEquipment();
            }
            return ticket;
        }

        /// <summary>
        /// Throws unless the given user is the ticket's author. The author-only actions call it
        /// before MoveToStage adds its own transition check.
        /// </summary>
        private static void GuardIsAuthor(Ticket ticket, User user)
        {
            if (ticket.Author != user) {
                throw new InvalidOperationException(
                    $"User {user.DisplayName} is not author of ticket {ticket.Id}.");
            }
        }

        /// <summary>
        /// Throws unless the user is the executor of the current assignment. On a ticket with no
        /// assignment the left side is null, which never equals a user, so the guard always fails.
        /// </summary>
        private static void GuardIsExecutor(Ticket ticket, User user)
        {
            if (ticket.CurrentAssignment?.Executor != user) {
                throw new InvalidOperationException(
                    $"User {user.DisplayName} is not executor of ticket {ticket.Id}.");
            }
        }

        /// <summary>
        /// Dispatcher rights mean the Foreman role for the work center at the current time, or the
        /// executor rights of CanActAsExecutor. Callers pass the ticket's equipment id as the work
        /// center id.
        /// </summary>
        private bool CanAssignTicket(string userSid, long workCenterId)
        {
            return workCenterStaffGuard.GetAccessibleWorkCenterIds(userSid, EquipmentStaffRole.Foreman, clock.Now, true)
                       .Contains(workCenterId)
                   || CanActAsExecutor(userSid, workCenterId);
        }

        /// <summary>
        /// Executor rights mean the Mechanic role for the work center at the clock's current time.
        /// </summary>
        private bool CanActAsExecutor(string userSid, long workCenterId)
        {
            return workCenterStaffGuard.GetAccessibleWorkCenterIds(userSid, EquipmentStaffRole.Mechanic, clock.Now,
                       false)
                   .Contains(workCenterId);
        }

        /// <summary>
        /// The author may always cancel. Anyone who is foreman of at least one work center may also
        /// cancel, because this branch does not look at the ticket's own equipment.
        /// </summary>
        private bool CanCancelTicket(Ticket ticket, string userSid)
        {
            return equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Foreman, userSid).Length != 0 ||
                   ticket.Author.SID == userSid;
        }

        /// <summary>
        /// Appends the message to the ticket and announces it with the mapped message attached. The
        /// ticket's VersionId is read after AddMessage has run.
        /// </summary>
        private TicketMessage AddMessageInner(Ticket ticket, DorsanexUser user, string messageText, DateTimeOffset timestamp)
        {
            var ticketMessage = ticket.AddMessage(user, messageText, timestamp);
            Notify(
                new TicketAddMessageChange(ticket.Id, ticket.Equipment.Id, user.Id,
                    timestamp, ticket.VersionId) {
                    Message = ticketMessageMapper.Map(ticketMessage)
                });
            return ticketMessage;
        }

        /// <summary>
        /// Central transition step. It recomputes the user's allowed stages with
        /// GetAvailableActions, which reloads the ticket by id and uses the user's SID, and throws
        /// if the target is not among them. It then records the stage and publishes the new stage
        /// record. If the target is a closed stage, it also closes the ticket and publishes a close
        /// event with an empty comment. Callers send their own specific event afterwards, so one
        /// call yields two or three events.
        /// </summary>
        private void MoveToStage(Ticket ticket, TicketStageType nextStageType, DorsanexUser user, DateTimeOffset timestamp)
        {
            if (GetAvailableActions(ticket.Id, user.SID).All(x => x != nextStageType)) {
                throw new InvalidOperationException(
                    $"Can not move ticket {ticket.Id} from {ticket.CurrentStageRecord.StageType} to {nextStageType}.");
            }

            ticket.MoveToStage(nextStageType, timestamp, user);
            Notify(new TicketStageRecordAdded(
                ticket.Id,
                ticket.Equipment.Id,
                user.Id,
                timestamp, ticket.VersionId) {
                StageRecord = ticketStageRecordMapper.Map(ticket.CurrentStageRecord)
            });
            if (Ticket.TicketStageTransitions.ClosedStages.Contains(nextStageType)) {
                ticket.Close(timestamp);
                Notify(new TicketCloseChange(ticket.Id, ticket.Equipment.Id, string.Empty,
                    user.Id, timestamp, ticket.VersionId));
            }
        }

        /// <summary>
        /// The event objects are built and materialised with ToList before the delete, so ticket
        /// ids, equipment ids and versions are captured while the rows still exist. Notifications
        /// go out only after the removal. An empty query removes nothing and notifies nothing.
        /// </summary>
        private void RemoveTickets(IQueryable<Ticket> tickets, long userId, DateTimeOffset timestamp)
        {
            var changes = tickets.Select(x => new TicketRemoveChange(x.Id, x.Equipment.Id, userId, timestamp,
                x.VersionId)).ToList();
            dbContext.Session.Remove(tickets);
            changes.ForEach(Notify);
        }

        private void Notify(TicketChange ticketChange)
        {
            ticketNotificationService.Notify(ticketChange);
        }

        /// <summary>
        /// Counts the tickets in the query per ticket type and returns the top take types, most
        /// tickets first, with ties going to the lower type id. Example with take 2: type 3 with 7
        /// tickets, type 1 with 4 and type 2 with 4 give types 3 and 1. Name and color sit in the
        /// grouping key only so they can be projected, and the counts themselves are not returned.
        /// </summary>
        internal static FrequentTicketTypeDto[] GetFrequentTicketTypes(IQueryable<Ticket> query, int take)
        {
            return query
                .GroupBy(x => new {
                    TicketTypeId = x.TicketType.Id,
                    TicketTypeName = x.TicketType.Name,
                    x.TicketType.Color
                })
                .Select(x => new {
                    x.Key.TicketTypeId,
                    x.Key.TicketTypeName,
                    x.Key.Color,
                    Count = x.Count()
                })
                .OrderByDescending(x => x.Count)
                .ThenBy(x => x.TicketTypeId)
                .Take(take)
                .Select(x => new FrequentTicketTypeDto {
                    TicketTypeId = x.TicketTypeId,
                    TicketTypeName = x.TicketTypeName,
                    Color = x.Color
                })
                .ToArray();
        }

        #region Fetch data

        /// <summary>
        /// Subscribers receive, after filtering, the same events that the methods below publish
        /// through Notify.
        /// </summary>
        public IDisposable SubscribeToTicketChange(Func<TicketChange, bool> filter, Action<TicketChange> action) =>
            ticketNotificationService.Subscribe(filter, action);

        /// <summary>
        /// Unlike the workflow methods, this read applies the current user's equipment availability
        /// check through InnerGet.
        /// </summary>
        public TicketDto Get(long ticketId)
        {
            return ticketMapper.Map(InnerGet(ticketId));
        }

        /// <summary>
        /// Maps the query from the parameterless InnerGet overload into DTOs and materialises them.
        /// </summary>
        public TicketDto[] GetList()
        {
            return ticketMapper.MapQuery(InnerGet())
                .ToArray();
        }

        /// <summary>
        /// Builds the union of transitions the user may take from the current stage. Dispatcher
        /// transitions are added when CanAssignTicket holds, author transitions when the SID
        /// matches the author, and executor transitions when it matches the current executor.
        /// Cancelled is added when CanCancelTicket holds. A user with several roles gets all of
        /// their lists merged, and Distinct removes repeats; for example, an author who is also a
        /// foreman gets both lists and Cancelled.
        /// </summary>
        public TicketStageType[] GetAvailableActions(long ticketId, string userSid)
        {
            var ticket = dbContext.Session.Query.SingleOrDefault<Ticket>(ticketId);
            var currentStageType = ticket.CurrentStageRecord.StageType;
            var availableStages = new List<TicketStageType>();

            if (CanAssignTicket(userSid, ticket.Equipment.Id)) {
                availableStages.AddRange(Ticket.TicketStageTransitions.NextForDispatcher[currentStageType]);
            }

            if (userSid == ticket.Author.SID) {
                availableStages.AddRange(Ticket.TicketStageTransitions.NextForAuthor[currentStageType]);
            }

            // On an unassigned ticket the null-conditional yields null, so no executor transitions
            // are added for a non-null SID.
            if (userSid == ticket.CurrentAssignment?.Executor.SID) {
                availableStages.AddRange(Ticket.TicketStageTransitions.NextForExecutor[currentStageType]);
            }

            if (CanCancelTicket(ticket, userSid)) {
                availableStages.Add(TicketStageType.Cancelled);
            }

            return availableStages.Distinct().ToArray();
        }

        /// <summary>
        /// Rows come back in whatever order the query yields; GetTicketHistory does the sorting.
        /// </summary>
        public TicketStageRecordDto[] GetTicketStageRecords(long ticketId)
        {
            return ticketStageRecordMapper.MapQuery(
                    dbContext.Session.Query.All<TicketStageRecord>()
                        .Where(x => x.Ticket.Id == ticketId))
                .ToArray();
        }

        public TicketMessageDto[] GetTicketMessages(long ticketId)
        {
            return ticketMessageMapper.MapQuery(
                    dbContext.Session.Query.All<TicketMessage>()
                        .Where(x => x.Ticket.Id == ticketId))
                .ToArray();
        }

        public TicketAssignmentDto[] GetTicketAssignments(long ticketId)
        {
            return ticketAssignmentMapper.MapQuery(
                    dbContext.Session.Query.All<TicketAssignment>()
                        .Where(x => x.Ticket.Id == ticketId))
                .ToArray();
        }

        /// <summary>
        /// Merges assignments, messages and stage records into one timeline, each keyed by its own
        /// time field: assignment start, message timestamp or stage start. Entries are ordered by
        /// time and then by id, so entries that share a timestamp come out in a fixed order. A
        /// refusal comment and the stage it accompanies are such a pair. Each list is loaded by a
        /// separate query.
        /// </summary>
        public TicketHistoryItemDto[] GetTicketHistory(long ticketId)
        {
            IEnumerable<TicketHistoryItemDto> assignments = GetTicketAssignments(ticketId)
                .Select(x => new TicketHistoryItemDto {
                    Id = x.Id,
                    ItemType = TicketHistoryItemType.Assignment,
                    Timestamp = x.Start,
                    Assignment = x
                })
                .AsEnumerable();
            IEnumerable<TicketHistoryItemDto> messages = GetTicketMessages(ticketId)
                .Select(x => new TicketHistoryItemDto {
                    Id = x.Id,
                    ItemType = TicketHistoryItemType.Message,
                    Timestamp = x.Timestamp,
                    Message = x
                })
                .AsEnumerable();
            IEnumerable<TicketHistoryItemDto> stageRecords = GetTicketStageRecords(ticketId)
                .Select(x => new TicketHistoryItemDto {
                    Id = x.Id,
                    ItemType = TicketHistoryItemType.Stage,
                    Timestamp = x.StartDate,
                    StageRecord = x
                })
                .AsEnumerable();
            return assignments
                .Concat(messages)
                .Concat(stageRecords)
                .OrderBy(x => x.Timestamp)
                .ThenBy(x => x.Id)
                .ToArray();
        }

        /// <summary>
        /// Returns, per work center, the type names of tickets whose actual stage record is in
        /// importantStageTypes, oldest ticket first. The filter compares the requested ids with the
        /// equipment id and groups by it, so the equipment id serves as the work center id. Work
        /// centers without such tickets are left out, and an empty id array gives an empty result.
        /// </summary>
        public async Task<CurrentWorkCenterTicketsDto[]> GetCurrentTicketsAsync(long[] workCenterIds,
            CancellationToken cancellationToken)
        {
            var tickets = await dbContext.Session.Query.All<Ticket>()
                .Where(x => workCenterIds.Select(wc => (long?)wc).Contains(x.Equipment.Id) &&
                            x.StageRecords.Any(y => y.IsActual && importantStageTypes.Contains(y.StageType)))
                .ToArrayAsync(cancellationToken);
            return tickets.GroupBy(ticket => ticket.Equipment.Id)
                .Select(ticket => new CurrentWorkCenterTicketsDto {
                    WorkCenterId = ticket.Key,
                    TicketTypeNames = ticket
                        .OrderBy(a => a.StartDate)
                        .Select(b => b.TicketType.Name)
                        .ToArray()
                })
                .ToArray();
        }

        #endregion

        #region Manipulate tickets

        /// <summary>
        /// Creates the ticket and publishes its creation event, then adds the comment as the
        /// author's first message and assigns an executor when either is given. The comment is sent
        /// in the creation event as given, but becomes a message only if it has non-whitespace
        /// text. When an executor is given, the author acts as the assigning manager, so Assign's
        /// dispatcher check applies to the author and runs after the ticket already exists.
        /// </summary>
        public long CreateTicket(
            long equipmentId,
            long ticketTypeId,
            long authorUserId,
            string comment,
            DateTimeOffset timestamp,
            DateTimeOffset? dueDate,
            bool productionHalt,
            long? executorId)
        {
            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);
            var ticketType = dbContext.Session.Query.Single<TicketType>(ticketTypeId);
            DorsanexUser author = userStore.GetUser<DorsanexUser>(authorUserId, false);
            var ticket = Ticket.Create(equipment, timestamp, dueDate, productionHalt, ticketType, author);
            Notify(
                new TicketCreatedChange(ticket.Id, equipmentId, ticketTypeId, comment, authorUserId, timestamp,
                    ticket.VersionId));
            if (!string.IsNullOrWhiteSpace(comment)) {
                AddMessageInner(ticket, author, comment, timestamp);
            }

            if (executorId.HasValue) {
                Assign(ticket.Id, executorId.Value, authorUserId, timestamp);
            }

            return ticket.Id;
        }

        /// <summary>
        /// Loads the ticket and the user and hands over to AddMessageInner, which also publishes
        /// the event.
        /// </summary>
        public void AddMessage(long ticketId, long userId, string messageText, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser user = userStore.GetUser<DorsanexUser>(userId, false);
            AddMessageInner(ticket, user, messageText, timestamp);
        }

        /// <summary>
        /// Has two paths. If the ticket already has an executor, it swaps in a different one,
        /// rejects the same executor, and leaves the stage unchanged. Otherwise the move to
        /// AssignedToExecutor is validated against the manager and recorded first. Only then is the
        /// executor set, so the published assignment is the new one.
        /// </summary>
        public void Assign(long ticketId, long userIdAssignTo, long userIdAssignBy, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser executor = userStore.GetUser<DorsanexUser>(userIdAssignTo, false);
            DorsanexUser manager = userStore.GetUser<DorsanexUser>(userIdAssignBy, false);
            if (!CanAssignTicket(manager.SID, ticket.Equipment.Id)) {
                throw new InsufficientRightsException("Assign ticket");
            }

            if (ticket.CurrentAssignment != null) {
                if (executor.Id == ticket.CurrentAssignment.Executor.Id) {
                    throw new InvalidOperationException("Cannot assign ticket to the same executor");
                }

                if (!CanAssignTicket(manager.SID, ticket.Equipment.Id)) {
                    throw new InsufficientRightsException("Change mechanic");
                }

                ticket.ChangeExecutor(executor, manager, timestamp);
                Notify(new TicketAssignChange(ticketId, ticket.Equipment.Id,
                    userIdAssignBy, timestamp, ticket.VersionId) {
                    Assignment = ticketAssignmentMapper.Map(ticket.CurrentAssignment)
                });
                return;
            }

            MoveToStage(ticket, TicketStageType.AssignedToExecutor, manager, timestamp);
            ticket.SetExecutor(executor, manager, timestamp);
            Notify(new TicketAssignChange(ticketId, ticket.Equipment.Id, userIdAssignBy, timestamp, ticket.VersionId) {
                Assignment = ticketAssignmentMapper.Map(ticket.CurrentAssignment)
            });

            // When the manager assigns the ticket to themself, the ticket is accepted at once.
            // MoveToStage now sees the executor as the current assignee, so the executor's
            // transitions from AssignedToExecutor apply to this second move.
            if (manager == executor) {
                MoveToStage(ticket, TicketStageType.AcceptedByExecutor, executor, timestamp);
                Notify(new TicketAssignAcceptChange(ticketId, ticket.Equipment.Id,
                    userIdAssignBy, timestamp,
                    ticket.VersionId));
            }
        }

        /// <summary>
        /// Acceptance requires the Mechanic role for the ticket's work center instead of
        /// GuardIsExecutor. MoveToStage still requires AcceptedByExecutor to be among the user's
        /// allowed transitions.
        /// </summary>
        public void AcceptByExecutor(long ticketId, long executorUserId, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser executor =
                userStore.GetUser<DorsanexUser>(executorUserId, false);

            if (!CanActAsExecutor(executor.SID, ticket.Equipment.Id)) {
                throw new InvalidOperationException("User " + executor.DisplayName + " can not act as mechanic.");
            }

            MoveToStage(ticket, TicketStageType.AcceptedByExecutor, executor, timestamp);
            Notify(new TicketAssignAcceptChange(ticketId, ticket.Equipment.Id,
                executorUserId, timestamp, ticket.VersionId));
        }

        /// <summary>
        /// The refusal comment is recorded and announced before the stage move, with the same
        /// timestamp as the new stage record.
        /// </summary>
        public void RefuseByExecutor(long ticketId, long executorUserId, string comment, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser executor = userStore.GetUser<DorsanexUser>(executorUserId, false);
            GuardIsExecutor(ticket, executor);

            AddMessageInner(ticket, executor, comment, timestamp);
            MoveToStage(ticket, TicketStageType.ExecutionRefused, executor, timestamp);
            Notify(new TicketAssignRefuseChange(ticketId, ticket.Equipment.Id, string.Empty,
                executorUserId, timestamp, ticket.VersionId));
        }

        /// <summary>
        /// Works like RefuseByExecutor but ends in ExecutionImpossible. The close event sent here
        /// carries the executor's comment, while any close event from MoveToStage carries an empty
        /// one.
        /// </summary>
        public void CloseBecauseImpossible(long ticketId, long executorUserId, string comment, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser executor =
                userStore.GetUser<DorsanexUser>(executorUserId, false);
            GuardIsExecutor(ticket, executor);

            AddMessageInner(ticket, executor, comment, timestamp);
            MoveToStage(ticket, TicketStageType.ExecutionImpossible, executor, timestamp);
            Notify(new TicketCloseChange(ticketId, ticket.Equipment.Id, comment,
                executorUserId, timestamp, ticket.VersionId));
        }

        /// <summary>
        /// Only the executor may call this. The stages it can start from are set by the executor
        /// transition table that MoveToStage checks.
        /// </summary>
        public void StartExecution(long ticketId, long executorUserId, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser executor =
                userStore.GetUser<DorsanexUser>(executorUserId, false);
            GuardIsExecutor(ticket, executor);

            MoveToStage(ticket, TicketStageType.Executing, executor, timestamp);
            Notify(new TicketStartChange(ticketId, ticket.Equipment.Id, executorUserId, timestamp,
                ticket.VersionId));
        }

        /// <summary>
        /// Only the executor may call this. Reaching CompletedByExecutor puts the ticket back among
        /// the stages that importantStageTypes reports.
        /// </summary>
        public void CompleteExecution(long ticketId, long executorUserId, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser executor =
                userStore.GetUser<DorsanexUser>(executorUserId, false);
            GuardIsExecutor(ticket, executor);

            MoveToStage(ticket, TicketStageType.CompletedByExecutor, executor, timestamp);
            Notify(new TicketCompleteChange(ticketId, ticket.Equipment.Id, executorUserId,
                timestamp, ticket.VersionId));
        }

        /// <summary>
        /// The author approves the completed work, and the ticket moves to AcceptedByAuthor.
        /// </summary>
        public void AcceptExecution(long ticketId, long authorUserId, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser author =
                userStore.GetUser<DorsanexUser>(authorUserId, false);
            GuardIsAuthor(ticket, author);

            MoveToStage(ticket, TicketStageType.AcceptedByAuthor, author, timestamp);
            Notify(new TicketCompleteAcceptChange(ticketId, ticket.Equipment.Id, string.Empty,
                authorUserId, timestamp, ticket.VersionId));
        }

        /// <summary>
        /// The author rejects the work. The comment is stored as a message first, then the ticket
        /// moves to RefusedByAuthor, which importantStageTypes counts as needing attention.
        /// </summary>
        public void RefuseExecutionAcceptance(long ticketId, long authorUserId, string comment, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            DorsanexUser author =
                userStore.GetUser<DorsanexUser>(authorUserId, false);
            GuardIsAuthor(ticket, author);

            AddMessageInner(ticket, author, comment, timestamp);
            MoveToStage(ticket, TicketStageType.RefusedByAuthor, author, timestamp);
            Notify(new TicketCompleteRefuseChange(ticketId, ticket.Equipment.Id, string.Empty,
                authorUserId, timestamp, ticket.VersionId));
        }

        /// <summary>
        /// Identifies the user by SID rather than id. The explicit CanCancelTicket check yields a
        /// specific message, and MoveToStage then applies the same condition again through
        /// GetAvailableActions, which adds Cancelled on that condition.
        /// </summary>
        public void Cancel(long ticketId, string userSid, DateTimeOffset timestamp)
        {
            var ticket = dbContext.Session.Query.Single<Ticket>(ticketId);
            var user = userStore.GetUserBySid<DorsanexUser>(userSid, false);
            if (!CanCancelTicket(ticket, userSid)) {
                throw new InvalidOperationException(
                    $"User {user.DisplayName} is not author of the ticket {ticket.Id} and has no foreman role for any work center.");
            }

            MoveToStage(ticket, TicketStageType.Cancelled, user, timestamp);
            Notify(new TicketCancelChange(ticketId, ticket.Equipment.Id, string.Empty,
                user.Id, timestamp, ticket.VersionId));
        }

        /// <summary>
        /// Deletes everything under a ticket group, children before parents: tickets, then ticket
        /// types, then sources, then the group itself. Only the ticket removals are announced, one
        /// event per ticket.
        /// </summary>
        public void RemoveTicketGroup(long ticketGroupId, long userId, DateTimeOffset timestamp)
        {
            var tickets = dbContext.Session.Query.All<Ticket>().Where(x => x.TicketType.TicketSource.TicketGroup.Id == ticketGroupId);
            RemoveTickets(tickets, userId, timestamp);
            dbContext.Session.Remove(
                dbContext.Session.Query
                    .All<TicketType>()
                    .Where(x => x.TicketSource.TicketGroup.Id == ticketGroupId));
            dbContext.Session.Remove(
                dbContext.Session.Query
                    .All<TicketSource>()
                    .Where(x => x.TicketGroup.Id == ticketGroupId));
            dbContext.Session.Query.Single<TicketGroup>(ticketGroupId).Remove();
        }

        /// <summary>
        /// Same cascade, limited to one source: its tickets with their events, then its types, then
        /// the source.
        /// </summary>
        public void RemoveTicketSource(long ticketSourceId, long userId, DateTimeOffset timestamp)
        {
            var tickets = dbContext.Session.Query.All<Ticket>().Where(x => x.TicketType.TicketSource.Id == ticketSourceId);
            RemoveTickets(tickets, userId, timestamp);
            dbContext.Session.Remove(
                dbContext.Session.Query
                    .All<TicketType>()
                    .Where(x => x.TicketSource.Id == ticketSourceId));
            dbContext.Session.Query.Single<TicketSource>(ticketSourceId).Remove();
        }

        /// <summary>
        /// Removes the tickets of one type, announcing each one, and then the type itself.
        /// </summary>
        public void RemoveTicketType(long ticketTypeId, long userId, DateTimeOffset timestamp)
        {
            var tickets = dbContext.Session.Query.All<Ticket>().Where(x => x.TicketType.Id == ticketTypeId);
            RemoveTickets(tickets, userId, timestamp);
            dbContext.Session.Query.Single<TicketType>(ticketTypeId).Remove();
        }

        #endregion
    }
}
