/*
 * Builds a per-operator report of personal shifts that overlap the window from–until, split by
 * equipment, with how long each equipment spent in each machine state and downtime status during
 * each shift. Shifts are filtered in the database, joined to users and equipment, loaded into
 * memory and grouped by operator. State records and downtime reasons are then loaded only for the
 * equipment found in those shifts. Each record is clipped to its shift's bounds and summed by type
 * or status. Open intervals are closed at nowOrUntil, the earlier of the current time and until.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Reads through the injected database session and user store, and takes the current time from
    /// the injected provider so that open intervals have a fixed end.
    /// </summary>
    public class OperatorPersonalShiftReportService
    {
        private readonly IDatabaseContext dbContext;
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly IUserStore userStore;

        public OperatorPersonalShiftReportService(IDatabaseContext dbContext, IDateTimeOffsetProvider timeProvider, IUserStore userStore)
        {
            this.dbContext = dbContext;
            this.timeProvider = timeProvider;
            this.userStore = userStore;
        }

        /// <summary>
        /// Null or empty id arrays mean no filter on that dimension. The returned array is ordered
        /// by operator display name, and each operator's rows by equipment name.
        /// </summary>
        public OperatorPersonalShiftReportData[] GetData(
            DateTimeOffset from, DateTimeOffset until,
            long[] equipmentIds,
            long[] operatorIds)
        {
            var now = timeProvider.Now;
            // Gives still-open intervals an end that never lies past the requested window. For
            // example, with until at 18:00 and now at 14:00, open shifts and records end at 14:00.
            var nowOrUntil = until < now ? until : now;

            // A shift overlaps when it starts before until and either has no end or ends after
            // from. Both bounds are strict, so with from at 08:00 a shift ending exactly at 08:00
            // is left out.
            var personalShiftsIncompleteQuery = dbContext.Session.Query.All<PersonalShift>()
                .Where(s => s.Start < until && (s.End == null || s.End > from));

            if (equipmentIds != null && equipmentIds.Any())
            {
                personalShiftsIncompleteQuery = personalShiftsIncompleteQuery
                    .Where(s => equipmentIds.Contains(s.Equipment.Id));
            }

            if (operatorIds != null && operatorIds.Any())
            {
                personalShiftsIncompleteQuery = personalShiftsIncompleteQuery
                    .Where(s => operatorIds.Contains(s.Employee.Id));
            }

            // The left joins add the operator's user record and the equipment to each shift.
            // ToArray runs the query, so the grouping below happens in memory.
            var personalShiftDataQuery = personalShiftsIncompleteQuery
                .LeftJoin(userStore.GetUsersQuery<DorsanexUser>(true), left => left.Employee, right => right, (personalShift, user) => new {personalShift, user})
                .LeftJoin(dbContext.Session.Query.All<Equipment>(), left => left.personalShift.Equipment, right => right, (personalShiftAndUser, equipment) => new {personalShiftAndUser.personalShift, personalShiftAndUser.user, equipment})
                .Select(c => new
                {
                    operatorId = c.user.Id,
                    operatorName = c.user.DisplayName,
                    operatorPersonnelNumber = c.user.PersonnelNumber,
                    equipmentId = c.equipment.Id,
                    equipmentName = c.equipment.Name,
                    personalShiftStart = c.personalShift.Start,
                    personalShiftEnd = c.personalShift.End
                }).ToArray();

            // Each row is one shift, so an operator with two shifts on the same equipment gets two
            // entries. Operators are grouped by id, display name and personnel number together.
            var personalShiftData = personalShiftDataQuery
                .GroupBy(c => new Tuple<long, string, string>(c.operatorId, c.operatorName, c.operatorPersonnelNumber))
                .OrderBy(c => c.Key.Item2)
                .Select(c => new OperatorPersonalShiftReportData
                {
                    OperatorId = c.Key.Item1,
                    OperatorName = c.Key.Item2,
                    OperatorPersonnelNumber = c.Key.Item3,
                    ByEquipmentData = c.OrderBy(d => d.equipmentName).Select(
                        d => new OperatorPersonalShiftByEquipmentReportData
                        {
                            EquipmentId = d.equipmentId,
                            EquipmentName = d.equipmentName,
                            PersonalShiftStart = d.personalShiftStart,
                            PersonalShiftEnd = d.personalShiftEnd,
                            PersonalShiftEndOrNow = d.personalShiftEnd ?? nowOrUntil
                        }).ToArray()
                }).ToArray();

            // Restricts the state and downtime queries to equipment that appears in the report. If
            // no shifts matched, this array is empty and both queries match nothing.
            var filteredEquipmentIds =
                personalShiftData.SelectMany(c => c.ByEquipmentData)
                        .Select(c => c.EquipmentId)
                        .Distinct()
                        .ToArray();

            // Uses the same overlap test as the shift query. A missing end date becomes
            // nowOrUntil, so the clipping below compares only non-null values.
            var equipmentStateRecords = dbContext.Session.Query.All<EquipmentStateRecord>()
                .Where(c => filteredEquipmentIds.Contains(c.Equipment.Id))
                .Where(c => c.StartDate < until && (c.EndDate == null || c.EndDate > from))
                .Select(c => new {
                    c.Equipment.Id,
                    c.StartDate,
                    EndDate = c.EndDate != null ? c.EndDate.Value : nowOrUntil,
                    c.Type})
                    .ToArray();

            // Reaches the equipment through each reason's downtime info and record, and uses the
            // same window and open-end handling as the state records.
            var downtimeReasons = dbContext.Session.Query.All<DowntimeReason>()
                .Where(c => filteredEquipmentIds.Contains(c.DowntimeInfo.Record.Equipment.Id))
                .Where(c => c.StartDate < until && (c.EndDate == null || c.EndDate > from))
                .Select(c => new
                {
                    c.StartDate,
                    EndDate = c.EndDate != null ? c.EndDate.Value : nowOrUntil,
                    c.Status,
                    c.DowntimeInfo.Record.Equipment.Id
                }).ToArray();

            foreach (var c in personalShiftData)
            {
                foreach (var equipmentData in c.ByEquipmentData)
                {
                    // Keeps records on this equipment that overlap the shift, then clips them to
                    // the shift. For example, with a shift from 08:00 to 12:00 and a Production
                    // record from 07:00 to 09:30, the clipped span is 08:00 to 09:30, and 1.5
                    // hours is added to Production. A shift with no end is clipped at nowOrUntil.
                    var stateDurations = equipmentStateRecords
                        .Where(c => c.Id == equipmentData.EquipmentId &&
                            c.StartDate < (equipmentData.PersonalShiftEnd.HasValue ? equipmentData.PersonalShiftEnd.Value : nowOrUntil) &&
                            c.EndDate > equipmentData.PersonalShiftStart)
                        .Select(c => new
                        {
                            c.Type,
                            Start = c.StartDate < equipmentData.PersonalShiftStart
                                ? equipmentData.PersonalShiftStart
                                : c.StartDate,
                            End = equipmentData.PersonalShiftEnd.HasValue
                                ? c.EndDate > equipmentData.PersonalShiftEnd.Value
                                    ? equipmentData.PersonalShiftEnd.Value
                                    : c.EndDate
                                : c.EndDate > nowOrUntil
                                    ? nowOrUntil
                                    : c.EndDate
                        })
                        .GroupBy(c => c.Type, c => c.End - c.Start)
                        .ToDictionary(c => c.Key, c => c.Sum(d => d));

                    // A state type with no overlapping record is reported as zero rather than left
                    // out.
                    equipmentData.UndefinedDuration = stateDurations.TryGetValue(MachineStateType.Undefined, out var stateDuration) ? stateDuration : TimeSpan.Zero;
                    equipmentData.ProductionDuration = stateDurations.TryGetValue(MachineStateType.Production, out stateDuration) ? stateDuration : TimeSpan.Zero;
                    equipmentData.EmergencyStopDuration = stateDurations.TryGetValue(MachineStateType.EmergencyStop, out stateDuration) ? stateDuration : TimeSpan.Zero;
                    equipmentData.AdjustmentDuration = stateDurations.TryGetValue(MachineStateType.Adjustment, out stateDuration) ? stateDuration : TimeSpan.Zero;
                    equipmentData.SwitchedOnDuration = stateDurations.TryGetValue(MachineStateType.SwitchedOn, out stateDuration) ? stateDuration : TimeSpan.Zero;
                    equipmentData.SwitchedOffDuration = stateDurations.TryGetValue(MachineStateType.SwitchedOff, out stateDuration) ? stateDuration : TimeSpan.Zero;

                    // Clips downtime reasons exactly as the state records are clipped above, but
                    // groups them by status instead of by machine state type.
                    var downtimeDurations = downtimeReasons
                        .Where(c => c.Id == equipmentData.EquipmentId &&
                            c.StartDate < (equipmentData.PersonalShiftEnd.HasValue ? equipmentData.PersonalShiftEnd.Value : nowOrUntil) &&
                            c.EndDate > equipmentData.PersonalShiftStart)
                        .Select(c => new
                        {
                            c.Status,
                            Start = c.StartDate < equipmentData.PersonalShiftStart
                                ? equipmentData.PersonalShiftStart
                                : c.StartDate,
                            End = equipmentData.PersonalShiftEnd.HasValue
                                ? c.EndDate > equipmentData.PersonalShiftEnd.Value
                                    ? equipmentData.PersonalShiftEnd.Value
                                    : c.EndDate
                                : c.EndDate > nowOrUntil
                                    ? nowOrUntil
                                    : c.EndDate
                        })
                        .GroupBy(c => c.Status, c => c.End - c.Start)
                        .ToDictionary(c => c.Key, c => c.Sum(d => d));

                    // Of the summed statuses, Ignored and Processed are written to the entry, and
                    // a status with no time is reported as zero.
                    equipmentData.IgnoredDowntimeDuration = downtimeDurations.TryGetValue(DowntimeStatus.Ignored, out stateDuration) ? stateDuration : TimeSpan.Zero;
                    equipmentData.ProcessedDowntimeDuration = downtimeDurations.TryGetValue(DowntimeStatus.Processed, out stateDuration) ? stateDuration : TimeSpan.Zero;
                }
            }

            // The entries were changed in place by the loop above, so the returned array holds the
            // filled-in durations.
            return personalShiftData;
        }
    }
}
