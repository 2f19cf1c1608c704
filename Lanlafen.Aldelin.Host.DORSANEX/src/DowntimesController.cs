/*
 * Serves downtime data. The statistics endpoint narrows the requested work centers to those the
 * current user may access, resolves a date range from the period type and then delegates the query
 * to the statistics service. The operator count endpoint counts active downtimes for one piece of
 * equipment over the last hour and today, filtered by that equipment's autoclassification
 * settings. A third endpoint passes bulk reason changes, tagged with the current user's id, to the
 * update service.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Контроллер простоев.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class DowntimesController : Controller
    {
        /// <summary>
        /// Used only to expand selected work center groups into equipment ids.
        /// </summary>
        private readonly IDatabaseContext dbContext;

        public DowntimesController(IDatabaseContext dbContext)
        {
            this.dbContext = dbContext;
        }

        /// <summary>
        /// Получить список простоев со статистикой.
        /// </summary>
        /// <param name="request">Запрос списка простоев со статистикой.</param>
        /// <param name="downtimesStatisticsService">Сервис простоев со статистикой.</param>
        /// <param name="cancellationToken">Токен отмены запроса.</param>
        [HttpPost("downtimesWithStatistics")]
        public Task<DowntimesDataWithStatistics> GetDowntimesWithStatistics(
            [FromBody] DowntimesWithStatisticsRequest request,
            [FromServices] FilterPeriodResolver filterPeriodResolver,
            [FromServices] DowntimesStatisticsService downtimesStatisticsService,
            [FromServices] IWorkCenterStaffGuard workCenterStaffGuard,
            [FromServices] ICurrentUserProvider currentUserProvider,
            [FromServices] IDateTimeOffsetProvider timeProvider,
            CancellationToken cancellationToken)
        {
            // A missing body fails with a plain Exception before any access check.
            if (request == null)
            {
                throw new Exception("Request is required.");
            }

            // One timestamp is taken and used both for the access check and for the service call,
            // so both see the same moment.
            var now = timeProvider.Now;
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // Work centers the current user can access in the requested staff role at that moment;
            // this list is the upper bound for everything queried below.
            var accessibleWorkCenterIds = workCenterStaffGuard.GetAccessibleWorkCenterIds(
                currentUserSid,
                request.EquipmentStaffRole,
                now,
                false);
            // Missing id lists are treated as empty, which later means "no explicit selection".
            var selectedWorkCenterIds = request.WorkCenterIds ?? Array.Empty<long>();
            var selectedGroupIds = request.WorkCenterGroupIds ?? Array.Empty<long>();

            // The database is queried only when groups were selected; it returns every equipment
            // id belonging to at least one selected group.
            var groupWorkCenterIds = selectedGroupIds.Length == 0
                ? Array.Empty<long>()
                : dbContext.Session.Query.All<Equipment>()
                    .Where(x => x.EquipmentGroups.Any(g => selectedGroupIds.Contains(g.Id)))
                    .Select(x => x.Id)
                    .ToArray();

            // Explicit ids and group members are merged without duplicates; for example [1, 2]
            // plus group members [2, 3] gives [1, 2, 3].
            var requestedWorkCenterIds = selectedWorkCenterIds
                .Concat(groupWorkCenterIds)
                .Distinct()
                .ToArray();

            // With no selection all accessible centers are used; otherwise only the overlap
            // counts. For example requested [1, 2, 3] and accessible [2, 3, 4] give [2, 3], and a
            // selection with no accessible member gives an empty list, not all centers.
            var allowedWorkCenterIds = requestedWorkCenterIds.Length == 0
                ? accessibleWorkCenterIds
                : requestedWorkCenterIds.Intersect(accessibleWorkCenterIds).ToArray();

            // With nothing allowed, an all-zero result is returned at once without resolving the
            // period or calling the service.
            if (allowedWorkCenterIds.Length == 0)
            {
                return Task.FromResult(new DowntimesDataWithStatistics
                {
                    Downtimes = new DowntimesDataWithTotalCount
                    {
                        Data = Array.Empty<DowntimeReasonSegmentDto>(),
                        TotalCount = 0
                    },
                    Statistics = new DowntimesStatistics
                    {
                        StatisticsData = Array.Empty<DowntimeReasonStatisticDto>(),
                        UnclassifiedDowntimesCount = 0,
                        UnclassifiedDowntimesDuration = 0,
                        TotalDowntimesCount = 0,
                        TotalDowntimesDuration = 0
                    }
                });
            }

            // These six period types need explicit DateFrom and DateUntil values; all other types
            // are computed by the resolver from the period type and number alone.
            var isCustomPeriod = request.PeriodType == FilterPeriodType.Day ||
                                 request.PeriodType == FilterPeriodType.WorkWeek ||
                                 request.PeriodType == FilterPeriodType.Week ||
                                 request.PeriodType == FilterPeriodType.Month ||
                                 request.PeriodType == FilterPeriodType.CustomPeriod ||
                                 request.PeriodType == FilterPeriodType.MinusNDaysWithTime;
            // Both dates must be present; each is converted to the host's local time before being
            // handed to the resolver.
            var hasCustomDates = request.DateFrom != null && request.DateUntil != null;
            var customDateFrom = request.DateFrom?.ToLocalTime();
            var customDateUntil = request.DateUntil?.ToLocalTime();
            DateTimeOffset dateFrom;
            DateTimeOffset dateUntil;
            string errorMessage;
            // A single work center uses the resolver overloads that take its id.
            if (allowedWorkCenterIds.Length == 1)
            {
                if (isCustomPeriod)
                {
                    if (!hasCustomDates)
                    {
                        throw new Exception(@"DateFrom and DateUntil are required for the selected period.");
                    }

                    if (!filterPeriodResolver.GetFilterDates(allowedWorkCenterIds[0], request.PeriodType, request.PeriodNumber,
                        customDateFrom!.Value, customDateUntil!.Value, out dateFrom, out dateUntil,
                        out errorMessage))
                    {
                        throw new Exception(errorMessage);
                    }
                }
                else
                {
                    if (!filterPeriodResolver.GetFilterDates(allowedWorkCenterIds[0], request.PeriodType, request.PeriodNumber,
                        out dateFrom, out dateUntil,
                        out errorMessage))
                    {
                        throw new Exception(errorMessage);
                    }
                }
            }
            else
            {
                // Shift-based periods are rejected for several centers because a shift belongs to
                // one center.
                if (request.PeriodType == FilterPeriodType.CurrentShift ||
                    request.PeriodType == FilterPeriodType.PreviousShift)
                {
                    throw new Exception(@"Multiple work centers are not supported for shift-based periods.");
                }

                if (isCustomPeriod)
                {
                    if (!hasCustomDates)
                    {
                        throw new Exception(@"DateFrom and DateUntil are required for the selected period.");
                    }

                    // With several centers, explicit dates are still resolved against the first
                    // allowed id, which follows the order of the selection, or of the access list
                    // when nothing was selected.
                    if (!filterPeriodResolver.GetFilterDates(allowedWorkCenterIds[0], request.PeriodType, request.PeriodNumber,
                            customDateFrom!.Value, customDateUntil!.Value, out dateFrom, out dateUntil,
                            out errorMessage))
                    {
                        throw new Exception(errorMessage);
                    }
                }
                else
                {
                    // Without explicit dates and with several centers, the overload with no work
                    // center id is used.
                    if (!filterPeriodResolver.GetFilterDates(request.PeriodType, request.PeriodNumber,
                        out dateFrom, out dateUntil,
                        out errorMessage))
                    {
                        throw new Exception(errorMessage);
                    }
                }
            }

            // Missing paging values become 0. The service task is returned directly instead of
            // being awaited here.
            return downtimesStatisticsService.GetDataWithStatisticsAsync(
                allowedWorkCenterIds,
                dateFrom,
                dateUntil,
                request.ShowUnclassifiedOnly,
                request.DowntimeReasonIds,
                request.Skip ?? 0,
                request.Take ?? 0,
                now,
                cancellationToken);
        }

        /// <summary>
        /// Получить количество простоев.
        /// </summary>
        /// <param name="equipmentId">Id оборудования.</param>
        /// <param name="autoclassificationDowntimeSettingsService">Настройки автоклассификации простоев.</param>
        /// <param name="filterPeriodResolver">Рассчет периодов фильтра.</param>
        /// <param name="downtimeCacheService">Кэш простоев.</param>
        /// <param name="dorsanexSettings">Настройки приложения.</param>
        /// <param name="timeProvider">Провайдер настоящего времени.</param>
        [HttpGet("getOperatorDowntimesCount/{equipmentId}")]
        public OperatorDowntimesCountDto GetOperatorDowntimesCount(long equipmentId,
            [FromServices] IDowntimeAutoclassificationSettingsService autoclassificationDowntimeSettingsService,
            [FromServices] FilterPeriodResolver filterPeriodResolver,
            [FromServices] OperatorDowntimeCacheService downtimeCacheService,
            [FromServices] DorsanexSettings dorsanexSettings,
            [FromServices] IDateTimeOffsetProvider timeProvider)
        {
            // When the bottom panel count is switched off, zeros are returned without touching the
            // resolver or the cache.
            if (!dorsanexSettings.ShowOperatorDowntimesCountInBottomPanel!.Value) return new OperatorDowntimesCountDto { LastHour = 0, Today = 0 };
            // The last hour is resolved as LastNHours with N = 1, and today as Today with 1, both
            // for this equipment.
            if (!filterPeriodResolver.GetFilterDates(equipmentId, FilterPeriodType.LastNHours, 1,
                out var lastHourDateFrom, out var lastHourDateUntil, out var errorMessage))
            {
                throw new InvalidOperationException(errorMessage);
            }

            if (!filterPeriodResolver.GetFilterDates(equipmentId, FilterPeriodType.Today, 1,
                out var todayDateFrom, out var todayDateUntil, out errorMessage))
            {
                throw new InvalidOperationException(errorMessage);
            }

            // Only active downtimes are counted; these queries are lazy, so every filter added
            // below applies before counting.
            var lastHourData = downtimeCacheService.GetData(equipmentId, lastHourDateFrom, lastHourDateUntil)
                .Where(x => x.Status == DowntimeStatus.Active);
            var todayData = downtimeCacheService.GetData(equipmentId, todayDateFrom, todayDateUntil)
                .Where(x => x.Status == DowntimeStatus.Active);
            // Each classification flag that is off removes its record type from both counts.
            var settings = autoclassificationDowntimeSettingsService.Get(equipmentId);
            
            if (!settings.UseDowntimeClassificationForAdjustment)
            {
                lastHourData = lastHourData.Where(x => x.RecordType != MachineStateType.Adjustment);
                todayData = todayData.Where(x => x.RecordType != MachineStateType.Adjustment);
            }

            if (!settings.UseDowntimeClassificationForEmergencyStop)
            {
                lastHourData = lastHourData.Where(x => x.RecordType != MachineStateType.EmergencyStop);
                todayData = todayData.Where(x => x.RecordType != MachineStateType.EmergencyStop);
            }

            if (!settings.UseDowntimeClassificationForUndefined)
            {
                lastHourData = lastHourData.Where(x => x.RecordType != MachineStateType.Undefined);
                todayData = todayData.Where(x => x.RecordType != MachineStateType.Undefined);
            }

            // Open downtimes are measured up to the current time, and only those longer than the
            // threshold remain. For example, one open since 10:00 at 10:03 lasts 3 minutes and is
            // dropped under a 5 minute threshold.
            if (settings.IgnoreShortDowntimesInOperator)
            {
                var now = timeProvider.Now;
                lastHourData = lastHourData.Where(x => x.EndDate.GetValueOrDefault(now) - x.StartDate > settings.ShortDowntimeDurationInOperator);
                todayData = todayData.Where(x => x.EndDate.GetValueOrDefault(now) - x.StartDate > settings.ShortDowntimeDurationInOperator);
            }

            // Each filtered sequence is enumerated once, here, to produce the two counts.
            return new OperatorDowntimesCountDto { LastHour = lastHourData.Count(), Today = todayData.Count() };
        }

        [HttpPost("setMultipleDowntimeReason")]
        public Task SetMultipleDowntimeReason(
            [FromBody] MultipleDowntimeReasonSetterDto[] models,
            [FromServices] IDowntimeReasonUpdateService downtimeReasonUpdateService,
            [FromServices] ICurrentUserProvider userProvider,
            CancellationToken cancellationToken)
        {
            // All changes are forwarded in one call together with the current user's id.
            return downtimeReasonUpdateService.MultipleUpdateAsync(models, userProvider.GetCurrentUserSid(), cancellationToken);
        }
    }
}
