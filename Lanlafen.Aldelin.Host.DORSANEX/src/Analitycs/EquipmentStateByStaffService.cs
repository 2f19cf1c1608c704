/*
 * Builds the rows of an equipment state report broken down by staff (operators or foremen) for a
 * chosen set of equipment and a time range. GetData first collects the equipment IDs and the staff
 * shift periods for the chosen role. It then loads state records with their downtime reasons, job
 * periods, schedule shifts and produced quantities, each keyed by equipment ID. For each piece of
 * equipment it intersects these period sets, after splitting the range at day boundaries, and
 * turns every resulting period into one flat report row. The staff, state, job and output data
 * travel inside each period as contexts stored under the string keys declared at the top of the
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts.Data;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    /// <summary>
    /// Сервис отображения сводки о конечном состоянии станка строитель отчета <see cref="EquipmentStateByStaffReport"/>.
    /// </summary>
    public class EquipmentStateByStaffService
    {
        /// <summary>
        /// Key under which both staff shift helpers store the staff part of a period; the
        /// row-building loop reads it back from each intersected period.
        /// </summary>
        private const string personalShiftKey = "personnelShift";

        /// <summary>
        /// Key under which machine state periods carry their report data; the loop reads it without
        /// a null check, so every resulting period is expected to hold one.
        /// </summary>
        private const string stateKey = "state";

        /// <summary>
        /// This class only reads this key; product code, name and description for a row come from
        /// whatever context the job periods placed under it.
        /// </summary>
        private const string orderKey = "job";

        /// <summary>
        /// Read back as a Quantity to fill the row's Quantity; a missing context gives zero.
        /// </summary>
        private const string outputKey = "output";

        private readonly IEquipmentDataService workCenterDataService;

        private readonly IScheduleAnalyticService scheduleAnalyticService;

        private readonly AnalitycsJobsInfoService analitycsJobsInfoService;

        private readonly AnalyticsProductionCalculator analitycsProductionCalculator;

        private readonly IUserStore userStore;

        /// <summary>
        /// Only stores its dependencies; no check or work is done here.
        /// </summary>
        public EquipmentStateByStaffService(
            IEquipmentDataService workCenterDataService,
            IScheduleAnalyticService scheduleAnalyticService,
            AnalitycsJobsInfoService analitycsJobsInfoService,
            AnalyticsProductionCalculator analitycsProductionCalculator,
            IUserStore userStore)
        {
            this.workCenterDataService = workCenterDataService;
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.analitycsJobsInfoService = analitycsJobsInfoService;
            this.analitycsProductionCalculator = analitycsProductionCalculator;
            this.userStore = userStore;
        }

        /// <summary>
        /// Получить данные отчета "Сводка о конечном состоянии станка" <see cref="EquipmentStateByStaffReport"/>.
        /// </summary>
        /// <param name="workCenterIds">Идентификаторы станков. Если массив пуст - фильтр не применяется.</param>
        /// <param name="departmentIds">Идентификаторы участков. Если массив пуст - фильтр не применяется.</param>
        /// <param name="userIds">Идентификаторы операторов. Если массив пуст - фильтр не применяется.</param>
        /// <param name="staffRole">Персонал.</param>
        /// <param name="startDate">Начало периода.</param>
        /// <param name="endDate">Конец периода.</param>
        /// <param name="outputCalcOptions">Настройки расчета количества выпущенной продукции</param>
        public IEnumerable<EquipmentStateByStaffReport.EquipmentStateByStaffData> GetData(
            long[] workCenterIds,
            long[] departmentIds,
            long[] userIds,
            EquipmentStaffRole staffRole,
            DateTimeOffset startDate,
            DateTimeOffset endDate,
            OutputCalcOptions outputCalcOptions = null)
        {
            // A null filter is treated as empty, so the Any() call below cannot fail on it.
            userIds = userIds ?? Array.Empty<long>();

            var usersQuery = userStore.GetUsersQuery<DorsanexUser>();

            // With explicit IDs, the user query is narrowed, and that narrowed query later limits
            // which staff shifts survive the join.
            if (userIds.Any())
            {
                usersQuery = usersQuery
                    .Where(u => userIds.Contains(u.Id));
            }
            else
            {
                // With no IDs, the filter is replaced by every user ID from the store, because the
                // production calculator receives userIds as-is and needs the full list rather than
                // an empty one.
                userIds = [.. usersQuery.Select(u => u.Id)];
            }

            // Only the equipment returned here appears in the report; every dictionary lookup and
            // the main loop are keyed by these IDs.
            var completedWorkCenterIds = workCenterDataService
                .GetAvailableEquipments<EquipmentThinModel>(workCenterIds, departmentIds)
                .Select(wc => wc.Id)
                .ToArray();

            Dictionary<long, PeriodContext[]> personalShiftsByWorkCenterId;
            // Both supported roles yield the same shape, a dictionary from equipment ID to sorted
            // periods tagged with personalShiftKey, so the rest of the method does not depend on
            // the role.
            switch (staffRole)
            {
                case EquipmentStaffRole.Operator:
                    personalShiftsByWorkCenterId = GetOperatorsPersonalShifts(usersQuery, completedWorkCenterIds, startDate, endDate);
                    break;
                case EquipmentStaffRole.Foreman:
                    personalShiftsByWorkCenterId = GetMastersPersonalShifts(usersQuery, completedWorkCenterIds, startDate, endDate);
                    break;
                case EquipmentStaffRole.Mechanic:
                    throw new NotImplementedException();
                default:
                    throw new NotSupportedException();
            }

            // Keeps records that overlap the requested range; an open record (null EndDate) counts
            // as still running. Example: a record from 08:00 to 10:00 against a range of 09:00 to
            // 12:00 passes (08:00 < 12:00 and 10:00 > 09:00), while one ending exactly at
            // startDate is dropped.
            var records = Query.All<EquipmentStateRecord>()
                .Where(r =>
                    completedWorkCenterIds.Contains(r.Equipment.Id)

                    // условие перекрытия
                    && r.StartDate < endDate
                    && ((r.EndDate == null || r.EndDate > startDate)));

            var workCenters = Query
                .All<Equipment>();

            // An inner join that adds the equipment name, inventory number and description to each
            // state record.
            var leftJoin = records
                .Join(
                    workCenters,
                    r => r.Equipment,
                    wc => wc,
                    (r, wc) => new
                    {
                        record = r,
                        workCenterName = wc.Name,
                        inventoryNumber = wc.InventoryNumber,
                        workCenterDescription = wc.Description
                    });

            var downtimeIntervals = Query.All<DowntimeInfo>();

            // A left join, so a state record with no downtime info still gives a row; one with
            // several downtime infos gives one row per info.
            var leftJoin2 = leftJoin.LeftJoin(
                downtimeIntervals,
                ss => ss.record,
                di => di.Record,
                (ss, di) => new
                {
                    ss.record,
                    ss.workCenterName,
                    ss.inventoryNumber,
                    ss.workCenterDescription,
                    downtimeInfoId = di.Id,
                });

            var reasons = Query.All<DowntimeReason>();

            // Each reason attached to the downtime info becomes a separate row carrying its own
            // start and end, so one downtime can split into several reason intervals.
            var leftJoin3 = leftJoin2.LeftJoin(
                reasons,
                ss => ss.downtimeInfoId,
                dr => dr.DowntimeInfo.Id,
                (ss, dr) => new
                {
                    ss.record,
                    ss.workCenterName,
                    ss.inventoryNumber,
                    ss.workCenterDescription,
                    reason = dr
                });

            var bookReasons = Query.All<ReferenceBookReasonsOfDowntime>();

            // Pulls the human-readable reason name from the reference book; rows without a reason
            // keep a null name, which becomes an empty string below.
            var leftJoin4 = leftJoin3.LeftJoin(
                bookReasons,
                ss => ss.reason.Reason,
                r => r,
                (ss, r) => new
                {
                    ss.record,
                    ss.workCenterName,
                    ss.inventoryNumber,
                    ss.workCenterDescription,
                    ss.reason,
                    reasonName = r.Name
                });

            // Materialises the query and groups rows by equipment ID. A reason's own interval
            // takes precedence over the record's. Example: a record open from 08:00 with a reason
            // from 09:00 to 09:30 becomes a 09:00–09:30 period, and without a reason it runs from
            // 08:00 to endDate. The periods are sorted by start and wrapped under stateKey.
            var machineStateByWorkCenter = leftJoin4
               .AsEnumerable()
               .GroupBy(ss => ss.record.Equipment.Id)
               .ToDictionary(gr => gr.Key, gr =>
                   gr
                       .Select(ss => new EquipmentStateByStaffReport.EquipmentStateByStaffData
                       {
                           MachineState = ss.record.Type,
                           Equipment = ss.workCenterName,
                           EquipmentId = gr.Key,
                           EquipmentCode = ss.workCenterName,
                           EquipmentInventoryNumber = ss.inventoryNumber,
                           EquipmentDescription = ss.workCenterDescription,
                           Start = ss.reason?.StartDate ?? ss.record.StartDate,
                           End = ss.reason?.EndDate ?? ss.record.EndDate ?? endDate,
                           DowntimeReason = ss.reasonName ?? "",
                       })
                       .OrderBy(ss => ss.Start)
                       .Select(ss => new PeriodContext(
                           ss.Start,
                           ss.End,
                           new KeyContext<EquipmentStateByStaffReport.EquipmentStateByStaffData>(
                               stateKey,
                               ss))
                       )
                       .ToArray()
               );

            // Job periods per equipment for the same range; they are merged into the coverage
            // below.
            var jobInfoByWorkCenter = analitycsJobsInfoService
                .GetJobPeriodsInfo(completedWorkCenterIds, startDate, endDate);

            // Passes every known shift name ID, so the schedule segments are not narrowed by shift
            // type.
            var scheduleShiftFilter = new ScheduleFilter
            {
                Period = new TimePeriod(startDate, endDate),
                // фильтрация по типам смен
                ShiftNameIds = Query.All<ShiftName>()
                    .Select(x => x.Id)
                    .ToArray(),
            };

            // Each equipment's schedule segments become shift period contexts; the shift name for
            // a row is later read back from these.
            var shiftPeriodsByWorkCenter = scheduleAnalyticService
                .GetScheduleSegments(completedWorkCenterIds, scheduleShiftFilter)
                .ToDictionary(
                    x => x.WorkCenterId,
                    x => x.ScheduleSegments.Select(ScheduleShiftPeriodContext.Create));

            // Produced quantities per equipment, limited to the user IDs resolved above.
            var producedQuantityByWorkCenter = analitycsProductionCalculator
                .GetProducedQuantity(startDate, endDate, userIds, completedWorkCenterIds, outputCalcOptions);

            var result = new List<EquipmentStateByStaffReport.EquipmentStateByStaffData>();

            // Missing entries in any source become empty sequences, so the merge below needs no
            // null checks.
            foreach (var wcId in completedWorkCenterIds)
            {
                if (!personalShiftsByWorkCenterId.TryGetValue(wcId, out var wcPersonalShifts))
                {
                    wcPersonalShifts = Array.Empty<PeriodContext>();
                }

                if (!machineStateByWorkCenter.TryGetValue(wcId, out var wcMachineStates))
                {
                    wcMachineStates = Array.Empty<PeriodContext>();
                }

                if (!jobInfoByWorkCenter.TryGetValue(wcId, out var wcJobs))
                {
                    wcJobs = Array.Empty<PeriodContext>();
                }

                if (!shiftPeriodsByWorkCenter.TryGetValue(wcId, out var wcShifts))
                {
                    wcShifts = Array.Empty<ScheduleShiftPeriodContext>();
                }

                // The starting coverage is a single period spanning the whole requested range.
                IEnumerable<PeriodContext> wcPeriodContexts =
                [
                    new PeriodContext(startDate, endDate)
                ];

                // The range is split at midnights when it is longer than a day or crosses a
                // calendar day, so no row straddles two days.
                if (endDate - startDate > TimeSpan.FromDays(1) ||
                    endDate.StartOfDay() != startDate.StartOfDay())
                {
                    var start = startDate.StartOfDay();

                    // The points are the start of each day counted from startDate's day, plus
                    // endDate's day start. Example: 10:00 on day 1 to 14:00 on day 3 gives
                    // (end-start).Days = 2, so Range(0, 3) yields midnights of days 1, 2 and 3,
                    // and the extra day-3 midnight is a repeat.
                    IEnumerable<DateTimeOffset> points = [
                        ..Enumerable
                            .Range(0, (endDate - startDate).Days + 1)
                            .Select(d => start.AddDays(d)),
                        endDate.StartOfDay()
                    ];

                    // Removes the repeated midnight that arises when the last generated day equals
                    // endDate's day.
                    points = points.Distinct();

                    wcPeriodContexts = wcPeriodContexts.SplitByPoints(points);
                }

                // Machine states are intersected directly, while staff, job and schedule shift
                // periods first go through Completion over the report bounds. After this, each
                // period can carry state, staff, job and shift contexts side by side.
                var coverage = wcPeriodContexts
                    .Intersection(wcMachineStates)
                    .Intersection(wcPersonalShifts.Completion(startDate, endDate))
                    .Intersection(wcJobs.Completion(startDate, endDate))
                    .Intersection(wcShifts.Completion(startDate, endDate))
                    .ToArray()
                    .ToArray();

                // Produced quantities are attached to the coverage periods;
                // QuantitySumPeriodContext adds a quantity onto one already present instead of
                // replacing it.
                if (producedQuantityByWorkCenter.TryGetValue(wcId, out var producedQuantity))
                {
                    coverage
                        .Attach(
                            producedQuantity,
                            new QuantitySumPeriodContext());
                }

                foreach (var periodContext in coverage)
                {
                    // Read without a null check, unlike the three contexts below, which may be
                    // absent.
                    var machineState = periodContext
                        .GetContext(stateKey)
                        .GetValue<EquipmentStateByStaffReport.EquipmentStateByStaffData>();
                    var personalShift = periodContext
                        .GetContext(personalShiftKey)
                    ?.GetValue<EquipmentStateByStaffReport.EquipmentStateByStaffData>();
                    var jobInfo = periodContext
                        .GetContext(orderKey)
                    ?.GetValue<EquipmentStateByStaffReport.EquipmentStateByStaffData>();
                    var producedQuantityValue = periodContext
                        .GetContext(outputKey)
                    ?.GetValue<Quantity>();

                    // The shift name comes from the schedule shift context merged into the period.
                    var shiftName = ScheduleShiftPeriodContext.GetShiftName(periodContext);


                    // Extra fields from the state, staff and job contexts are combined; Union
                    // drops only pairs that match on both key and value.
                    IEnumerable<KeyValuePair<string, string>> extraFields = machineState.ExtraFields
                        .AsEnumerable()
                        .Union(personalShift?.ExtraFields.AsEnumerable() ?? Array.Empty<KeyValuePair<string, string>>());

                    extraFields = extraFields
                        .Union(jobInfo?.ExtraFields.AsEnumerable() ?? Array.Empty<KeyValuePair<string, string>>());

                    // Each intersected period becomes one row. An open period ends at endDate, and
                    // the duration is measured against the same bound.
                    result
                        .Add(new EquipmentStateByStaffReport.EquipmentStateByStaffData
                        {
                            Date = periodContext.StartDate,
                            Start = periodContext.StartDate,
                            End = periodContext.EndDate ?? endDate,
                            Duration = periodContext
                                .GetDuration(endDate),

                            MachineState = machineState.MachineState,

                            Equipment = machineState.Equipment,
                            EquipmentId = machineState.EquipmentId,
                            EquipmentCode = machineState.EquipmentCode,
                            EquipmentInventoryNumber = machineState.EquipmentInventoryNumber,
                            EquipmentDescription = machineState.EquipmentDescription,

                            DowntimeReason = machineState.DowntimeReason ?? "",

                            ProductCode = jobInfo?.ProductCode ?? "",
                            ProductName = jobInfo?.ProductName ?? "",
                            ProductDescription = jobInfo?.ProductDescription ?? "",

                            StaffId = personalShift?.StaffId ?? 0,
                            StaffName = personalShift?.StaffName ?? "",
                            StaffPersonnelNumber = personalShift?.StaffPersonnelNumber ?? "",
                            StaffRole = personalShift?.StaffRole ?? staffRole,

                            Shift = shiftName,

                            Quantity = producedQuantityValue != null
                                ? producedQuantityValue.Accepted
                                    + producedQuantityValue.Undefined
                                    + producedQuantityValue.Rejected
                                : decimal.Zero,

                            ExtraFields = extraFields
                                .ToDictionary(ss => ss.Key, ss => ss.Value),
                        });
                }
            }

            // Rows from all equipment are merged and ordered by start time across the whole
            // report.
            return
                result
                    .OrderBy(d => d.Start);
        }

        /// <summary>
        /// Loads operator shifts on the given equipment that overlap the range, using the same
        /// overlap rule as the state records. The inner join against the possibly filtered user
        /// query drops shifts of users outside the filter. Open shifts end at endDate. Equipment
        /// without a surviving shift has no entry, and the caller substitutes an empty array.
        /// </summary>
        private Dictionary<long, PeriodContext[]> GetOperatorsPersonalShifts(
            IQueryable<DorsanexUser> users,
            long[] workCenterIds,
            DateTimeOffset startDate,
            DateTimeOffset endDate)
        {
            var operatorShifts = Query.All<PersonalShift>()
                .Where(ps => workCenterIds.Contains(ps.Equipment.Id))
                .Where(ps => ps.Start < endDate
                    && (ps.End == null || ps.End > startDate));

            // An inner join that supplies the user's ID, display name and personnel number for
            // each shift.
            var leftJoin = operatorShifts
                .Join(
                    users,
                    ps => ps.Employee.Id,
                    u => u.Id,
                    (ps, u) => new
                    {
                        shift = ps,
                        userId = u.Id,
                        userName = u.DisplayName,
                        userPersonnelNumber = u.PersonnelNumber,
                    });


            // Periods are sorted by shift start within each equipment group and tagged with
            // personalShiftKey and the Operator role.
            return leftJoin
              .AsEnumerable()
              .GroupBy(ss => ss.shift.Equipment.Id)
              .ToDictionary(
                  gr => gr.Key,
                  gr => gr
                    .OrderBy(ss => ss.shift.Start)
                    .Select(ss => new EquipmentStateByStaffReport.EquipmentStateByStaffData
                    {
                        Start = ss.shift.Start,
                        End = ss.shift.End ?? endDate,
                        StaffId = ss.userId,
                        StaffName = ss.userName,
                        StaffPersonnelNumber = ss.userPersonnelNumber,
                        StaffRole = EquipmentStaffRole.Operator,
                    })
                    .Select(ss => new PeriodContext(
                            ss.Start,
                            ss.End,
                            new KeyContext<EquipmentStateByStaffReport.EquipmentStateByStaffData>(
                                personalShiftKey,
                                ss))
                    )
                    .ToArray()
              );
        }

        /// <summary>
        /// Same as the operator version but built from master registrations and tagged with the
        /// Foreman role. Both store under personalShiftKey, so the rest of GetData treats them the
        /// same.
        /// </summary>
        private Dictionary<long, PeriodContext[]> GetMastersPersonalShifts(
            IQueryable<DorsanexUser> users,
            long[] workCenterIds,
            DateTimeOffset startDate,
            DateTimeOffset endDate)
        {
            // Foreman shifts are linked through WorkCenter and Foreman rather than Equipment and
            // Employee; the overlap test matches the operator version.
            var masterRegistrations = Query.All<ForemanShift>()
                .Where(mr => workCenterIds.Contains(mr.WorkCenter.Id))
                .Where(mr => mr.Start < endDate
                    && (mr.End == null || mr.End > startDate));

            var leftJoin = masterRegistrations
                .Join(
                    users,
                    mr => mr.Foreman.Id,
                    u => u.Id,
                    (mr, u) => new
                    {
                        shift = mr,
                        userId = u.Id,
                        userName = u.DisplayName,
                        userPersonnelNumber = u.PersonnelNumber,
                    });

            return leftJoin
              .AsEnumerable()
              .GroupBy(ss => ss.shift.WorkCenter.Id)
              .ToDictionary(
                  gr => gr.Key,
                  gr => gr
                    .OrderBy(ss => ss.shift.Start)
                    .Select(ss => new EquipmentStateByStaffReport.EquipmentStateByStaffData
                    {
                        Start = ss.shift.Start,
                        End = ss.shift.End ?? endDate,
                        StaffId = ss.userId,
                        StaffName = ss.userName,
                        StaffPersonnelNumber = ss.userPersonnelNumber,
                        StaffRole = EquipmentStaffRole.Foreman,
                    })
                    .Select(ss => new PeriodContext(
                            ss.Start,
                            ss.End,
                            new KeyContext<EquipmentStateByStaffReport.EquipmentStateByStaffData>(
                                personalShiftKey,
                                ss))
                    )
                    .ToArray()
              );
        }


        /// <summary>
        /// Класс для аггрегации сумм выпуска.
        /// </summary>
        private class QuantitySumPeriodContext : PeriodContextAttachResolver
        {
            /// <summary>
            /// When the incoming context is a Quantity and the period already holds a context under
            /// the same key, the two are added and the stored context is replaced in place. Any
            /// other combination is left to the base resolver.
            /// </summary>
            public override void Resolve(
                PeriodContext periodContext,
                PeriodContext attachedContext,
                KeyContext keyContext,
                string newKeyContextValue)
            {
                if (keyContext.Context is not Quantity quantity
                    || periodContext.GetContext(keyContext.Key) is not KeyContext keyContextToMutate)
                {
                    base.Resolve(periodContext, attachedContext, keyContext, newKeyContextValue);
                    return;
                }

                // A stored context with no value counts as a zero quantity, so the first attached
                // amount is simply copied into it.
                var quantityToMutate = keyContextToMutate.GetValue<Quantity>() ?? new Quantity(0, 0, 0);

                var newQuantity = quantityToMutate + quantity;

                keyContextToMutate.Context = newQuantity;
            }
        }
    }
}
