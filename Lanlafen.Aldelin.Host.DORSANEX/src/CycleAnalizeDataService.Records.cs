using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The record queries the cycle analyses run on: program runs with their state events, machine
    /// mode periods and spindle load series, keyed by work center (and channel).
    /// </summary>
    public partial class CycleAnalizeDataService
    {
        private const string MachineModeContextName = "MachineMode";
        private const string ProgramTypeContextName = "ProgramType";
        private const string DowntimeReasonContextName = "DowntimeReason";
        private const double WorkLoadThreshold = 5;

        public DowntimeDurationModel[] GetWorkCenterDowntimeReasonsData(long[] workCenterIds, ShiftsFilter shiftsFilter, FilterPeriod filterPeriod, DateTimeOffset startDate, DateTimeOffset endDate, long[] downtimeReasonIds)
        {
            workCenterIds = workCenterDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
                .Select(wc => wc.Id)
                .ToArray();

            if (workCenterIds.Length == 0)
                return Array.Empty<DowntimeDurationModel>();

            var filter = scheduleAnalyticService.CreateScheduleFilter(startDate, endDate, shiftsFilter, filterPeriod?.Id);
            var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);
            var shifts = schedule.ToDictionary(x => x.WorkCenterId, x => x.ScheduleSegments.Select(ScheduleShiftPeriodContext.Create).ToArray());

            if (!shifts.SelectMany(x => x.Value).Any())
                return Array.Empty<DowntimeDurationModel>();

            startDate = schedule.Select(x => x.Period.Start).MinOrDefault(startDate);
            endDate = schedule.Select(x => x.Period.End).MaxOrDefault(endDate);

            // null asks for every reason
            var downtimes = Query.All<DowntimeReason>()
                .Where(r => workCenterIds.Contains(r.Equipment.Id) && r.Reason != null)
                .Where(r => r.StartDate < endDate && (r.EndDate == null || r.EndDate > startDate))
                .Where(r => downtimeReasonIds == null || downtimeReasonIds.Contains(r.Reason.Id))
                .OrderBy(r => r.StartDate)
                .AsEnumerable()
                .GroupBy(r => r.Equipment.Id)
                .ToDictionary(gr => gr.Key,
                              gr => gr.Select(r => new PeriodContext(r.StartDate, r.EndDate, new KeyContext(DowntimeReasonContextName, r.Reason))).ToArray());

            var result = new List<PeriodContext>();
            foreach (var wcPair in downtimes)
            {
                if (shifts.TryGetValue(wcPair.Key, out var scheduleValue))
                    result.AddRange(scheduleValue.Intersection(wcPair.Value));
            }

            var reasonNames = downtimeReasonService.GetAllReasonNames();
            return result
                .GroupBy(p => p.GetSafe<ReferenceBookReasonsOfDowntime>(DowntimeReasonContextName))
                .Select(gr => new DowntimeDurationModel
                {
                    DowntimeReasonId = gr.Key.Id,
                    Name = reasonNames.TryGetValue(gr.Key.Id, out var name) ? name : gr.Key.Name,
                    Color = gr.Key.Color,
                    Duration = EmptyEnumerableExtensions.SumOrDefault(gr, s => s.GetDuration(endDate).TotalSeconds)
                })
                .OrderByDescending(d => d.Duration)
                .ToArray();
        }

        public CycleWorkTypesModel[] GetWorkCenterWorkTypes(long[] workCenterIds, ShiftsFilter shiftsFilter, FilterPeriod filterPeriod, DateTimeOffset startDate, DateTimeOffset endDate, bool groupByProgramType, bool groupByWorkLoad, bool groupByMode)
        {
            workCenterIds = workCenterDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
                .Select(wc => wc.Id)
                .ToArray();

            if (workCenterIds.Length == 0)
                return Array.Empty<CycleWorkTypesModel>();

            var filter = scheduleAnalyticService.CreateScheduleFilter(startDate, endDate, shiftsFilter, filterPeriod?.Id);
            var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);
            var shifts = schedule.ToDictionary(x => x.WorkCenterId, x => x.ScheduleSegments.Select(ScheduleShiftPeriodContext.Create).ToArray());

            if (!shifts.SelectMany(x => x.Value).Any())
                return Array.Empty<CycleWorkTypesModel>();

            startDate = schedule.Min(x => x.Period.Start);
            endDate = schedule.Max(x => x.Period.End);

            var machineModeRecords = GetMachineModeRecordsByWorkCentersAndChannels(workCenterIds, startDate, endDate, false);
            var indicatorsData = GetIndicatorsDataByWorkCenters(workCenterIds, startDate, endDate);

            var pieces = new List<PeriodContext>();
            foreach (var record in GetPPTempRecords(workCenterIds, startDate, endDate))
            {
                if (!shifts.TryGetValue(record.workCenterId, out var schedulingValue))
                    continue;

                // program runs within the shifts
                IEnumerable<PeriodContext> intersection = record.records
                    .GroupBy(r => r.pm)
                    .Select(gr => new PeriodContext(gr.Key.StartDate, gr.Key.EndDate, new KeyContext(ProgramTypeContextName, gr.First().programTypeName)))
                    .OrderBy(p => p.StartDate)
                    .Intersection(schedulingValue);

                if (machineModeRecords[record.workCenterId].TryGetValue(record.channel, out var modes))
                    intersection = intersection.Intersection(modes);

                foreach (var series in indicatorsData[record.workCenterId])
                {
                    if (series.Any())
                        intersection = intersection.Intersection(series);
                }

                pieces.AddRange(intersection);
            }

            return pieces
                .Select(p =>
                {
                    var mode = p.GetSafe(MachineModeContextName, MachineMode.Undefined);
                    var load = EmptyEnumerableExtensions.MaxOrDefault(p.GetContexts<double>(), c => c.Value);
                    return new
                    {
                        period = p,
                        load,
                        programType = groupByProgramType ? p.GetSafe<string>(ProgramTypeContextName) : null,
                        isWorkLoad = groupByWorkLoad && load > WorkLoadThreshold,
                        mode = groupByMode ? mode : MachineMode.Undefined,
                    };
                })
                .GroupBy(p => new { p.programType, p.isWorkLoad, p.mode })
                .Select(gr => new CycleWorkTypesModel
                {
                    Name = string.Join(" / ", new[]
                        {
                            groupByProgramType ? gr.Key.programType : null,
                            groupByMode ? gr.Key.mode.ToString() : null,
                            groupByWorkLoad ? (gr.Key.isWorkLoad ? "> " : "<= ") + WorkLoadThreshold + "%" : null,
                        }.Where(s => s != null)),
                    ProgramType = gr.Key.programType,
                    MachineMode = gr.Key.mode,
                    IsAutomaticMode = gr.Key.mode == MachineMode.Automatic,
                    IsWorkLoad = gr.Key.isWorkLoad,
                    Duration = Math.Round(EmptyEnumerableExtensions.SumOrDefault(gr, s => s.period.GetDuration(endDate).TotalSeconds)),
                    SpindleLoad = EmptyEnumerableExtensions.AverageOrDefault(gr, s => s.load),
                })
                .OrderByDescending(m => m.Duration)
                .ToArray();
        }

        /// <summary>
        /// Automatic-mode periods of every given work center, by channel; a work center without
        /// such periods gets an empty dictionary.
        /// </summary>
        private Dictionary<long, Dictionary<int, PeriodContext[]>> GetAutomaticModeRecordsByWorkCentersAndChannels(long[] workCenterIds, DateTimeOffset startDate, DateTimeOffset endDate)
            => GetMachineModeRecordsByWorkCentersAndChannels(workCenterIds, startDate, endDate, true);

        private Dictionary<long, Dictionary<int, PeriodContext[]>> GetMachineModeRecordsByWorkCentersAndChannels(long[] workCenterIds, DateTimeOffset startDate, DateTimeOffset endDate, bool automaticOnly)
        {
            var workCenters = workCenterDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds).ToArray();
            var driverIds = workCenters.Select(wc => wc.DriverIdentifier).Distinct().ToArray();

            var records = Query.All<MachineModeRecord>()
                .Where(r => driverIds.Contains(r.DriverIdentifier))
                .Where(r => !automaticOnly || r.Mode == MachineMode.Automatic)
                .Where(r => r.StartDate < endDate && (r.EndDate == null || r.EndDate > startDate))
                .OrderBy(r => r.StartDate)
                .ToArray();

            return workCenters.ToDictionary(
                wc => wc.Id,
                wc => records
                    .Where(r => r.DriverIdentifier == wc.DriverIdentifier)
                    .GroupBy(r => r.Number)
                    .ToDictionary(gr => gr.Key,
                                  gr => gr.Select(r => new PeriodContext(r.StartDate, r.EndDate, new KeyContext(MachineModeContextName, r.Mode))).ToArray()));
        }

        /// <summary>
        /// The spindle load series of every given work center, one per spindle load indicator; each
        /// period carries the load value (double) of its indicator.
        /// </summary>
        private Dictionary<long, List<PeriodContext[]>> GetIndicatorsDataByWorkCenters(long[] workCenterIds, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            var stateName = new SpindleLoadEventInfoDescriptor().Name;
            var stateField = nameof(SpindleLoadEventInfo.Load);

            var indicators = Query.All<Indicator>()
                .Where(indicator => !(indicator is ThresholdIndicator))
                .Where(indicator => workCenterIds.Contains(indicator.Owner.Id))
                .Where(indicator => indicator.StateName == stateName && indicator.StateField == stateField)
                .ToArray();

            return workCenterIds.ToDictionary(
                id => id,
                id => indicators
                    .Where(indicator => indicator.Owner.Id == id)
                    .Select(indicator => indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(new IndicatorSimpleModel(indicator), startDate, endDate).ToArray())
                    .ToList());
        }

        /// <summary>
        /// The program runs overlapping the range, each state event of a run as one row, grouped by
        /// work center and channel.
        /// </summary>
        private IEnumerable<PPTempRecordGroup> GetPPTempRecords(long[] workCenterIds, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            var workCenters = workCenterDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds).ToArray();
            var driverIds = workCenters.Select(wc => wc.DriverIdentifier).Distinct().ToArray();

            var items = Query.All<ProcessingProgramRecordItem>()
                .Where(i => driverIds.Contains(i.Record.DriverIdentifier))
                .Where(i => i.Record.StartDate < endDate && (i.Record.EndDate == null || i.Record.EndDate > startDate))
                .ToArray();

            var recordIds = items.Select(i => i.Record.Id).Distinct().ToArray();
            var producedCounts = productionConfirmService.GetQuantityQuery()
                .Where(q => recordIds.Contains(q.ProgramRecordId))
                .AsEnumerable()
                .GroupBy(q => q.ProgramRecordId)
                .ToDictionary(gr => gr.Key, gr => gr.Sum(q => q.TotalQuantity));

            foreach (var workCenter in workCenters)
            {
                var channels = items
                    .Where(i => i.Record.DriverIdentifier == workCenter.DriverIdentifier)
                    .GroupBy(i => i.Record.Number);

                foreach (var channel in channels)
                {
                    yield return new PPTempRecordGroup
                    {
                        workCenterId = workCenter.Id,
                        channel = channel.Key,
                        records = channel
                            .Select(i =>
                            {
                                var product = i.Record.ProductVersion?.Product;
                                return new TmpRecord
                                {
                                    workCenterId = workCenter.Id,
                                    workCenterName = workCenter.Name,
                                    programTypeName = i.Record.VersionOfControlProgram?.ControlProgram?.ProgramType?.Name,
                                    productId = product?.Id ?? 0,
                                    productName = product?.Name,
                                    pm = i.Record,
                                    pmi = i,
                                    ProducedCount = producedCounts.TryGetValue(i.Record.Id, out var count) ? count : 0
                                };
                            })
                            .ToArray()
                    };
                }
            }
        }

        private class PPTempRecordGroup
        {
            public long workCenterId;
            public int channel;
            public TmpRecord[] records;
        }
    }
}
