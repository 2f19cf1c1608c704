/*
 * Reads schedule data for analytics: it finds which schedule a structural unit or work center
 * uses, asks for segment lists keyed by schedule id, looks up shifts and breaks around a given
 * moment, and builds ScheduleFilter values. Work-center lookups go through the cache, and
 * structural-unit lookups go through the schedule service. Shift and break rows come from the
 * static Query.All source. The only state is the injected services, so the methods can be called
 * in any order.
 */
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using DORSANEX.Core.DO;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.RealtimeContext;
using Enterprise = Lanlafen.Aldelin.Host.DORSANEX.Enterprise;
using Microsoft.Extensions.Primitives;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class ScheduleAnalyticService : IScheduleAnalyticService
    {
        /// <summary>
        /// Resolves a structural unit to its schedule info, which supplies the schedule Id used by
        /// the structural-unit overloads and by TryGetCommonScheduleId.
        /// </summary>
        private readonly IScheduleService scheduleService;
        /// <summary>
        /// Maps a work center id to its schedule id without querying shift rows.
        /// </summary>
        private readonly IWorkCenterScheduleCache workCenterScheduleCache;
        /// <summary>
        /// Used only to produce BreakBetweenShiftsName.
        /// </summary>
        private readonly global::DORSANEX.Core.Localization.ILocalizationService<global::DORSANEX.Core.Localization.LocalizationResources> commonLocalizer;
        private readonly IDateTimeOffsetProvider clock;

        public ScheduleAnalyticService(
            IScheduleService scheduleService,
            IWorkCenterScheduleCache workCenterScheduleCache,
            global::DORSANEX.Core.Localization.ILocalizationService<global::DORSANEX.Core.Localization.LocalizationResources> commonLocalizer,
            IDateTimeOffsetProvider clock)
        {
            this.scheduleService = scheduleService;
            this.workCenterScheduleCache = workCenterScheduleCache;
            this.commonLocalizer = commonLocalizer;
            this.clock = clock;
        }

        /// <summary>
        /// Display name and color pair, used as the value of the id-keyed lookups built below.
        /// </summary>
        private readonly record struct NameColorValue(string Name, string Color);

        /// <summary>
        /// Loads every ShiftName row in one query, projecting only id, name and color, and keys the
        /// result by shift name id.
        /// </summary>
        private async Task<Dictionary<long, NameColorValue>> GetShiftNamesAsync(CancellationToken cancellationToken)
        {
            return await Query.All<ShiftName>()
                .Select(x => new
                {
                    x.Id,
                    x.Name,
                    x.Color
                })
                .ToDictionaryAsync(x => x.Id, x => new NameColorValue(x.Name, x.Color), cancellationToken);
        }

        /// <summary>
        /// Same projection as GetShiftNamesAsync, but over ShiftBreakName rows and keyed by break
        /// name id.
        /// </summary>
        private async Task<Dictionary<long, NameColorValue>> GetBreakNamesAsync(CancellationToken cancellationToken)
        {
            return await Query.All<ShiftBreakName>()
                .Select(x => new
                {
                    x.Id,
                    x.Name,
                    x.Color
                })
                .ToDictionaryAsync(x => x.Id, x => new NameColorValue(x.Name, x.Color), cancellationToken);
        }

        /// <summary>
        /// The result feeds IncludeOnlyShiftsThatStartOnPeriod in CreateScheduleFilter, and its
        /// negation becomes CutShiftsEnd, so true here keeps shifts whole.
        /// </summary>
        private static bool ShouldIncludeOnlyShiftsThatStartOnPeriod(FilterPeriodType? filterPeriodType)
        {
            // Включать только те смены, которые начинаются в выбранном периоде. В этом случае смены нельзя обрезать.
            return filterPeriodType.IsWholeNumberOfDays()
                   || filterPeriodType == FilterPeriodType.CurrentShift
                   || filterPeriodType == FilterPeriodType.PreviousShift
                   || filterPeriodType == FilterPeriodType.LastSelectedShift;
        }

        /// <summary>
        /// Synchronous wrapper: asks for segments of the unit's single schedule and returns that
        /// schedule's entry from the keyed result.
        /// </summary>
        [Obsolete("Use Async")]
        public IReadOnlyList<ScheduleSegment> GetScheduleSegments(long structuralUnitId, ScheduleFilter filter)
        {
            var scheduleInfo = scheduleService.GetSchedule(structuralUnitId);
            return GetScheduleSegmentsBySchedules(new[] { scheduleInfo.Id }, filter)[scheduleInfo.Id];
        }

        /// <summary>
        /// Async form of the wrapper above, with the same lookup by the resolved schedule Id.
        /// </summary>
        public async Task<IReadOnlyList<ScheduleSegment>> GetScheduleSegmentsAsync(long structuralUnitId, ScheduleFilter filter, CancellationToken cancellationToken)
        {
            var scheduleInfo = scheduleService.GetSchedule(structuralUnitId);
            return (await GetScheduleSegmentsBySchedulesAsync(new[] { scheduleInfo.Id }, filter, cancellationToken))[scheduleInfo.Id];
        }

        /// <summary>
        /// Several work centers can share a schedule, so ids are collapsed before querying. For
        /// example, work centers 1, 2 and 3 on schedules 10, 10 and 20 query [10, 20] once, then
        /// expand back to three results in input order.
        /// </summary>
        [Obsolete("Use Async")]
        public IReadOnlyList<WorkCenterScheduleSegments> GetScheduleSegments(IReadOnlyCollection<long> workCenterIds, ScheduleFilter filter)
        {
            // Indexer assignment lets a repeated work center id overwrite its own entry, but the
            // second loop walks the input again, so a repeated id still yields a repeated result.
            var scheduleIdByWorkCenterId = new Dictionary<long, long>();
            foreach (var workCenterId in workCenterIds)
            {
                scheduleIdByWorkCenterId[workCenterId] = workCenterScheduleCache.GetScheduleIdForWorkCenter(workCenterId);
            }

            // Distinct keeps each schedule queried only once, however many work centers point to
            // it.
            var scheduleIds = scheduleIdByWorkCenterId.Values.Distinct().ToArray();
            var schedules = GetScheduleSegmentsBySchedules(scheduleIds, filter);

            var securedWorkCenters = new List<WorkCenterScheduleSegments>();
            foreach (var workCenterId in workCenterIds)
            {
                var scheduleId = scheduleIdByWorkCenterId[workCenterId];
                var scheduleSegments = schedules[scheduleId];
                // Takes Start of the first segment and End of the last, so the period spans the
                // whole list only if segments are in time order. An empty list gives a null
                // period.
                var period = scheduleSegments.Count > 0 ? new TimePeriod(scheduleSegments.First().Start, scheduleSegments.Last().End) : null;
                securedWorkCenters.Add(new WorkCenterScheduleSegments
                {
                    ScheduleId = scheduleId,
                    WorkCenterId = workCenterId,
                    ScheduleSegments = scheduleSegments,
                    Period = period
                });
            }

            return securedWorkCenters;
        }

        /// <summary>
        /// Async mirror of the synchronous overload: same mapping, dedupe and per-work-center
        /// expansion.
        /// </summary>
        public async Task<IReadOnlyList<WorkCenterScheduleSegments>> GetScheduleSegmentsAsync(IReadOnlyCollection<long> workCenterIds, ScheduleFilter filter, CancellationToken cancellationToken)
        {
            var scheduleIdByWorkCenterId = new Dictionary<long, long>();
            foreach (var workCenterId in workCenterIds)
            {
                scheduleIdByWorkCenterId[workCenterId] = workCenterScheduleCache.GetScheduleIdForWorkCenter(workCenterId);
            }

            var scheduleIds = scheduleIdByWorkCenterId.Values.Distinct().ToArray();
            var schedules = await GetScheduleSegmentsBySchedulesAsync(scheduleIds, filter, cancellationToken);

            var securedWorkCenters = new List<WorkCenterScheduleSegments>();
            foreach (var workCenterId in workCenterIds)
            {
                var scheduleId = scheduleIdByWorkCenterId[workCenterId];
                var scheduleSegments = schedules[scheduleId];
                var period = scheduleSegments.Count > 0 ? new TimePeriod(scheduleSegments.First().Start, scheduleSegments.Last().End) : null;
                securedWorkCenters.Add(new WorkCenterScheduleSegments
                {
                    ScheduleId = scheduleId,
                    WorkCenterId = workCenterId,
                    ScheduleSegments = scheduleSegments,
                    Period = period
                });
            }

            return securedWorkCenters;
        }


        /// <summary>
        /// Both lookups use a half-open window, Start &lt;= timestamp &lt; End. A shift ending
        /// exactly at the timestamp is not current, and one starting at it is. The break search is
        /// limited to the shift already found.
        /// </summary>
        public (ShiftInfo?, BreakInfo?) GetCurrentShiftInfo(long workCenterId, DateTimeOffset timestamp)
        {
            var scheduleId = workCenterScheduleCache.GetScheduleIdForWorkCenter(workCenterId);

            var currentShiftSegment = Query.All<ScheduleShift>()
                .Where(x => x.Schedule.Id == scheduleId)
                .Where(x => x.Start <= timestamp && x.End > timestamp)
                .FirstOrDefault();
            // Если сменки нет в тот момент, отдаем null
            if (currentShiftSegment == null)
            {
                return (null, null);
            }

            // Ищем есть ли перерыв для этой смены
            var breakSegment = Query.All<ScheduleShiftBreak>()
                .Where(x => x.ScheduleShift.Id == currentShiftSegment.Id)
                .Where(x => x.Start <= timestamp && x.End > timestamp)
                .FirstOrDefault();

            // Наполняем шифт данными, если есть перерыв наполняем и его
            var shiftInfo = new ShiftInfo()
            {
                Id = currentShiftSegment.Id,
                ShiftNameId = currentShiftSegment.ShiftName.Id,
                ShiftName = currentShiftSegment.ShiftName.Name,
                ShiftColor = currentShiftSegment.ShiftName.Color
            };

            // A null breakInfo with a non-null shiftInfo means the moment falls inside a shift but
            // outside any of its breaks.
            var breakInfo = breakSegment != null ? new BreakInfo()
            {
                Id = breakSegment.Id,
                BreakNameId = breakSegment.ShiftBreakName.Id,
                BreakName = breakSegment.ShiftBreakName.Name,
                BreakColor = breakSegment.ShiftBreakName.Color
            } : null;

            return (shiftInfo, breakInfo);
        }

        /// <summary>
        /// Translated on every read rather than cached, so it follows the localizer's current
        /// culture.
        /// </summary>
        public string BreakBetweenShiftsName => commonLocalizer.Translate("laborHoursTypeNonWorking");

        /// <summary>
        /// Returns true only when every unit resolves to one schedule id. For example, units with
        /// schedules 10, 10 and 11 stop at the third with false and a null scheduleId. An empty
        /// list also returns false.
        /// </summary>
        public bool TryGetCommonScheduleId(IReadOnlyList<long> structuralUnitIds, [NotNullWhen(true)] out long? scheduleId)
        {
            scheduleId = null;
            if (structuralUnitIds.Count == 0)
            {
                return false;
            }

            // The first unit's schedule is the reference that every later unit is compared
            // against.
            var scheduleInfo = scheduleService.GetSchedule(structuralUnitIds[0]);
            foreach (var structuralUnitId in structuralUnitIds.Skip(1))
            {
                var currentScheduleInfo = scheduleService.GetSchedule(structuralUnitId);
                if (currentScheduleInfo.Id != scheduleInfo.Id)
                {
                    return false;
                }
            }

            scheduleId = scheduleInfo.Id;
            return true;
        }

        /// <summary>
        /// Uses the same half-open window as GetCurrentShiftInfo, and returns null when now falls
        /// between shifts.
        /// </summary>
        public TimePeriod? GetCurrentShiftPeriod(long scheduleId, DateTimeOffset now)
        {
            var currentShift = Query.All<ScheduleShift>()
                .Where(x => x.Schedule.Id == scheduleId)
                .Where(x => x.Start <= now && x.End > now)
                .FirstOrDefault();
            if (currentShift != null)
            {
                return new TimePeriod(currentShift.Start, currentShift.End);
            }

            return null;
        }

        /// <summary>
        /// Picks the latest-starting shift whose End is strictly before now. With shifts 08–16 and
        /// 16–24 and now at 17:00, only 08–16 qualifies. A shift ending exactly at now is excluded.
        /// </summary>
        public TimePeriod? GetPreviousShiftPeriod(long scheduleId, DateTimeOffset now)
        {
            var currentShift = Query.All<ScheduleShift>()
                .Where(x => x.Schedule.Id == scheduleId)
                .Where(x => x.End < now)
                .OrderByDescending(x => x.Start)
                .FirstOrDefault();
            if (currentShift != null)
            {
                return new TimePeriod(currentShift.Start, currentShift.End);
            }

            return null;
        }

        /// <summary>
        /// Latest shift of the given name that started at or before now. Unlike
        /// GetPreviousShiftPeriod, it can return a shift that is still running.
        /// </summary>
        public TimePeriod? GetLastShiftPeriod(long scheduleId, long shiftNameId, DateTimeOffset now)
        {
            var currentShift = Query.All<ScheduleShift>()
                .Where(x => x.Schedule.Id == scheduleId)
                .Where(x => x.ShiftName.Id == shiftNameId)
                .Where(x => x.Start <= now)
                .OrderByDescending(x => x.Start)
                .FirstOrDefault();
            if (currentShift != null)
            {
                return new TimePeriod(currentShift.Start, currentShift.End);
            }

            return null;
        }

        /// <summary>
        /// When nothing is selected, every shift name id is loaded and breaks between shifts are
        /// shown, with shifts allowed to be cut. A selection is copied as given, and the period
        /// type decides whether only starting shifts are kept.
        /// </summary>
        public ScheduleFilter CreateScheduleFilter(DateTimeOffset start, DateTimeOffset end, ShiftsFilter? shiftsFilter, FilterPeriodType? filterPeriodType)
        {
            var scheduleFilter = new ScheduleFilter
            {
                Period = new TimePeriod(start, end),
                IncludeShiftBreaks = false // Для отображения смен фильтрация по бряукам не нужна
            };

            if (shiftsFilter == null || shiftsFilter.IsEmpty())
            {
                // Runs a query over all ShiftName ids each time no selection is given.
                scheduleFilter.ShiftNameIds = Query.All<ShiftName>().Select(x => x.Id).ToArray();
                scheduleFilter.IncludeBreaksBetweenShifts = true; // Если ничего не выбрали во фронте, то показывать все смены и перерывы
                scheduleFilter.IncludeOnlyShiftsThatStartOnPeriod = false;
            }
            else
            {
                scheduleFilter.ShiftNameIds = shiftsFilter.ShiftNameIds;
                scheduleFilter.IncludeBreaksBetweenShifts = shiftsFilter.IncludeBreaksBetweenShifts;
                scheduleFilter.IncludeOnlyShiftsThatStartOnPeriod = ShouldIncludeOnlyShiftsThatStartOnPeriod(filterPeriodType);
            }

            // Derived after both branches, so the flag is always the opposite of
            // IncludeOnlyShiftsThatStartOnPeriod: either whole shifts starting in the period are
            // kept, or shift ends may be cut.
            scheduleFilter.CutShiftsEnd = !scheduleFilter.IncludeOnlyShiftsThatStartOnPeriod;

            return scheduleFilter;
        }
    }
}
