/*
 * Computes machine analytics for a set of equipment: total time per machine state, per-cycle
 * details with downtime, automatic-mode and load figures, and state durations split into
 * subperiods. Each public query first narrows the requested ids to those GetAvailableEquipments
 * returns, then loads schedule segments for them. Time-stamped PeriodContext sequences (state
 * records, program runs, indicator values) are then intersected with those shift segments so that
 * only scheduled time is counted. Static helpers map a detail period to label formats and step
 * functions, and compute the comparison range that comes before a filter period.
 */
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class CycleAnalizeDataService
    {
        private readonly DowntimeReasonService  downtimeReasonService;
        private readonly IIndicatorContext      indicatorContext;
        private readonly ILocalizationService   localizer;
        private readonly IProductionConfirmDataService    productionConfirmService;
        /// <summary>
        /// Every public query here begins by filtering ids through this service.
        /// </summary>
        private readonly IEquipmentDataService           workCenterDataService;
        private readonly PeriodService          periodService;
        private readonly SchedulePeriodService  schedulePeriodService;
        private readonly IScheduleAnalyticService     scheduleAnalyticService;

        public CycleAnalizeDataService(DowntimeReasonService downtimeReasonService,
                                       IIndicatorContext indicatorContext,
                                       IScheduleAnalyticService scheduleAnalyticService,
                                       ILocalizationService localizer,
                                       IProductionConfirmDataService productionConfirmService,
                                       IEquipmentDataService workCenterDataService,
                                       PeriodService periodService,
                                       SchedulePeriodService schedulePeriodService)
        {
            this.downtimeReasonService = downtimeReasonService;
            this.indicatorContext = indicatorContext;
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.localizer = localizer;
            this.productionConfirmService = productionConfirmService;
            this.workCenterDataService = workCenterDataService;
            this.periodService = periodService;
            this.schedulePeriodService = schedulePeriodService;
        }

        /// <summary>
        /// Warm-up programs map to Adjustment. A null or production program type maps to Production
        /// when the average load is above 5 and to IdleJob otherwise, so 5.0 gives IdleJob and 5.1
        /// gives Production. Any other type returns null, which GetWorkCenterCyclesData later
        /// counts under IdleJob in the duration totals.
        /// </summary>
        private static CycleAnalysisTypeModel GetCycleAnalysisType(string programType, double avgSpindleLoad)
        {
            if (programType == PredefinedControlProgramTypes.WarmUp.Name.CurrentValue)
                return PredefinedCycleAnalysisTypes.Adjustment;
            else if (programType == null || programType == PredefinedControlProgramTypes.Production.Name.CurrentValue)
                return avgSpindleLoad > 5 ? PredefinedCycleAnalysisTypes.Production : PredefinedCycleAnalysisTypes.IdleJob;

            return null;
        }

        /// <summary>
        /// Builds back-to-back periods, each one step long, starting from the aligned start of
        /// startDate and continuing while a period start is before endDate, so the last period may
        /// run past endDate. Example for Day with step 1: a start at 10:30 on day 1 and an end at
        /// 08:00 on day 3 give periods starting at day 1, day 2 and day 3 midnight, numbered 0, 1
        /// and 2 in periodNumbers.
        /// </summary>
        private IEnumerable<PeriodContext> GetAdditionalPeriods(DateTimeOffset startDate, DateTimeOffset endDate, Func<PeriodContext, DateTimeOffset> startFunc, Func<DateTimeOffset, int, DateTimeOffset> stepFunc, int stepSize, Dictionary<DateTimeOffset, int> periodNumbers)
        {
            periodNumbers.Clear();
            var periods = new List<PeriodContext>();
            var first = startFunc(new PeriodContext(startDate, startDate));
            int number = 0;

            for (var subperiodStart = first; subperiodStart < endDate; subperiodStart = stepFunc(subperiodStart, stepSize))
            {
                periodNumbers.Add(subperiodStart, number++);
                periods.Add(new PeriodContext(subperiodStart, stepFunc(subperiodStart, stepSize)));
            }

            return periods;
        }

        /// <summary>
        /// Sums seconds per machine state type over all given equipment, counting only state time
        /// that falls inside shift segments. Returns an empty array when no equipment is available
        /// or the schedule has no segments.
        /// </summary>
        public StateDurationModel[] GetWorkCenterStatesData(long[] workCenterIds, ShiftsFilter shiftsFilter, FilterPeriod filterPeriod, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            workCenterIds = workCenterDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
                .Select(wc => wc.Id)
                .ToArray();
            
            if (workCenterIds.Length == 0)
                return Array.Empty<StateDurationModel>();

            var filter = scheduleAnalyticService.CreateScheduleFilter(startDate, endDate, shiftsFilter, filterPeriod?.Id);
            var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);

            // The schedule is keyed by WorkCenterId, so ToDictionary throws if the schedule holds
            // the same equipment twice.
            var shifts = schedule
                .ToDictionary(x => x.WorkCenterId,
                              x => x.ScheduleSegments.Select(ScheduleShiftPeriodContext.Create));

            // With no shift segments at all, nothing could survive the intersection, so the state
            // query is skipped.
            if (!shifts.SelectMany(x => x.Value).Any())
                return Array.Empty<StateDurationModel>();

            //stateContexts intersection with shifts and countingPeriods to build graphic 
            startDate = schedule.Select(x => x.Period.Start).MinOrDefault(startDate);
            // The range becomes the earliest schedule period start and the latest end; the
            // argument passed is the value used when the schedule has no entries.
            endDate = schedule.Select(x => x.Period.End).MaxOrDefault(endDate);

            // A record overlaps the range when it starts before the end and is either still open
            // (EndDate null) or ends after the start. The state type is attached under the key
            // "MachineStateType" so that it survives intersection and can be grouped on below.
            var machineStatesData = Query.All<EquipmentStateRecord>()
                .Where(r => workCenterIds.Contains(r.Equipment.Id) && r.StartDate < endDate && (r.EndDate == null || r.EndDate > startDate))
                .AsEnumerable()
                .GroupBy(r => r.Equipment)
                .ToDictionary(gr => gr.Key.Id,
                              gr => gr
                                    .OrderBy(r => r.StartDate)
                                    .Select(r => new PeriodContext(r.StartDate, r.EndDate, new KeyContext("MachineStateType", r.Type)))
                                    .ToArray());

            var result = Enumerable.Empty<PeriodContext>();
            // Only equipment with state records is visited, and each one must also appear in
            // shifts, because the indexer throws otherwise.
            foreach (var wcPair in machineStatesData)
            {
                // берем сегменты расписания для рабочей смены цикла
                var scheduleValue = shifts[wcPair.Key];

                // построим только по тем праметрам, которые попадают в дни смен, а также у станка должна быть соответствующая статистика
                result = result.Union(scheduleValue.Intersection(wcPair.Value));
            }

            // Pieces are grouped by the attached state type, their durations are summed in
            // seconds, and the result is ordered by the enum value of the state.
            var states = result
                .GroupBy(ss => ss.GetContext("MachineStateType").GetValue<MachineStateType>())
                .Select(gr => new StateDurationModel { StateType = gr.Key, Duration = gr.Sum(s => s.GetDuration(endDate).TotalSeconds) })
                .OrderBy(d => d.StateType)
                .ToArray();

            return states;
        }

        /// <summary>
        /// Builds one CycleDetailModel per program run per equipment and fills it in stages:
        /// Duration, then DowntimeDuration, WorkOnAutomate, AvgSpindleLoad, Type and WorkOnLoad.
        /// Downtime reads Duration, so the Duration loop must finish before the downtime loop runs.
        /// </summary>
        public CycleDataItemsModel GetWorkCenterCyclesData(long[] workCenterIds, ShiftsFilter shiftsFilter, FilterPeriod filterPeriod, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            // Early exits return this object, so callers get empty arrays instead of null.
            var result = new CycleDataItemsModel
            {
                CyclesDetails = Array.Empty<CycleDetailModel>(),
                CyclesDurations = Array.Empty<CycleTypeDurationModel>()
            };
            workCenterIds = workCenterDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
                .Select(wc => wc.Id)
                .ToArray();
            if (workCenterIds.Length == 0)
                return result;

            var filter = scheduleAnalyticService.CreateScheduleFilter(startDate, endDate, shiftsFilter, filterPeriod?.Id);
            var schedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);

            var shifts = schedule.ToDictionary(x => x.WorkCenterId, x => x.ScheduleSegments);

            if (!shifts.SelectMany(x => x.Value).Any())
                return result;

            // Plain Min and Max cannot fail here, because the check above guarantees that the
            // schedule has at least one entry.
            startDate = schedule.Min(x => x.Period.Start);
            endDate = schedule.Max(x => x.Period.End);

            // Indexed by equipment id and then by channel. A channel with no entry gets an empty
            // array, so no intersection is produced and WorkOnAutomate keeps its default value.
            var machineModeRecords = GetAutomaticModeRecordsByWorkCentersAndChannels(workCenterIds, startDate, endDate); // по станку по каналу

            var indicatorsData = GetIndicatorsDataByWorkCenters(workCenterIds, startDate, endDate); // значения индикаторов по станку

            var records = GetPPTempRecords(workCenterIds, startDate, endDate);
            var cycles = new List<CycleDetailModel>();
            foreach (var record in records)
            {
                var workCenterData = indicatorsData[record.workCenterId];
                if (!machineModeRecords[record.workCenterId].TryGetValue(record.channel, out var mmValue))
                    mmValue = Array.Empty<PeriodContext>();

                // берем сегменты расписания для рабочей смены цикла
                var schedulingValue = shifts[record.workCenterId].Select(ScheduleShiftPeriodContext.Create);

                // Делим на циклы
                var cycleDetailsGroupedByEP = record.records
                    .GroupBy(r => new { r.pm, r.workCenterId, r.workCenterName, r.productId, r.productName, r.programTypeName })
                    .Select(group => new
                    {
                        group = group.ToArray(),
                        model = new CycleDetailModel
                        {
                            // выбираем данные, необходимые для деления по циклам
                            Id = group.Key.pm.Id,
                            EquipmentId = group.Key.workCenterId,
                            EquipmentName = group.Key.workCenterName,
                            ProductId = group.Key.productId,
                            ProductName = group.Key.productName,
                            ProgramName = group.Key.pm.MainProgram,
                            ProgramType = group.Key.programTypeName,
                            StartDate = group.Key.pm.StartDate.Max(startDate),
                            EndDate = (group.Key.pm.EndDate ?? endDate).Min(endDate),
                            ReleasedCount = group.Max(x => x.ProducedCount)
                        }
                    })
                    .ToArray();

                // расчитываем общую длительность циклов
                var cyclesMerge = cycleDetailsGroupedByEP
                    .Select(pt => pt.model)
                    .OrderBy(m => m.StartDate)
                    .Select(cd => new PeriodContext(cd.StartDate, cd.EndDate, new KeyContext<CycleDetailModel>("pm", cd)))
                    .Intersection(schedulingValue);

                // считаем длительность циклов
                foreach (var cyclePeriod in cyclesMerge)
                {
                    var cycle = cyclePeriod.GetContext("pm").GetValue<CycleDetailModel>();
                    // A cycle can be split by several shift segments, so its Duration is built up
                    // across those pieces. The model object is added to cycles only once, on its
                    // first piece.
                    cycle.Duration += cyclePeriod.GetDuration(endDate);
                    // The scan compares references, so two models with equal field values from
                    // different groups are both kept.
                    if (!cycles.Any(c => ReferenceEquals(c, cycle)))
                        cycles.Add(cycle);
                }

                // рассчитываем длительности простоя
                var cyclesWithEffectiveTimes = new List<PeriodContext>();
                foreach (var pt in cycleDetailsGroupedByEP)
                {
                    var pmItem = pt.model;
                    // Each row whose item status is in the recommence set opens a period that
                    // lasts until the next item of the same group, whatever its status, or until
                    // the run's own EndDate if there is no later item. Example: resume 08:00, stop
                    // 09:00, resume 10:00, run end 11:00 gives 08:00–09:00 and 10:00–11:00. The
                    // periods are then cut to the shift segments.
                    var effectiveTimes = pt.group
                        .OrderBy(r => r.pm.StartDate)
                        .ThenBy(r => r.pmi.Date)
                        .Where(r => r.pmi.Status.In(EventLogBaseStatusHelper.MachineProgramRecommenceStatuses))
                        .Select(r => new
                        {
                            r.pm,
                            r.pmi,
                            nextItem = pt.group
                                .Where(n => n.pmi.Date > r.pmi.Date)
                                .OrderBy(n => n.pmi.Date)
                                .FirstOrDefault()
                        })
                        .Select(r => new PeriodContext(r.pmi.Date, r.nextItem == null ? r.pm.EndDate : r.nextItem.pmi.Date, new KeyContext<CycleDetailModel>("pm", pmItem)))
                        .OrderBy(p => p.StartDate)
                        .Intersection(schedulingValue)//попадаем в график
                        .ToList();

                    cyclesWithEffectiveTimes.AddRange(effectiveTimes);

                    var projectDuration = EmptyEnumerableExtensions.SumOrDefault(effectiveTimes, d => d.GetDuration(endDate)).TotalSeconds;
                    // Downtime is the cycle's scheduled Duration minus its effective seconds.
                    // Example: a Duration of 3 h with 2 h effective gives a downtime of 1 h.
                    pmItem.DowntimeDuration = TimeSpan.FromSeconds(pmItem.Duration.TotalSeconds - projectDuration);
                }

                // рассчитываем продолжительность автоматического режима 
                var intersecArr = cyclesWithEffectiveTimes.Intersection(mmValue)
                    .GroupBy(ss => ss.GetContext("pm"))
                    .Select(gr => new { pm = gr.Key.GetValue<CycleDetailModel>(), values = gr.ToArray() });
                foreach (var intersec in intersecArr)
                {
                    var pmItem = intersec.pm;
                    var intersectionSecondsCount = EmptyEnumerableExtensions.SumOrDefault(intersec.values, d => d.GetDuration(endDate).TotalSeconds);
                    pmItem.WorkOnAutomate = Math.Round((100 * intersectionSecondsCount) / pmItem.Duration.TotalSeconds);
                }

                // считаем время работы
                var intersection = cyclesWithEffectiveTimes.AsEnumerable();
                foreach (var pt in workCenterData)
                {
                    if (pt.Any())
                        intersection = intersection.Intersection(pt);
                }

                var periodsByCycle = intersection.GroupBy(ss => ss.GetContext("pm"))
                    .Select(gr => new { pm = gr.Key.GetValue<CycleDetailModel>(), values = gr.ToArray() });
                foreach (var intersec in periodsByCycle)
                {
                    var pmItem = intersec.pm;
                    // For each piece, the largest double context value is taken, and these values
                    // are averaged without weighting by length: pieces with maxima 10 and 2
                    // average to 6 whatever their durations.
                    var avgSpindleLoad = EmptyEnumerableExtensions.AverageOrDefault(intersec.values, d => EmptyEnumerableExtensions.MaxOrDefault(d.GetContexts<double>(), c => c.Value));
                    pmItem.AvgSpindleLoad = avgSpindleLoad;
                    pmItem.Type = GetCycleAnalysisType(pmItem.ProgramType, avgSpindleLoad);

                    var loadValues = intersec.values
                        .Select(d => new { period = d, value = EmptyEnumerableExtensions.MaxOrDefault(d.GetContexts<double>(), c => c.Value) })
                        .ToArray();
                    // WorkOnLoad is weighted by duration. Example: 600 s at load 12 and 1800 s at
                    // load 3 give 100 * 600 / 2400 = 25. The 1d factor forces floating-point
                    // division.
                    var durationSumWorkOnLoadValues = EmptyEnumerableExtensions.SumOrDefault(loadValues.Where(v => v.value > 5), v => v.period.GetDuration(endDate).TotalSeconds);
                    var durationSumValues = EmptyEnumerableExtensions.SumOrDefault(loadValues, v => v.period.GetDuration(endDate).TotalSeconds);
                    pmItem.WorkOnLoad = 100 * durationSumWorkOnLoadValues / (1d * durationSumValues);
                }
            }

            // A cycle with a null Type keeps null in CyclesDetails but is added to the IdleJob
            // total in CyclesDurations, whose sums are rounded to whole seconds.
            var defaultCycleType = PredefinedCycleAnalysisTypes.IdleJob;

            return new CycleDataItemsModel
            {
                CyclesDetails = cycles.ToArray(),
                CyclesDurations = cycles
                    .GroupBy(m => (m.Type ?? defaultCycleType))
                    .Select(gr => new CycleTypeDurationModel { Name = gr.Key.Name.CurrentValue, Duration = Math.Round(EmptyEnumerableExtensions.SumOrDefault(gr, s => s.Duration.TotalSeconds)) })
                    .ToArray()
            };
        }

        //Данные для построения графиков и гистограмм. Длительности состояний станков в каждом шаге
        public IReadOnlyCollection<StatePeriodDurationModel> GetWorkCenterStatesDataByTimes(long[] workCenterIds,
                                                                                            ShiftsFilter shiftsFilter,
                                                                                            FilterPeriod filterPeriod,
                                                                                            DateTimeOffset startDate,
                                                                                            DateTimeOffset endDate,
                                                                                            FilterPeriodType periodType,
                                                                                            int periodNumber,
                                                                                            CycleAnalizeTimePeriod detailPeriod,
                                                                                            bool buildPrevPeriodData)
        {
            // Unlike the other queries, this one has no early return on an empty id list; the
            // subperiods and their shift segments come from schedulePeriodService.
            workCenterIds = workCenterDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
                .Select(wc => wc.Id)
                .ToArray();

            // The cast to AnalyticSubperiodType converts by numeric value, so the two enums must
            // keep matching values.
            var schedulePeriodData = buildPrevPeriodData
                ? schedulePeriodService.GetSubperiodsWithPreviousPeriod(workCenterIds, startDate, endDate, periodType, periodNumber, (AnalyticSubperiodType)detailPeriod, shiftsFilter)
                : schedulePeriodService.GetSubperiods(workCenterIds, startDate, endDate, periodType, (AnalyticSubperiodType)detailPeriod, shiftsFilter);

            // The range is widened to cover both the requested dates and the shift range, so state
            // records for previous-period subperiods are loaded as well.
            startDate = startDate.Min(schedulePeriodData.ShiftsRange.StartDate);
            endDate = endDate.Max(schedulePeriodData.ShiftsRange.EndDate);

            // Records are sorted before GroupBy, and LINQ to Objects keeps source order inside
            // each group, so each equipment's records stay in start order.
            var machineStateData = Query.All<EquipmentStateRecord>()
                .Where(r => workCenterIds.Contains(r.Equipment.Id))
                .Where(r => r.StartDate < endDate && (r.EndDate == null || r.EndDate > startDate))
                .OrderBy(r => r.StartDate)
                .AsEnumerable()
                .GroupBy(r => r.Equipment)
                .ToDictionary(x => x.Key.Id, x => x);

            var workCenterDatas = schedulePeriodData.WorkCenterData;

            var periodStartFormat = GetPeriodStartFormat(detailPeriod);
            var result = new List<StatePeriodDurationModel>();
            var MachineStateContextName = "MachineState";
            foreach (var wcId in workCenterDatas.Keys)
            {
                // Equipment that has subperiods but no state records produces no rows.
                if (!machineStateData.TryGetValue(wcId, out var wcStateRecords))
                    continue;

                var stateContexts = wcStateRecords
                    .Select(x => new PeriodContext(x.StartDate, x.EndDate, new KeyContext(MachineStateContextName, x.Type)));

                foreach (var subperiodInfo in workCenterDatas[wcId].Subperiods)
                {
                    var shifts = subperiodInfo.ScheduleSegments;
                    // Pieces without the state context fall into the MachineStateType.Undefined
                    // group.
                    var groupsByMachineStates = stateContexts
                        .Intersection(shifts)
                        .GroupBy(x => x.GetSafe<MachineStateType>(MachineStateContextName, MachineStateType.Undefined));

                    foreach (var stateValueGroup in groupsByMachineStates)
                    {
                        var duration = EmptyEnumerableExtensions.SumOrDefault(stateValueGroup, x => x.GetDuration(endDate).TotalSeconds);

                        // One row is produced per equipment, subperiod and state. Rows for
                        // different equipment are not merged, so the same subperiod and state can
                        // appear more than once.
                        var period = new StatePeriodDurationModel
                        {
                            StateType = stateValueGroup.Key,
                            PeriodNumber = subperiodInfo.SubperiodNumber,
                            PeriodStartKey = subperiodInfo.Range.StartDate.ToString(periodStartFormat),
                            PeriodStart = subperiodInfo.Range.StartDate,
                            Duration = duration,
                            IsCurrentPeriod = subperiodInfo.IsPreviousPeriod == false
                        };

                        result.Add(period);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the label format for a subperiod start. Quarter and Month share month-year
        /// labels, Week and Day share day-month labels, so an hour starting at 14:00 on the 5th
        /// reads "05 14:00". Any other value throws NotSupportedException.
        /// </summary>
        public string GetPeriodStartFormat(CycleAnalizeTimePeriod detailPeriod)
        {
            switch (detailPeriod)
            {
                case CycleAnalizeTimePeriod.Quarter:
                    return "MM.yyyy";
                case CycleAnalizeTimePeriod.Month:
                    return "MM.yyyy";
                case CycleAnalizeTimePeriod.Week:
                    return "dd.MM";
                case CycleAnalizeTimePeriod.Day:
                    return "dd.MM";
                case CycleAnalizeTimePeriod.Hour:
                    return "dd HH:mm";
                case CycleAnalizeTimePeriod.Minute:
                    return "HH:mm";
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Only Quarter (3 months) and Week (7 days) assign stepSize; every other case keeps the
        /// value the caller passed. An unlisted value leaves all four ref arguments unchanged. Each
        /// start function converts to local time before aligning, and Quarter aligns to the start
        /// of a month, so a quarter that begins in February covers February to April.
        /// </summary>
        public static void GetPeriodInfo(CycleAnalizeTimePeriod detailPeriod, ref string startFormat, ref Func<PeriodContext, DateTimeOffset> startFunc, ref Func<DateTimeOffset, int, DateTimeOffset> stepFunc, ref int stepSize)
        {
            switch (detailPeriod)
            {
                case CycleAnalizeTimePeriod.Quarter:
                    startFormat = "MM.yyyy";
                    startFunc = pv => pv.StartDate.ToLocalTime().StartOfMonth();
                    stepFunc = (s, c) => s.AddMonths(c);
                    stepSize = 3;
                    break;
                case CycleAnalizeTimePeriod.Month:
                    startFormat = "MM.yyyy";
                    startFunc = pv => pv.StartDate.ToLocalTime().StartOfMonth();
                    stepFunc = (s, c) => s.AddMonths(c);
                    break;
                case CycleAnalizeTimePeriod.Week:
                    startFormat = "dd.MM";
                    startFunc = pv => pv.StartDate.ToLocalTime().StartOfWeek();
                    stepFunc = (s, c) => s.AddDays(c);
                    stepSize = 7;
                    break;
                case CycleAnalizeTimePeriod.Day:
                    startFormat = "dd.MM";
                    startFunc = pv => pv.StartDate.ToLocalTime().StartOfDay();
                    stepFunc = (s, c) => s.AddDays(c);
                    break;
                case CycleAnalizeTimePeriod.Hour:
                    startFormat = "dd HH:mm";
                    startFunc = pv => pv.StartDate.ToLocalTime().StartOfHour();
                    stepFunc = (s, c) => s.AddHours(c);
                    break;
                case CycleAnalizeTimePeriod.Minute:
                    startFormat = "HH:mm";
                    startFunc = pv => pv.StartDate.ToLocalTime().StartOfMinute();
                    stepFunc = (s, c) => s.AddMinutes(c);
                    break;
            }
        }

        public static void GetPreviousPeriod(DateTimeOffset startDate, DateTimeOffset endDate, FilterPeriodType periodType, int periodNumber, out DateTimeOffset prevStartDate, out DateTimeOffset prevEndDate)
        {
            // By default the previous range ends where the current one begins; only WorkWeek moves
            // the end, to two days before the start.
            prevStartDate = startDate;
            prevEndDate = startDate;

            switch (periodType)
            {
                case FilterPeriodType.Month:
                case FilterPeriodType.CurrentMonth:
                    prevStartDate = startDate.AddMonths(-1);
                    break;

                case FilterPeriodType.WorkWeek:
                    prevStartDate = startDate.AddDays(-7);
                    prevEndDate = startDate.AddDays(-2);
                    break;
                case FilterPeriodType.Week:
                case FilterPeriodType.CurrentWeek:
                    prevStartDate = startDate.AddDays(-7);
                    break;

                case FilterPeriodType.Day:
                case FilterPeriodType.Today:
                case FilterPeriodType.Yesterday:
                    prevStartDate = startDate.AddDays(-1);
                    break;

                case FilterPeriodType.CustomPeriod:
                case FilterPeriodType.MinusNDaysWithTime:
                case FilterPeriodType.RelativePeriod:
                    // The previous range has the same length as the current one: 10:00–16:00 gives
                    // 04:00–10:00.
                    prevStartDate = startDate - (endDate - startDate);
                    break;

                case FilterPeriodType.LastNDays:
                    // periodNumber is used as a count here: a value of 7 moves the start back by 7
                    // days.
                    prevStartDate = startDate.AddDays(-periodNumber);
                    break;

                case FilterPeriodType.LastNHours:
                    prevStartDate = startDate.AddHours(-periodNumber);
                    break;

                case FilterPeriodType.LastNMinutes:
                    prevStartDate = startDate.AddMinutes(-periodNumber);
                    break;

                // Shift filters, and any type not listed, leave both dates at startDate, giving an
                // empty range.
                case FilterPeriodType.CurrentShift:
                case FilterPeriodType.PreviousShift:
                case FilterPeriodType.LastSelectedShift:
                    break;
            }
        }

        /// <summary>
        /// Works like the other overload, but it only returns periods whose aligned start has no
        /// match among the aligned starts of data, while still numbering every step. Example: data
        /// on days 1 and 3 over three days returns only day 2, yet periodNumbers holds 0, 1 and 2.
        /// </summary>
        private IEnumerable<PeriodContext> GetAdditionalPeriods(IEnumerable<PeriodContext> data, DateTimeOffset startDate, DateTimeOffset endDate, Func<PeriodContext, DateTimeOffset> startFunc, Func<DateTimeOffset, int, DateTimeOffset> stepFunc, int stepSize, Dictionary<DateTimeOffset, int> periodNumbers)
        {
            periodNumbers.Clear();
            var periods = new List<PeriodContext>();
            var existingGroups = data.GroupBy(ss => startFunc(ss)).Select(gr => gr.Key).ToArray();
            var first = startFunc(new PeriodContext(startDate, startDate));
            int number = 0;

            for (var subperiodStart = first; subperiodStart < endDate; subperiodStart = stepFunc(subperiodStart, stepSize))
            {
                periodNumbers.Add(subperiodStart, number++);
                if (existingGroups.Contains(subperiodStart))
                    continue;
                periods.Add(new PeriodContext(subperiodStart, stepFunc(subperiodStart, stepSize)));
            }

            return periods;
        }

        /// <summary>
        /// One flat row that pairs equipment id and name, program type name, and product id and
        /// name with a ProcessingProgramRecord, a ProcessingProgramRecordItem and a produced count.
        /// </summary>
        private class TmpRecord
        {
            public long workCenterId;
            public string workCenterName;
            public string programTypeName;
            public long productId;
            public string productName;
            public ProcessingProgramRecord pm;
            public ProcessingProgramRecordItem pmi;
            public decimal ProducedCount;
        }
    }
}
