/*
 * Builds a single time-ordered list of machine-state rows, split by shift, for the equipment of
 * the chosen work centers and departments. GetData first fetches the available equipment, then the
 * shift schedule segments and the state records with downtime info for those ids. For each work
 * center it runs the state periods through Intersection with that work center's schedule periods.
 * Each resulting piece becomes one row, or one row per downtime reason when its record carries
 * downtime info.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterStatesByShiftsService
    {
        private readonly IScheduleAnalyticService scheduleAnalyticService;
        private readonly IEquipmentDataService equipmentDataService;
        private readonly EquipmentSummaryService equipmentSummaryService;

        public WorkCenterStatesByShiftsService(
            IScheduleAnalyticService scheduleAnalyticService,
            IEquipmentDataService equipmentDataService,
            EquipmentSummaryService equipmentSummaryService)
        {
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.equipmentDataService = equipmentDataService;
            this.equipmentSummaryService = equipmentSummaryService;
        }

        public WorkCenterStatesByShiftsResult[] GetData(
            WorkCenterStatesByShiftsFilter filter, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Materialized because it is enumerated three times: by the emptiness test, by the id
            // projection and by the per-work-center loop.
            var availableEquipmentIdents = equipmentDataService
                .GetAvailableEquipments<EquipmentIdent>(filter.WorkCenterIds, filter.DepartmentIds)
                .ToArray();

            // With no equipment, neither the schedule service nor the summary service is called.
            if (availableEquipmentIdents.Length == 0)
            {
                return Array.Empty<WorkCenterStatesByShiftsResult>();
            }

            var ids = availableEquipmentIdents
                .Select(workCenter => workCenter.Id)
                .ToArray();

            // The token is checked only here and at the start, before the schedule and state
            // queries. The loop below never observes it.
            cancellationToken.ThrowIfCancellationRequested();

            var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(
                filter.DateTimeFrom, filter.DateTimeUntil, filter.Shifts, null);

            // Keyed by work center id, so ToDictionary throws if the schedule service returns the
            // same id twice. OfType also drops null results of ScheduleShiftPeriodContext.Create.
            var scheduleSegmentsDict = scheduleAnalyticService
                .GetScheduleSegments(ids, scheduleFilter)
                .ToDictionary(
                    x => x.WorkCenterId,
                    x => x.ScheduleSegments
                        .Select(ScheduleShiftPeriodContext.Create)
                        .OfType<PeriodContext>());

            var equipmentStateWithDowntimeInfoRecordModels = equipmentSummaryService
                .GetModelsWithDowntimeInfoWithoutCacheManualGrouping(
                    ids, filter.DateTimeFrom, filter.DateTimeUntil, filter.MachineStateTypes);

            var result = new List<WorkCenterStatesByShiftsResult>();

            foreach (var workCenter in availableEquipmentIdents)
            {
                // A missing key leaves models null, and the next statement treats that the same as
                // an empty list.
                equipmentStateWithDowntimeInfoRecordModels.TryGetValue(workCenter.Id, out var models);

                // Each state record becomes a period over its own start and end. The record is
                // tagged under the key "record" so it can be read back from the pieces after
                // Intersection.
                var dtPeriods = models == null || models.Count == 0
                    ? []
                    : models!.Select(record => new PeriodContext(
                            record.StartDate,
                            record.EndDate,
                            new KeyContext<EquipmentStateWithDowntimeInfoRecordModel>("record", record)));

                if (!scheduleSegmentsDict.TryGetValue(workCenter.Id, out var schedulePeriods))
                {
                    // Without schedule segments, the whole filter range counts as one period. It
                    // is built without any ShiftName, ShiftStart or ShiftEnd keys, unlike the
                    // schedule segments.
                    schedulePeriods = [new PeriodContext(filter.DateTimeFrom, filter.DateTimeUntil)];
                }

                var workCenterAllMachineStateResult = new List<WorkCenterStatesByShiftsResult>();
                // Keeps only pieces whose "record" key resolves to a non-null record, so the
                // null-forgiving read inside the loop relies on this filter.
                var workCenterMachineStateResult = dtPeriods
                    .Intersection(schedulePeriods)
                    .Where(context => context.GetContext("record")?.GetValue<EquipmentStateWithDowntimeInfoRecordModel>() is not null);

                foreach (var item in workCenterMachineStateResult)
                {
                    var machineState = item.GetContext("record")?.GetValue<EquipmentStateWithDowntimeInfoRecordModel>()!;

                    // A piece without a ShiftName key is labelled with the service's
                    // BreakBetweenShiftsName. Missing ShiftStart or ShiftEnd keys leave those
                    // dates null.
                    var shiftName =
                        item.GetContext("ShiftName")?.GetValue<string>() ??
                        scheduleAnalyticService.BreakBetweenShiftsName;
                    var shiftStartDate = item.GetContext("ShiftStart")?.GetValue<DateTimeOffset>();
                    var shiftEndDate = item.GetContext("ShiftEnd")?.GetValue<DateTimeOffset>();
                    
                    // Without downtime info, one row covers the piece, using the piece's own start
                    // and end rather than the record's full span.
                    if (machineState.DowntimeInfo == null)
                    {
                        workCenterAllMachineStateResult.Add(new WorkCenterStatesByShiftsResult
                        {
                            WorkCenterId = workCenter.Id,
                            WorkCenterName = workCenter.Name,
                            ShiftName = shiftName,
                            PeriodStartDate = shiftStartDate,
                            PeriodEndDate = shiftEndDate,
                            MachineStateType = machineState.Type,
                            StateStartDate = item.StartDate,
                            StateEndDate = item.EndDate
                        });
                    }
                    else
                    {
                        // Cloned before Truncate because the same record object can sit in several
                        // pieces, for example when a state spans two shifts. Truncating the shared
                        // object would alter what later pieces see.
                        var equipmentStateWithDowntimeInfoRecordModel = (EquipmentStateWithDowntimeInfoRecordModel)machineState.Clone();
                        // An open piece (null EndDate) is cut at the filter end. For example, a
                        // piece starting 08:00 with no end and DateTimeUntil 12:00 is truncated to
                        // 08:00–12:00.
                        equipmentStateWithDowntimeInfoRecordModel.Truncate(item.StartDate, item.EndDate ?? filter.DateTimeUntil);
                        var reasons = equipmentStateWithDowntimeInfoRecordModel.DowntimeInfo.Reasons;
                        // Emits one row per reason, dated by the reason rather than by the piece.
                        // If the truncated reason list is empty, this piece adds no row at all.
                        foreach (var reason in reasons)
                        {
                            workCenterAllMachineStateResult.Add(new WorkCenterStatesByShiftsResult
                            {
                                WorkCenterId = workCenter.Id,
                                WorkCenterName = workCenter.Name,
                                ShiftName = shiftName,
                                PeriodStartDate = shiftStartDate,
                                PeriodEndDate = shiftEndDate,
                                MachineStateType = equipmentStateWithDowntimeInfoRecordModel.Type,
                                StateStartDate = reason.StartDate,
                                StateEndDate = reason.EndDate,
                                DowntimeReasonName = reason.Reason.Name,
                                DowntimeReasonUserName = reason.User.DisplayName,
                                DowntimeReasonUserSID = reason.User.SID,
                                DowntimeReasonComment = reason.OperatorComment
                            });
                        }
                    }
                }
                
                result.AddRange(workCenterAllMachineStateResult);
            }

            // Rows of all work centers are merged and sorted by state start. OrderBy is stable, so
            // rows with equal starts keep their work-center and insertion order.
            return result
                .OrderBy(item => item.StateStartDate)
                .ToArray();
        }
    }
}
