using System;
using System.Linq;
using DORSANEX.Core.Grid;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The ticket lists and counts of the service: every query keeps to the work centers the
    /// current user may see.
    /// </summary>
    public partial class TicketService
    {
        private IQueryable<Ticket> InnerGet()
        {
            var availableWorkCenterIds = availabilitySettingsService.GetAvailableWorkCenterIds(currentUserProvider.GetCurrentUserSid());
            return dbContext.Session.Query.All<Ticket>()
                .Where(x => availableWorkCenterIds.Contains(x.Equipment.Id));
        }

        /// <summary>
        /// The given work centers, or, when none are given, those where the current user has the role.
        /// </summary>
        private long[] GetWorkCenterIds(EquipmentStaffRole role, long[] workCenterIds)
        {
            return workCenterIds is { Length: > 0 }
                ? workCenterIds
                : equipmentStaffService.GetWorkCenterIds(role, currentUserProvider.GetCurrentUserSid());
        }

        public GridRequestResult<TicketGridDto> GetGrid(TicketsFilterDto filter)
        {
            var workCenterIds = GetWorkCenterIds(filter.Role, filter.WorkCenterIds);
            var query = InnerGet().Where(x => workCenterIds.Contains(x.Equipment.Id));

            if (filter.Stages is { Length: > 0 }) {
                query = query.Where(x => filter.Stages.Contains(x.CurrentStageRecord.StageType));
            }
            if (filter.ProductionHalt.HasValue) {
                query = query.Where(x => x.ProductionHalt == filter.ProductionHalt.Value);
            }
            if (filter.AuthorIds is { Length: > 0 }) {
                query = query.Where(x => filter.AuthorIds.Contains(x.Author.Id));
            }
            if (filter.ExecutorIds is { Length: > 0 }) {
                query = query.Where(x => x.CurrentAssignment != null && filter.ExecutorIds.Contains(x.CurrentAssignment.Executor.Id));
            }
            if (filter.TicketGroupIds is { Length: > 0 }) {
                query = query.Where(x => filter.TicketGroupIds.Contains(x.TicketType.TicketSource.TicketGroup.Id));
            }
            if (filter.TicketSourceIds is { Length: > 0 }) {
                query = query.Where(x => filter.TicketSourceIds.Contains(x.TicketType.TicketSource.Id));
            }
            if (filter.TicketTypeIds is { Length: > 0 }) {
                query = query.Where(x => filter.TicketTypeIds.Contains(x.TicketType.Id));
            }
            if (filter.ShowOpenOnly) {
                query = query.Where(Ticket.Specification.Opened);
            }
            if (filter.StartDate.HasValue) {
                query = query.Where(x => x.StartDate >= filter.StartDate.Value);
            }
            if (filter.DueDate.HasValue) {
                query = query.Where(x => x.DueDate != null && x.DueDate <= filter.DueDate.Value);
            }
            if (filter.EndDate.HasValue) {
                query = query.Where(x => x.EndDate != null && x.EndDate <= filter.EndDate.Value);
            }

            return query
                .Select(x => new TicketGridDto {
                    Id = x.Id,
                    VersionId = x.VersionId,
                    TicketTypeId = x.TicketType.Id,
                    WorkCenterName = x.Equipment.Name,
                    CurrentStageType = x.CurrentStageRecord.StageType,
                    AuthorName = x.Author.DisplayName,
                    ExecutorName = x.CurrentAssignment != null ? x.CurrentAssignment.Executor.DisplayName : null,
                    TicketTypeName = x.TicketType.Name,
                    TicketGroupName = x.TicketType.TicketSource.TicketGroup.Name,
                    TicketSourceName = x.TicketType.TicketSource.Name,
                    StartDate = x.StartDate,
                    EndDate = x.EndDate,
                    DueDate = x.DueDate,
                    ProductionHalt = x.ProductionHalt
                })
                .ToGridRequestResult(filter);
        }

        /// <summary>
        /// Open tickets of the work centers, and how many of them stand at an important stage.
        /// </summary>
        public ForemanTicketCountDto GetTicketCount(TicketCountFilterDto filter)
        {
            var workCenterIds = GetWorkCenterIds(filter.Role, filter.WorkCenterIds);
            var openTickets = InnerGet()
                .Where(x => workCenterIds.Contains(x.Equipment.Id))
                .Where(Ticket.Specification.Opened);

            return new ForemanTicketCountDto {
                TicketsCount = openTickets.Count(),
                ImportantTicketsCount = openTickets
                    .Count(x => x.StageRecords.Any(y => y.IsActual && importantStageTypes.Contains(y.StageType)))
            };
        }

        /// <summary>
        /// The ticket types used most in the last days, on one work center or on all the user may see.
        /// </summary>
        public FrequentTicketTypeDto[] GetFrequentTicketTypes(long? workCenterId)
        {
            var since = clock.Now.AddDays(-FrequentTicketTypesDays);
            var query = InnerGet().Where(x => x.StartDate >= since);
            if (workCenterId.HasValue) {
                query = query.Where(x => x.Equipment.Id == workCenterId.Value);
            }

            return GetFrequentTicketTypes(query, FrequentTicketTypesTake);
        }
    }
}
