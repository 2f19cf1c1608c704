/*
 * Computes, for each schedule, which shift and break contain a given moment and when that
 * situation next changes. Shifts and breaks count as active on the half-open span from Start to
 * End. The End of the result is the next boundary. Inside a break it is the break's end. During
 * work it is the next break's start or the shift's end. Between shifts it is the next shift's
 * start.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Поставщик текущего состояния расписаний.
/// </summary>
public class ScheduleStateProvider
{
    private readonly IDatabaseContext dbContext;

    public ScheduleStateProvider(IDatabaseContext dbContext)
    {
        this.dbContext = dbContext;
    }

    public ScheduleState GetCurrentScheduleState(long scheduleId, DateTimeOffset timestamp)
    {
        var shift = dbContext.Session.Query.All<ScheduleShift>()
            .Where(x => x.Schedule.Id == scheduleId)
            .Where(x => x.Start <= timestamp && x.End > timestamp)
            .FirstOrDefault();
        // For a shift 08:00–17:00 with a break 12:00–13:00, End is 12:00 at 10:00, 13:00 at 12:30,
        // and 17:00 at 13:30.
        if (shift != null) {
            // Breaks are sorted by Start so that the first break after the moment is the nearest
            // one.
            var breaks = shift.Breaks.OrderBy(x => x.Start).ToArray();
            var break_ = breaks.FirstOrDefault(x => x.Start <= timestamp && x.End > timestamp);
            if (break_ != null) {
                return new ScheduleState {
                    ScheduleId = scheduleId,
                    Timestamp = timestamp,
                    End = break_.End,
                    Shift = new ShiftInfo {
                        Id = shift.Id,
                        ShiftNameId = shift.ShiftName.Id,
                        ShiftName = shift.ShiftName.Name,
                        ShiftColor = shift.ShiftName.Color,
                    },
                    Break = new BreakInfo {
                        Id = break_.Id,
                        BreakNameId = break_.ShiftBreakName.Id,
                        BreakName = break_.ShiftBreakName.Name,
                        BreakColor = break_.ShiftBreakName.Color,
                    },
                };
            } else {
                var nextBreak = breaks.FirstOrDefault(x => x.Start > timestamp);
                return new ScheduleState {
                    ScheduleId = scheduleId,
                    Timestamp = timestamp,
                    End = nextBreak?.Start ?? shift.End,
                    Shift = new ShiftInfo {
                        Id = shift.Id,
                        ShiftNameId = shift.ShiftName.Id,
                        ShiftName = shift.ShiftName.Name,
                        ShiftColor = shift.ShiftName.Color,
                    },
                    Break = null,
                };
            }
        } else {
            var nextShift = dbContext.Session.Query.All<ScheduleShift>()
                .Where(x => x.Schedule.Id == scheduleId)
                .Where(x => x.Start > timestamp)
                .OrderBy(x => x.Start)
                .FirstOrDefault();
            // With no later shift the state never ends; ScheduleNotifier treats MaxValue as
            // nothing to wait for.
            var periodEnd = nextShift?.Start ?? DateTimeOffset.MaxValue;
            return new ScheduleState {
                ScheduleId = scheduleId,
                Timestamp = timestamp,
                End = periodEnd,
                Shift = null,
                Break = null,
            };
        }
    }

    public IDictionary<long, ScheduleState> GetAllSchedulesStates(DateTimeOffset timestamp)
    {
        // The ids are loaded into an array first, then each schedule's state is queried separately
        // at the same moment.
        return dbContext.Session.Query.All<Schedule>()
            .Select(x => x.Id)
            .ToArray()
            .ToDictionary(
                x => x,
                x => GetCurrentScheduleState(x, timestamp));
    }
}
