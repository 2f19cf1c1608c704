/*
 * Turns a set of equipment ids into schedule time ranges, one result per group of equipment that
 * shares a schedule. The schedule service first groups the ids by common schedule. Each group then
 * yields one EquipmentWithSchedule. When whole shifts are requested, its ranges come from
 * date-time segments. Otherwise they come from the schedule intervals of the group's first member,
 * optionally filtered by shift. An empty id array returns an empty array without calling the
 * service at all.
 */
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ScheduleServiceExtensions
{
    /// <summary>
    /// shiftIds is handled differently in the two branches. In whole-shift mode it is passed to the
    /// service unchanged. Otherwise an empty array means every interval is kept.
    /// </summary>
    public static EquipmentWithSchedule[] GetEquipmentsShiftsPeriods(
        this IScheduleService scheduleService,
        long[] equipmentIds, long[] shiftIds, DateTimeOffset start,
        DateTimeOffset end, bool considerWholeShift)
    {
        // With no equipment ids, no grouping or schedule query is made.
        return equipmentIds.Length == 0
            ? Array.Empty<EquipmentWithSchedule>()
            : scheduleService
                .GroupByCommonSchedule(equipmentIds)
                .Select(group =>
                    {
                        // Whole-shift mode asks for segments of this group's equipment and takes
                        // the first entry's periods, since the group shares one schedule.
                        if (considerWholeShift)
                        {
                            var equipmentWithScheduleShiftsPeriods =
                                scheduleService.GetEquipmentsDateTimeSegments(
                                    group.ToArray(), shiftIds, start, end,
                                    considerWholeShift, false);
                            // First requires the segment result to hold at least one entry. The
                            // Schedule here is a deferred Select without ToArray, so its
                            // projection runs again each time Schedule is enumerated.
                            return new EquipmentWithSchedule()
                            {
                                EquipmentIds = group,
                                Schedule = equipmentWithScheduleShiftsPeriods
                                    .First().Value
                                    .Select(i => new DateTimeRange
                                    {
                                        Start = i.StartDate,
                                        Stop = i.EndDate
                                    })
                            };
                        }
                        else
                        {
                            // Only the group's first id is queried. The result is assigned to
                            // every id in the group because grouping put them under a common
                            // schedule.
                            IEnumerable<ScheduleIntervalModel> scheduleIntervalModel = scheduleService.GetSchedule(
                                ScheduleOwnerType.Equipment, group.First(), start, end, true).Intervals;
                            // A non-empty shiftIds narrows the intervals by ShiftId. For example,
                            // with shiftIds {2}, an interval of shift 2 is kept and one of shift 5
                            // is dropped.
                            if (shiftIds.Any())
                                scheduleIntervalModel = scheduleIntervalModel.Where(i => i.ShiftId.In(shiftIds));
                            // ToArray runs the filter and the projection once, so the ranges are
                            // fixed when the result is returned.
                            return new EquipmentWithSchedule
                            {
                                EquipmentIds = group,
                                Schedule = scheduleIntervalModel
                                    .Select(i => new DateTimeRange
                                    {
                                        Start = i.Start,
                                        Stop = i.End
                                    })
                                    .ToArray()
                            };
                        }
                    }
                )
                .ToArray();
    }
}
