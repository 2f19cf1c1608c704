/*
 * Builds, for each available equipment, a breakdown of scheduled shift time into per-job totals,
 * production time and downtime summed by reason. GetData loads the equipment, their schedule
 * segments, one date range widened to cover those segments, machine-state records and job periods.
 * Then, per equipment, it intersects job periods with shift periods, machine-state ranges and
 * reason-tagged stopped periods. Optional maintenance, innovation and adjustment periods are
 * removed from the state ranges and laid over the stopped periods. The results fill
 * JobsWithDowntimeReasonsGroupByEquipmentModel objects whose job entries are created and
 * accumulated both inline and through AddReasonToResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStateByStaffReport;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentStateWithReasonPerEquipmentAndJobService(IEquipmentDataService workCenterDataService,
        IScheduleAnalyticService scheduleAnalyticService,
        EquipmentSummaryService workCenterSummaryService,
        IJobService jobService,
        AnalitycsJobsInfoService analyticsJobsInfoService,
        IDowntimeReasonService downtimeReasonService)
    {
        private readonly IEquipmentDataService workCenterDataService = workCenterDataService;
        private readonly IScheduleAnalyticService scheduleAnalyticService = scheduleAnalyticService;
        private readonly EquipmentSummaryService workCenterSummaryService = workCenterSummaryService;
        private readonly IJobService jobService = jobService;
        private readonly AnalitycsJobsInfoService analyticsJobsInfoService = analyticsJobsInfoService;
        private readonly IDowntimeReasonService downtimeReasonService = downtimeReasonService;
        /// <summary>
        /// Keys for the contexts attached to each PeriodContext, so pieces produced by later
        /// intersections can still be traced back to their source: state type, special period or
        /// downtime reason.
        /// </summary>
        private const string machineStateTypeContext = "machineStateType";
        private const string maintenanceContext = "maintenance";
        private const string innovationContext = "innovation";
        private const string adjustmentContext = "adjustment";
        private const string reasonIdContext = "reasonId";

        /// <summary>
        /// Gets or creates the job entry, then adds the duration to that job's per-reason total.
        /// Repeated reasons accumulate: reason 5 seen with 10 minutes and then 5 minutes ends at 15
        /// minutes.
        /// </summary>
        private void AddReasonToResult(JobsWithDowntimeReasonsGroupByEquipmentModel workCenterResult, long jobId, string jobName, long reasonId, TimeSpan duration)
        {
            if (!workCenterResult.JobsWithDowntimeReasons.TryGetValue(jobId, out var jobResult))
            {
                jobResult = new(jobId, jobName);
                workCenterResult.JobsWithDowntimeReasons[jobId] = jobResult;
            }

            var reasons = jobResult.ReasonDurations;
            // The branch is needed because += through the indexer on a missing key would throw
            // KeyNotFoundException.
            if (reasons.ContainsKey(reasonId))
                reasons[reasonId] += duration;
            else
                reasons[reasonId] = duration;
        }

        public JobsWithDowntimeReasonsGroupByEquipmentModel[] GetData(DepartmentEventFilter filter)
        {
            // The ids of the three system-defined reasons label time that falls inside
            // maintenance, innovation or adjustment periods in the reason loop further down.
            var maintenanceReasonId = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Maintenance).Id;
            var innovationReasonId = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Innovation).Id;
            var adjustmentReasonId = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Adjustment).Id;
            var jobContext = analyticsJobsInfoService.GetContextName();
            var result = new List<JobsWithDowntimeReasonsGroupByEquipmentModel>();
            var departmentIds = filter.Departments;
            var workCenters = workCenterDataService.GetAvailableEquipments<EquipmentOperatorShortModel>(filter.ItemIds?.ToArray(), departmentIds.ToArray()).ToArray();
            var workCenterIds = workCenters.Select(wc => wc.Id).ToArray();
            // With no equipment the method returns an empty array before any schedule, state or
            // job query is made.
            if (!workCenterIds.Any())
                return Array.Empty<JobsWithDowntimeReasonsGroupByEquipmentModel>();
            var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil
                , filter.Shifts, filter.PeriodType?.Id);
            var scheduleSegmentsByWorkCenter = scheduleAnalyticService
                .GetScheduleSegments(workCenterIds, scheduleFilter)
                .ToDictionary(x => x.WorkCenterId, x => x);
            // The range is widened to the earliest segment start and the latest segment end,
            // considering only segments that have a period. For example, periods 06:00–14:00 and
            // 05:00–13:00 give a range of 05:00–14:00. The filter bounds are passed as the
            // fallback.
            var startDate = scheduleSegmentsByWorkCenter.Values.Where(x => x.Period != null).Select(x => x.Period.Start).MinOrDefault(filter.DateTimeOffsetFrom);
            var endDate = scheduleSegmentsByWorkCenter.Values.Where(x => x.Period != null).Select(x => x.Period.End).MaxOrDefault(filter.DateTimeOffsetUntil);
            var stateManuallyGroupByWorkCenter = workCenterSummaryService.GetModelsWithDowntimeInfoWithoutCacheManualGrouping(workCenterIds, startDate, endDate, null, true, false);
            var jobPeriods = analyticsJobsInfoService.GetJobPeriodsInfo(workCenterIds, startDate, endDate);
            foreach (var wc in workCenters)
            {
                // Equipment without state records gets an empty list, so it still appears in the
                // result with its shift and job totals.
                if (!stateManuallyGroupByWorkCenter.TryGetValue(wc.Id, out var machineState))
                    machineState = new List<EquipmentStateWithDowntimeInfoRecordModel>();
                var machineStateTypes = downtimeReasonService.GetDowntimeClassifiedStates(wc.Id);
                // Only records whose type is in this equipment's classified set count as stopped.
                // Their reasons come from DowntimeInfo, or from GetMissedReasonsList when
                // DowntimeInfo is null, and each reason becomes a period tagged with its reason
                // id.
                var stoppedPeriods = machineState.Where(c => machineStateTypes.Contains(c.Type)).SelectMany(c => c.DowntimeInfo?.Reasons ?? c.GetMissedReasonsList())
                    .Select(c => new PeriodContext(c.StartDate, c.EndDate, new KeyContext<long>(reasonIdContext, c.ReasonId))).Completion(startDate, endDate);
                var machineStateRanges = machineState.Select(d => new PeriodContext(d.StartDate, d.EndDate, new KeyContext<MachineStateType>(machineStateTypeContext, d.Type)));
                if (!jobPeriods.TryGetValue(wc.Id, out var jobPeriodContexts))
                {
                    // Without job periods, one period spanning the whole range stands in, so the
                    // intersection with shifts still yields shift time. That time is recorded
                    // under job id 0 when no job info is found.
                    jobPeriodContexts = [new(startDate, endDate)];
                }
                else
                {
                    jobPeriodContexts = jobPeriodContexts.Completion(startDate, endDate).ToArray();
                }
                var scheduleShiftPeriodContexts = scheduleSegmentsByWorkCenter[wc.Id].ScheduleSegments.Select(ScheduleShiftPeriodContext.Create);

                var jobWithDowntimeReasonsGroupByWorkCenter = new JobsWithDowntimeReasonsGroupByEquipmentModel(wc.Id, wc.Name, wc.Description);

                // Each overlap of a job period with a shift adds to that job's TotalDuration. A
                // job spanning several shifts therefore sums across all of them.
                foreach (var scheduleJobShift in jobPeriodContexts.Intersection(scheduleShiftPeriodContexts))
                {
                    var jobInfoContext = scheduleJobShift.GetContext(jobContext);
                    var jobInfo = analyticsJobsInfoService.GetContextValue(jobInfoContext);

                    var jobId = jobInfo?.JobId ?? 0;
                    var jobName = jobInfo?.JobName;
                    if (!jobWithDowntimeReasonsGroupByWorkCenter.JobsWithDowntimeReasons.TryGetValue(jobId, out var jobResult))
                    {
                        jobResult = new(jobId, jobName);
                        jobWithDowntimeReasonsGroupByWorkCenter.JobsWithDowntimeReasons[jobId] = jobResult;
                    }

                    jobResult.TotalDuration += scheduleJobShift.GetDuration(endDate);
                }

                // The equipment total is all shift time, regardless of jobs.
                jobWithDowntimeReasonsGroupByWorkCenter.TotalDuration = scheduleShiftPeriodContexts.Sum(c => c.GetDuration(endDate));


                // Both state ranges and stopped periods are first limited to shift time that also
                // lies inside the job periods, so they carry the job context needed later.
                var machineStateForAnalys = scheduleShiftPeriodContexts.Intersection(jobPeriodContexts).Intersection(machineStateRanges);
                var stoppedPeriodsForAnalys = scheduleShiftPeriodContexts.Intersection(jobPeriodContexts).Intersection(stoppedPeriods).Completion(startDate, endDate);

                #region PeriodSubstraction
                // When ShowJobTypes is null, no special periods are applied and the state and
                // stopped periods stay as intersected above.
                if (filter.ShowJobTypes != null)
                {
                    // Types are handled in the helper's priority order. Each one narrows the
                    // result of the previous one.
                    var allJobTypesByPriority = StateCoverTypeHelper.GetPrioritizedStateCoverTypes(filter.ShowJobTypes);
                    foreach (var type in allJobTypesByPriority)
                    {
                        PeriodContext[] specialStateChanges;
                        switch (type)
                        {
                            case StateCoverType.Maintenance:
                                specialStateChanges = jobService.GetRunningMaintenancePeriods(wc.Id, startDate, endDate).Select(m => new PeriodContext(m.StartTime, m.EndTime, new KeyContext<StartedMaintenancePeriodDto>(maintenanceContext, m))).ToArray();
                                break;
                            case StateCoverType.Innovation:
                                specialStateChanges = jobService.GetRunningInnovationPeriods(wc.Id, startDate, endDate).Select(i => new PeriodContext(i.StartTime, i.EndTime, new KeyContext<StartedInnovationPeriodDto>(innovationContext, i))).ToArray();
                                break;
                            case StateCoverType.Adjustment:
                                specialStateChanges = jobService.GetRunningProductionPeriods(wc.Id, startDate, endDate, ProductionType.Adjustment).Select(i => new PeriodContext(i.StartTime, i.EndTime, new KeyContext<StartedProductionPeriodDto>(adjustmentContext, i))).ToArray();
                                break;
                            default:
                                // Cover types other than these three are skipped without touching
                                // either sequence.
                                continue;
                        }

                        // Removing special periods from the state ranges keeps, for example,
                        // production during maintenance out of ProductionDuration. The completed
                        // special periods are then intersected with the stopped periods, which
                        // gives the pieces the special context that the reason loop checks.
                        machineStateForAnalys = machineStateForAnalys.Substraction(specialStateChanges, startDate, endDate);
                        specialStateChanges = specialStateChanges.Completion(startDate, endDate).ToArray();
                        stoppedPeriodsForAnalys = stoppedPeriodsForAnalys.Intersection(specialStateChanges);
                    }
                }
                #endregion

                // Only pieces tagged as Production count. Their durations are measured with the
                // filter's upper bound rather than the widened endDate.
                jobWithDowntimeReasonsGroupByWorkCenter.ProductionDuration = machineStateForAnalys.Where(c => c.GetContext(machineStateTypeContext).GetValue<MachineStateType>() == MachineStateType.Production).Sum(c => c.GetDuration(filter.DateTimeOffsetUntil));

                foreach (var stoppedOrAdjust in stoppedPeriodsForAnalys)
                {
                    var jobInfoContext = stoppedOrAdjust.GetContext(jobContext);
                    var jobInfo = analyticsJobsInfoService.GetContextValue(jobInfoContext);
                    var jobId = jobInfo?.JobId ?? 0;
                    // The value -1 marks pieces with none of the four contexts, which are skipped
                    // and so add no reason time.
                    var reasonId = -1L;
                    // The order of checks sets precedence: maintenance, then innovation, then
                    // adjustment, then the record's own reason. A piece inside both a maintenance
                    // period and downtime reason 7 counts only under the maintenance reason.
                    if (stoppedOrAdjust.HasContext(maintenanceContext))
                    {
                        reasonId = maintenanceReasonId;
                        // Maintenance time is keyed by the maintenance period's Id instead of the
                        // job id, while the name still comes from the job info.
                        jobId = stoppedOrAdjust.GetSafe<StartedMaintenancePeriodDto>(maintenanceContext).Id;
                    }
                    else if (stoppedOrAdjust.HasContext(innovationContext))
                    {
                        reasonId = innovationReasonId;
                    }
                    else if (stoppedOrAdjust.HasContext(adjustmentContext))
                    {
                        reasonId = adjustmentReasonId;
                    }
                    else if (stoppedOrAdjust.HasContext(reasonIdContext))
                    {
                        reasonId = stoppedOrAdjust.GetContext(reasonIdContext).GetValue<long>();
                    }
                    if (reasonId != -1)
                    {
                        AddReasonToResult(jobWithDowntimeReasonsGroupByWorkCenter, jobId, jobInfo?.JobName, reasonId, stoppedOrAdjust.GetDuration(filter.DateTimeOffsetUntil));
                    }
                }

                // Production time is assigned per entry by matching each Production piece's
                // resolved job id, with 0 for none, against the entry's JobId. This scans every
                // state piece once per entry.
                foreach (var jobInfo in jobWithDowntimeReasonsGroupByWorkCenter.JobsWithDowntimeReasons)
                {
                    var jobProductionDuration = machineStateForAnalys
                        .Where(c => c.GetContext(machineStateTypeContext).GetValue<MachineStateType>() == MachineStateType.Production)
                        .Where(c => (analyticsJobsInfoService.GetContextValue(c.GetContext(jobContext))?.JobId ?? 0) == jobInfo.Value.JobId)
                        .Sum(c => c.GetDuration(filter.DateTimeOffsetUntil));
                    jobInfo.Value.ProductionDuration = jobProductionDuration;
                }
                result.Add(jobWithDowntimeReasonsGroupByWorkCenter);
            }

            return result.ToArray();
        }
    }

    /// <summary>
    /// One row per equipment: identity fields, total shift time, production time and job entries.
    /// </summary>
    public class JobsWithDowntimeReasonsGroupByEquipmentModel(long equipmentId, string equipmentName, string equipmentDescription)
    {
        public long EquipmentId { get; private set; } = equipmentId;
        public string EquipmentName { get; private set; } = equipmentName;
        public string EquipmentDescription { get; private set; } = equipmentDescription;

        public TimeSpan TotalDuration { get; set; }
        public TimeSpan ProductionDuration { get; set; }
        /// <summary>
        /// Keys are job ids, 0 for time with no resolved job, or maintenance period ids taken from
        /// the reason loop.
        /// </summary>
        public Dictionary<long, JobWithDowntimeReasonsModel> JobsWithDowntimeReasons { get; set; } = new();
    }

    /// <summary>
    /// Per-job figures: shift time, production time and ReasonDurations, which maps reason id to
    /// the summed downtime.
    /// </summary>
    public class JobWithDowntimeReasonsModel(long jobId, string jobName)
    {
        public long JobId { get; private set; } = jobId;
        public string JobName { get; private set; } = jobName;

        public TimeSpan ProductionDuration { get; set; }
        public TimeSpan TotalDuration { get; set; }
        public Dictionary<long, TimeSpan> ReasonDurations { get; set; } = new Dictionary<long, TimeSpan>();
    }
}
