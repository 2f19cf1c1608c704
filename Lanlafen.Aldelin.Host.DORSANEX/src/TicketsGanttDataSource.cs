/*
 * Builds ticket segments for one piece of equipment's Gantt view. An availability check comes
 * first. Then a single query fetches the tickets of that equipment passed through
 * WhichIntersectPeriod, with the group, source, type, current stage, author and executor names.
 * After that, each ticket gets its timeline filled by two further queries: one for its stage
 * records and one for its assignments. Both are projected into the same stage-segment shape and
 * joined onto the ticket. A localized placeholder stands in for the executor when a ticket has no
 * current assignment.
 */
using DORSANEX.Core;
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Authorization;
using Lanlafen.DORSANEX.Host.Localization;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Orm;
using Microsoft.AspNetCore.Http;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TicketsGanttDataSource
    {
        private readonly IDatabaseContext dbContext;
        private readonly IEquipmentDataService equipmentDataService;
        private readonly ILocalizationService localizer;

        public async Task<TicketGanttSegment[]> GetTicketsAsync(
            long equipmentId,
            DateTimeOffset start,
            DateTimeOffset end,
            CancellationToken cancellationToken)
        {
            // This default is returned when the equipment is unavailable, and then no query of any
            // kind runs.
            var result = Array.Empty<TicketGanttSegment>();
            if (equipmentDataService.IsAvailableEquipment(equipmentId)) {
                // Kept as an unexecuted query; it is materialized below together with the
                // projection.
                var tickets = dbContext.Session.Query.All<Ticket>()
                    .Where(x => x.Equipment.Id == equipmentId)
                    .WhichIntersectPeriod(start, end);
                // Translated once before the query so the same string is reused for every
                // unassigned ticket instead of being looked up per row.
                var executorNotAssignedMessage = localizer.Translate("executorIsNotAssigned");

                // Tickets without a CurrentAssignment get the placeholder text as Executor; the
                // others get the executor's display name.
                result = await tickets
                    .Select(x => new TicketGanttSegment {
                        Id = x.Id,
                        Start = x.StartDate,
                        End = x.EndDate,
                        Group = x.TicketType.TicketSource.TicketGroup.Name,
                        Source = x.TicketType.TicketSource.Name,
                        Type = x.TicketType.Name,
                        CurrentStageType = x.CurrentStageRecord.StageType,
                        Author = x.Author.DisplayName,
                        Executor = x.CurrentAssignment != null ? x.CurrentAssignment.Executor.DisplayName : executorNotAssignedMessage
                    })
                    .ToArrayAsync(cancellationToken);

                // Each ticket costs two more queries, so N tickets mean 1 + 2N round trips.
                // Elements of the array are updated in place, so the returned array carries the
                // stages.
                foreach (var t in result) {
                    // Checked at the top of each pass so a cancelled request stops between
                    // tickets, not only inside a query.
                    cancellationToken.ThrowIfCancellationRequested();
                    var stages = await dbContext.Session.Query.All<TicketStageRecord>()
                        .Where(x => x.Ticket.Id == t.Id)
                        .Select(r =>
                            new TicketStageSegment {
                                Id = r.Id,
                                Start = r.StartDate,
                                End = r.EndDate,
                                StageType = r.StageType,
                                UserName = r.Creator.DisplayName
                            })
                        .ToArrayAsync(cancellationToken);

                    // Assignments have no stage type of their own, so each is tagged
                    // AssignedToExecutor. The assigner goes in UserName and the executor in
                    // ExecutorName.
                    var assignments = await dbContext.Session.Query.All<TicketAssignment>()
                        .Where(x => x.Ticket.Id == t.Id)
                        .Select(r =>
                            new TicketStageSegment {
                                Id = r.Id,
                                Start = r.Start,
                                End = r.End,
                                StageType = TicketStageType.AssignedToExecutor,
                                UserName = r.AssignedBy.DisplayName,
                                ExecutorName = r.Executor.DisplayName
                            })
                        .ToArrayAsync(cancellationToken);

                    // Concat is deferred and keeps the order stages-then-assignments. For example,
                    // 3 stage records and 2 assignments enumerate as 5 segments, with the stage
                    // records first. Both sides are already materialized arrays, so no further
                    // query runs when Stages is read.
                    t.Stages = stages.Concat(assignments);
                }
            }
            return result;
        }

        public TicketsGanttDataSource(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService, ILocalizationService localizer)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
            this.localizer = localizer;
        }
    }
}
