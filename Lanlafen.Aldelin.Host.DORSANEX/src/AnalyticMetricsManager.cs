/*
 * Computes aggregate equipment analytics over a time window. It produces production, adjustment,
 * emergency-stop and switched-on downtime durations, split into scheduled working and non-working
 * time. It also gives monitoring coverage from server online and equipment switched-off records,
 * counts of processing programs that finished in the window, and reference-book entries added per
 * period. Methods that take equipment ids narrow them to available equipment through the equipment
 * data service, except the switched-off and equipment-count parts of monitoring quality, which use
 * the ids as passed. Data comes from the injected services and from Query.All over stored records;
 * nothing is cached between calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Audit.Common;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Primitives;
using Lanlafen.DORSANEX;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using MachineProgramStatus = Lanlafen.DORSANEX.Contracts.MachineProgramStatus;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Stateless apart from the injected services, so one instance can serve repeated calls; every
    /// returned duration is converted to seconds before it is returned.
    /// </summary>
    public class AnalyticMetricsManager
    {
        #region Fields

        /// <summary>
        /// Supplies per-equipment state events carrying downtime reasons, keyed by equipment id.
        /// </summary>
        private readonly EquipmentSummaryService equipmentSummaryService;

        /// <summary>
        /// Builds schedule filters and returns working and non-working schedule segments per work
        /// center.
        /// </summary>
        private readonly IScheduleAnalyticService scheduleAnalyticService;
        
        private readonly IEquipmentDataService equipmentDataService;
        
        private readonly ILocalizationService localizer;

        #endregion

        #region Methods

        /// <summary>
        /// Sums, across all available work centers, the seconds each state kind overlaps working or
        /// non-working schedule time. Emergency stops and switched-on downtimes are only measured
        /// against working time. An event still open (EndDate null) is measured up to the clamped
        /// end.
        /// </summary>
        public TotalEquipmentLoadingData GetEquipmentLoadingData(long[] workCenterIds, DateTimeOffset start,
            DateTimeOffset end, CancellationToken cancellationToken = default)
        {
            var result = new TotalEquipmentLoadingData();
            // Replaces the caller's ids with only those the equipment data service reports as
            // available; ids it drops are silently ignored.
            workCenterIds = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
                .Select(workCenter => workCenter.Id)
                .ToArray();

            // The filter is built from the caller's end before it is clamped to now below, so
            // schedule totals can extend past the current time.
            var filter = scheduleAnalyticService.CreateScheduleFilter(start, end);
            filter.IncludeShiftBreaks = true;

            // Keyed by work-center id; a duplicate id returned by the service would make
            // ToDictionary throw.
            var schedules =
                scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter)
                    .ToDictionary(x => x.WorkCenterId, x => x.ScheduleSegments);
            // Clamping end to now makes open events count only up to the present, e.g. a
            // production event from 10:00 with no EndDate and now at 10:30 contributes 1800
            // seconds.
            var now = DateTimeOffset.Now;
            if (end > now)
            {
                end = now;
            }
            

            // Result is keyed by work-center id and looked up with TryGetValue below, so a work
            // center with no events is allowed.
            var equipmentEvents = equipmentSummaryService.GetModelsWithDowntimeInfoWithoutCacheManualGrouping(
                workCenterIds,
                start,
                end, null, true, false, null);

            foreach (var workCenterStateId in workCenterIds)
            {
                // Checked once per work center, so cancellation takes effect between work centers,
                // not inside the service calls above.
                cancellationToken.ThrowIfCancellationRequested();
                // Indexer throws KeyNotFoundException if the schedule service returned no entry
                // for an available work center.
                var schedule = schedules[workCenterStateId];
                // Schedule segments are split by IsWorkingTime into two sets; every duration below
                // is filtered against one of them.
                var timesSegments = new DateTimeSegments(schedule.Where(x => x.IsWorkingTime)
                    .Select(x => new DateTimeSegment(x.Start, x.End)));
                var nonWorkingTimesSegments = new DateTimeSegments(schedule.Where(x => !x.IsWorkingTime)
                    .Select(x => new DateTimeSegment(x.Start, x.End)));
                if (!equipmentEvents.TryGetValue(workCenterStateId, out var events))
                {
                    events = new List<EquipmentStateWithDowntimeInfoRecordModel>();
                }

                // Each list holds events of one state type; types not listed here contribute
                // nothing except through SwitchedOn below.
                var productionEvents = events.Where(c => c.Type == MachineStateType.Production).ToList();
                var adjustments = events.Where(c => c.Type == MachineStateType.Adjustment).ToList();
                var emergencyStops = events.Where(c => c.Type == MachineStateType.EmergencyStop).ToList();
                // SwitchedOn events are replaced by their downtime reasons, falling back to
                // GetMissedReasonsList when DowntimeInfo is null, so downtime is categorised per
                // reason rather than per event.
                var downtimes = EventLogDiagramManager
                    .GetEventLogFilteredByDateTimeSegments(
                        events.Where(c => c.Type == MachineStateType.SwitchedOn).SelectMany(c => c.DowntimeInfo?.Reasons ?? c.GetMissedReasonsList()).ToList(),
                        timesSegments, now, true);

                // Each sum adds up EndDate minus StartDate for the filtered events, with an open
                // EndDate treated as the clamped end, and accumulates into the result across work
                // centers.
                result.WorkingHoursProductionDuration += EventLogDiagramManager
                    .GetEventLogFilteredByDateTimeSegments(productionEvents, timesSegments, now, true).Sum(c =>
                        c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                result.NonWorkingHoursProductionDuration += EventLogDiagramManager
                    .GetEventLogFilteredByDateTimeSegments(productionEvents, nonWorkingTimesSegments, now, true).Sum(c =>
                        c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                result.WorkingHoursAdjustmentDuration += EventLogDiagramManager
                    .GetEventLogFilteredByDateTimeSegments(adjustments, timesSegments, now, true)
                    .Sum(c => c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                result.NonWorkingHoursAdjustmentDuration += EventLogDiagramManager
                    .GetEventLogFilteredByDateTimeSegments(adjustments, nonWorkingTimesSegments, now, true).Sum(c =>
                        c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                result.WorkingHoursEmergencyStopDuration += EventLogDiagramManager
                    .GetEventLogFilteredByDateTimeSegments(emergencyStops, timesSegments, now, true).Sum(c =>
                        c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                
                // Downtime reasons are bucketed by category; a reason with another category is
                // counted in none of the three totals.
                result.WorkingHoursScheduledSwitchedOnDuration += downtimes
                    .Where(c => c.Reason.Category == DowntimeCategory.Scheduled)
                    .Sum(c => c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                result.WorkingHoursUnscheduledSwitchedOnDuration += downtimes
                    .Where(c => c.Reason.Category == DowntimeCategory.Unscheduled)
                    .Sum(c => c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                result.WorkingHoursUndefinedSwitchedOnDuration += downtimes
                    .Where(c => c.Reason.Category == DowntimeCategory.Undefined)
                    .Sum(c => c.EndDate.GetValueOrDefault(end) - c.StartDate).TotalSeconds;
                
                // Schedule totals sum the full segment lengths regardless of event data.
                result.TotalWorkingHoursDuration += timesSegments.GetTotalDuration().TotalSeconds;
                result.TotalNonWorkingHoursDuration += nonWorkingTimesSegments.GetTotalDuration().TotalSeconds;
            }

            return result;
        }

        /// <summary>
        /// Reports, in seconds, how much of the window servers were online and equipment was not
        /// switched off. Server time is weighted by the number of available equipments on each
        /// server.
        /// </summary>
        public MonitoringQualityData GetMonitoringQualityData(long[] equipmentIds, DateTimeOffset start, DateTimeOffset end)
        {
            // Groups available equipment by server, dropping equipment with no ServerId; the count
            // per server later weights that server's online time.
            var serversInfo = equipmentDataService.GetAvailableEquipments<EquipmentAndServerModel>(equipmentIds)
                .Where(c=>c.ServerId.HasValue)
                .GroupBy(c => c.ServerId)
                .ToDictionary(c=>c.Key.Value, c=>new ServerInfo(c.Key.Value, c.Count()));
            // Sums, per server, the online records overlapping the window, each clipped to it.
            // Example: window 00:00–10:00 and a record from 08:00 with no EndDate gives 10:00 −
            // 08:00 = 7,200,000 ms.
            var servers = Query.All<ServerStatusRecord>()
                .Where(c=>serversInfo.Keys.Contains(c.Server.Id) && c.Type == ServerStatusType.Online)
                .Where(c => c.StartDate < end && (c.EndDate == null || c.EndDate > start))
                .Select(c => new
                {
                    serverId = c.Server.Id, 
                    duration = ((c.EndDate != null && c.EndDate < end ? c.EndDate.Value : end) - (c.StartDate > start ? c.StartDate : start)).TotalMilliseconds
                })
                .AsEnumerable()
                .GroupBy(c=>c.serverId)
                .ToDictionary(c=>c.Key, c=>c.Sum(d=>d.duration));
            // Servers with no online record in the window keep AvailableDurationMilliseconds at
            // its default of zero.
            foreach (var serverInfo in serversInfo)
            {
                if (servers.ContainsKey(serverInfo.Key))
                {
                    serverInfo.Value.AvailableDurationMilliseconds = servers[serverInfo.Key];
                }
            }

            // Switched-off records overlapping the window, for the ids as passed rather than the
            // available subset.
            var equipmentStatesWithSwitchedOffStatistic = Query.All<EquipmentStateRecord>()
                .Where(c => equipmentIds.Contains(c.Equipment.Id))
                .Where(c => c.Type == MachineStateType.SwitchedOff)
                .Where(c => c.StartDate < end && (c.EndDate == null || c.EndDate > start));
            // Adds the CuttingTime of each statistic record joined to a switched-off record;
            // unlike the total below, these values are not clipped to the window.
            var equipmentSwitchedOffDuration = equipmentStatesWithSwitchedOffStatistic
                .Join(Query.All<EquipmentSwitchedOffStatisticRecord>(), left => left, right => right.Record, (left, right) => right.CuttingTime)
                .Sum(c => c.TotalMilliseconds);

            // Same overlap clipping as the server durations, giving the switched-off milliseconds
            // inside the window.
            var equipmentSwitchedOffTotalDuration = equipmentStatesWithSwitchedOffStatistic
                .Select(c => ((c.EndDate != null && c.EndDate < end ? c.EndDate.Value : end) - (c.StartDate > start ? c.StartDate : start)).TotalMilliseconds)
                .Sum(c => c);

            var equipmentCount = equipmentIds.Count();
            // Example: two equipments over a one-hour window give 2 × 3,600,000 = 7,200,000 ms,
            // reported as TotalDuration 7200.
            var totalEquipmentDuration = (end - start).TotalMilliseconds * equipmentCount;
            // Example: a server online 7,200,000 ms carrying three equipments adds 21,600,000 ms.
            var serversDuration = serversInfo.Sum(c => c.Value.AvailableDurationMilliseconds * c.Value.EquipmentCount);
            // All durations are divided by 1000 to turn milliseconds into seconds.
            return new MonitoringQualityData
            {
                ServerCount = serversInfo.Count,
                EquipmentCount = equipmentCount,
                TotalDuration = totalEquipmentDuration / 1000,
                ServersAvailableDuration = serversDuration / 1000,
                EquipmentsAvailableDuration = (totalEquipmentDuration - equipmentSwitchedOffTotalDuration) / 1_000,
                EquipmentsProductionOutOfAvailableDuration = equipmentSwitchedOffDuration / 1_000
            };
        }
        
        /// <summary>
        /// Builds periodCount consecutive equal periods, with display labels, ending with the
        /// period that contains the reference time. It then counts reference-book entries created
        /// in each period alongside overall totals. lastNPeriodCount is only used by the LastN
        /// cases, and originalEnd only by CustomPeriod.
        /// </summary>
        public ReferenceBookUpdatingData GetReferenceBookUpdatingData(FilterPeriodType filterPeriodType,
            int lastNPeriodCount,
            DateTimeOffset originalStart,
            DateTimeOffset originalEnd,
            int periodCount = 5)
        {
            DateTimeOffset start, end;
            string dateTimeFormat;
            // Index 0 is the oldest period and the last index the one containing the reference
            // time; a negative periodCount makes these allocations throw OverflowException.
            var dateTimeSegments = new DateTimeSegment[periodCount];
            var argumentNames = new string[periodCount];
            switch (filterPeriodType)
            {
                case FilterPeriodType.Month:
                case FilterPeriodType.CurrentMonth:
                    // Example: periodCount 5 and originalStart on 15 March gives start 1 November
                    // of the previous year and end 1 April, with periods November to March.
                    start = originalStart.StartOfMonth().AddMonths(-periodCount + 1);
                    end = start.AddMonths(periodCount);
                    for (var i = 0; i < periodCount; i++)
                    {
                        dateTimeSegments[i] = new DateTimeSegment(start.AddMonths(i), start.AddMonths(i + 1));
                        argumentNames[i] = start.AddMonths(i).ToString("MMMM yyyy", LocalizationManager.CurrentCulture);
                    }
                    break;
                case FilterPeriodType.Week:
                case FilterPeriodType.CurrentWeek:
                    // Week labels show the first and last day of each week, the last day being the
                    // period end minus one day.
                    start = originalStart.StartOfWeek().AddDays(7 * (-periodCount + 1));
                    end = start.AddDays(7 * periodCount);
                    for (var i = 0; i < periodCount; i++)
                    {
                        dateTimeSegments[i] = new DateTimeSegment(start.AddDays(7 * i), start.AddDays(7 * (i + 1)));
                        argumentNames[i] =
                            $"{start.AddDays(7 * i):dd.MM.yyyy}<br>-<br>{start.AddDays(7 * (i + 1) - 1):dd.MM.yyyy}";
                    }
                    break;
                case FilterPeriodType.Day:
                case FilterPeriodType.Today:
                case FilterPeriodType.Yesterday:
                    // Today and Yesterday ignore originalStart and anchor on the current time.
                    var day = originalStart;
                    if (filterPeriodType == FilterPeriodType.Today)
                    {
                        day = DateTimeOffset.Now;
                    }
                    else if (filterPeriodType == FilterPeriodType.Yesterday)
                    {
                        day = DateTimeOffset.Now.AddDays(-1);
                    }
                    // Example: periodCount 5 with day 10 June gives daily periods 6 to 10 June,
                    // end 11 June 00:00.
                    start = day.StartOfDay().AddDays(-periodCount + 1);
                    end = start.AddDays(periodCount);
                    for (var i = 0; i < periodCount; i++)
                    {
                        dateTimeSegments[i] = new DateTimeSegment(start.AddDays(i), start.AddDays(i + 1));
                        argumentNames[i] = $"{start.AddDays(i):dd.MM.yyyy}";
                    }
                    break;
                case FilterPeriodType.LastNDays:
                    // Each period spans lastNPeriodCount days and the last one ends at tomorrow's
                    // start. Example: N = 3, periodCount 5 gives start 14 days before today's
                    // start and five 3-day periods.
                    start = DateTimeOffset.Now.StartOfDay().AddDays(-lastNPeriodCount + 1).AddDays(lastNPeriodCount * (-periodCount + 1));
                    end = start.AddDays(lastNPeriodCount * periodCount);
                    for (var i = 0; i < periodCount; i++)
                    {
                        dateTimeSegments[i] = new DateTimeSegment(start.AddDays(lastNPeriodCount * i), start.AddDays(lastNPeriodCount * (i + 1)));
                        // A one-day period shows a single date; longer periods show first and last
                        // day.
                        argumentNames[i] = lastNPeriodCount == 1 ? 
                            $"{start.AddDays(lastNPeriodCount * i):dd.MM.yyyy}" : 
                            $"{start.AddDays(lastNPeriodCount * i):dd.MM.yyyy}<br>-<br>{start.AddDays(lastNPeriodCount * (i + 1) - 1):dd.MM.yyyy}";
                    }
                    break;
                case FilterPeriodType.LastNHours:
                    // The last period ends at the start of the next hour, so it includes the
                    // current partial hour.
                    start = DateTimeOffset.Now.StartOfHour().AddHours(-lastNPeriodCount + 1).AddHours(lastNPeriodCount * (-periodCount + 1));
                    end = start.AddHours(lastNPeriodCount * periodCount);
                    // The date is added to labels only when the whole range exceeds one day, e.g.
                    // N = 6 with periodCount 5 spans 30 hours and uses the date format.
                    dateTimeFormat = end - start > TimeSpan.FromDays(1) ? "dd.MM.yyyy HH:mm" : "HH:mm";
                    for (var i = 0; i < periodCount; i++)
                    {
                        dateTimeSegments[i] = new DateTimeSegment(start.AddHours(lastNPeriodCount * i), start.AddHours(lastNPeriodCount * (i + 1)));
                        argumentNames[i] = $"{start.AddHours(lastNPeriodCount * i).ToString(dateTimeFormat)}" +
                                           $"<br>-<br>" +
                                           $"{start.AddHours(lastNPeriodCount * (i + 1)).ToString(dateTimeFormat)}";
                    }
                    break;
                case FilterPeriodType.LastNMinutes:
                    // Minute ranges always use time-only labels, and labels show the exclusive end
                    // minute.
                    dateTimeFormat = "HH:mm";
                    start = DateTimeOffset.Now.StartOfMinute().AddMinutes(-lastNPeriodCount + 1).AddMinutes(lastNPeriodCount * (-periodCount + 1));
                    end = start.AddMinutes(lastNPeriodCount * periodCount);
                    for (var i = 0; i < periodCount; i++)
                    {
                        dateTimeSegments[i] = new DateTimeSegment(start.AddMinutes(lastNPeriodCount * i), start.AddMinutes(lastNPeriodCount * (i + 1)));
                        argumentNames[i] = $"{start.AddMinutes(lastNPeriodCount * i).ToString(dateTimeFormat)}" +
                                           $"<br>-<br>" +
                                           $"{start.AddMinutes(lastNPeriodCount * (i + 1)).ToString(dateTimeFormat)}";
                    }
                    break;
                case FilterPeriodType.CustomPeriod:
                    // The caller's range becomes the last period and earlier periods repeat its
                    // length backwards, so end equals originalEnd; a zero-length range gives empty
                    // periods.
                    var duration = originalEnd - originalStart;
                    start = originalStart.AddMilliseconds(duration.TotalMilliseconds * (-periodCount + 1));
                    end = start.AddMilliseconds(duration.TotalMilliseconds * periodCount);
                    dateTimeFormat = end - start > TimeSpan.FromDays(1) ? "dd.MM.yyyy HH:mm" : "HH:mm";
                    for (var i = 0; i < periodCount; i++)
                    {
                        dateTimeSegments[i] = new DateTimeSegment(start.AddMilliseconds(duration.TotalMilliseconds * i), start.AddMilliseconds(duration.TotalMilliseconds * (i + 1)));
                        argumentNames[i] = $"{start.AddMilliseconds(duration.TotalMilliseconds * i).ToString(dateTimeFormat)}" +
                                           $"<br>-<br>" +
                                           $"{start.AddMilliseconds(duration.TotalMilliseconds * (i + 1)).ToString(dateTimeFormat)}";
                    }
                    break;
                // Any other period type, including ones added to the enum later, is rejected with
                // a localized message.
                default:
                    throw new NotSupportedException(localizer.Translate("thisTimeIntervalNotSupported"));
            }

            // Totals count every stored entry of each type, regardless of the periods.
            return new ReferenceBookUpdatingData
            {
                From = start,
                Until = end,
                PeriodCount = periodCount,
                ArgumentNames = argumentNames,
                TotalControlProgramCount = GetReferenceBookTotalCount<ReferenceBookOfControlPrograms>(),
                TotalProductCount = GetReferenceBookTotalCount<ReferenceBookOfProducts>(),
                TotalTechnologyCount = GetReferenceBookTotalCount<Technology>(),
                AddedControlProgramCountInLastPeriods = GetReferenceBookAddedCount<ReferenceBookOfControlPrograms>(dateTimeSegments),
                AddedProductCountInLastPeriods = GetReferenceBookAddedCount<ReferenceBookOfProducts>(dateTimeSegments),
                AddedTechnologyCountInLastPeriods = GetReferenceBookAddedCount<Technology>(dateTimeSegments)
            };
        }
        
        /// <summary>
        /// Counts processing programs whose EndDate falls within start and end inclusive, for the
        /// drivers of available equipment. It breaks them down by final status and by whether all
        /// their download text checks matched.
        /// </summary>
        public ProcessingProgramMonitoringData GetProcessingProgramMonitoringData(long[] equipmentIds, 
            DateTimeOffset start, DateTimeOffset end)
        {
            // Programs are matched to equipment by driver identifier, not by equipment id.
            var equipmentDriverGuids = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(equipmentIds)
                .Select(eq => eq.DriverIdentifier)
                .ToArray();
            var processingPrograms = Query.All<ProcessingProgramRecord>()
                .Where(c => equipmentDriverGuids.Contains(c.DriverIdentifier))
                .Where(c => c.EndDate != null)
                .Where(c => c.EndDate >= start && c.EndDate <= end);

            // Programs without an EndDate are excluded above, so running programs are never
            // counted.
            var totalExecutedProcessingProgramCount = processingPrograms.Count();

            // Programs with no final status are grouped under Undefined. Only Complete and Cancel are
            // read out below, so Undefined and any other status count toward the total but toward
            // neither completed nor canceled.
            var analysisTypes = processingPrograms.Select(c=>c.FinalStatus ?? MachineProgramStatus.Undefined)
                .GroupBy(c => c)
                .ToDictionary(c => c.Key, c => c.Count());

            // A program is counted as verified only when every download record joined to it
            // reports ProgramTextEquals. A program with no download record gets one row with a null right
            // side, which is read as ProgramTextEquals, so it also counts as verified.
            var selectResult = processingPrograms.LeftJoin(Query.All<DownloadProgramRecord>(), left => left,
                right => right.ProcessingProgramRecord,
                (left, right) => new
                {
                    id = left.Id,
                    status = right == null ? ProgramTextCheckResult.ProgramTextEquals :right.ProgramTextCheckResult
                })
                .GroupBy(c => c.id).Count(c => c.All(d => d.status == ProgramTextCheckResult.ProgramTextEquals));
            return new ProcessingProgramMonitoringData
            {
                TotalExecutedProcessingProgramCount = totalExecutedProcessingProgramCount,
                CompletedProcessingProgramCount = analysisTypes.TryGetValue(MachineProgramStatus.Complete, out var number1) ? number1 : 0,
                CanceledProcessingProgramCount = analysisTypes.TryGetValue(MachineProgramStatus.Cancel, out var number2) ? number2 : 0,
                VerifiedExecutedProcessingProgramCount = selectResult
            };
        }

        /// <summary>
        /// Returns one count per segment of entries whose CreatedOn falls in it. Each segment's
        /// start is widened by two hours.
        /// </summary>
        private int[] GetReferenceBookAddedCount<T>(DateTimeSegment[] segments)
            where T: DORSANEXDomainObject
        {
            // An empty segment array returns an empty result without querying.
            if (!segments.Any())
            {
                return Array.Empty<int>();
            }

            // Min and Max make the query cover all segments whatever their order.
            var startDateTime = segments.Min(c => c.StartDate);
            var endDateTime = segments.Max(c => c.EndDate);
            // Only CreatedOn values are loaded; the per-segment assignment happens in memory.
            var dateTimes = Query.All<T>()
                .Where(c=>startDateTime.AddHours(-2) <= c.CreatedOn && c.CreatedOn < endDateTime)
                .Select(c=>c.CreatedOn)
                .ToArray();
            var result = new int[segments.Length];
            // Each timestamp goes to the first matching segment only, thanks to the break. With
            // ascending contiguous segments, the two-hour widening therefore only affects segment
            // 0. Example: segments starting at 00:00 count an entry created at 23:00 the day
            // before in segment 0.
            foreach (var dateTime in dateTimes)
            {
                for (var i = 0; i < segments.Length; i++)
                {
                    if (segments[i].StartDate.AddHours(-2) <= dateTime && dateTime < segments[i].EndDate)
                    {
                        result[i]++;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts all stored entries of the type with no filter.
        /// </summary>
        private int GetReferenceBookTotalCount<T>()
            where T: DORSANEXDomainObject
        {
            return Query.All<T>().Count();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only equipmentSummaryService is null-checked here; the other dependencies are stored as
        /// given and first used in the methods above.
        /// </summary>
        public AnalyticMetricsManager(EquipmentSummaryService equipmentSummaryService,
            IScheduleAnalyticService scheduleAnalyticService, IEquipmentDataService equipmentDataService, ILocalizationService localizer)
        {
            this.equipmentSummaryService = equipmentSummaryService
                ?? throw new ArgumentNullException(nameof(equipmentSummaryService));
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.equipmentDataService = equipmentDataService;
            this.localizer = localizer;
        }

        /// <summary>
        /// Per-server accumulator used only by GetMonitoringQualityData.
        /// </summary>
        private class ServerInfo
        {
            public long Id { get; }

            /// <summary>
            /// Number of available equipments attached to this server; multiplies its online time.
            /// </summary>
            public int EquipmentCount { get; }

            /// <summary>
            /// Summed clipped online time within the window; stays zero when the server had no
            /// online record.
            /// </summary>
            public double AvailableDurationMilliseconds { get; set; }

            public ServerInfo(long id, int equipmentCount)
            {
                Id = id;
                EquipmentCount = equipmentCount;
            }
        }
        
        #endregion
    }
}
