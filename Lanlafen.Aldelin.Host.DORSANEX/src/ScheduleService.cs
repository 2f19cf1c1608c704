/*
 * Manages the shift schedules of structural units arranged in a parent hierarchy, where a unit
 * either owns a schedule or uses the nearest ancestor's. Read paths resolve the own-or-inherited
 * schedule, while write paths require the unit's own schedule. An edit validates the incoming
 * shifts, cuts a time window out of the schedule by deleting contained shifts and trimming or
 * splitting straddling ones, then inserts the new shifts and breaks. Applying a template first
 * computes a clear window through the preview helper, then runs the same update path. Every change
 * goes through Session.Current, and notifications and cache invalidation are queued on the
 * after-transaction executor rather than run inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ScheduleService : IScheduleService
{
    /// <summary>
    /// Receives callbacks for notifications and cache invalidation, so that they are queued during
    /// a write instead of being called at once.
    /// </summary>
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly IScheduleNotifier scheduleWatcher;
    private readonly IWorkCenterScheduleCache workCenterScheduleCache;
    /// <summary>
    /// Every public entry point resolves its unit here, so an unknown id fails the same way
    /// everywhere, with EntityNotFoundException.
    /// </summary>
    private IStructuralUnit GetStructuralUnit(long structuralUnitId) =>
        Query.SingleOrDefault<IStructuralUnit>(structuralUnitId) ?? throw new EntityNotFoundException<IStructuralUnit>(structuralUnitId);

    /// <summary>
    /// Used by write paths. A unit that only inherits a schedule gets a business exception, so
    /// edits never reach an ancestor's schedule.
    /// </summary>
    private Schedule GetOwnSchedule(long structuralUnitId)
    {
        var structuralUnit = GetStructuralUnit(structuralUnitId);
        if (structuralUnit.Schedule == null)
        {
            throw new InvalidOperationBusinessException($"Own schedule not found for structural unit '{structuralUnit.Name}' ({structuralUnitId})");
        }

        return structuralUnit.Schedule;
    }

    /// <summary>
    /// Walks up ParentUnit from the unit until some unit has a Schedule. For example, a unit
    /// without a schedule under a parent that has one yields (parent's schedule, parent). The owner
    /// is returned so that callers can report where the schedule comes from.
    /// </summary>
    private (Schedule, IStructuralUnit) GetOwnOrInheritedSchedule(long structuralUnitId)
    {
        var structuralUnit = GetStructuralUnit(structuralUnitId);

        var owner = structuralUnit;
        while (owner.Schedule == null && owner.ParentUnit != null)
        {
            owner = owner.ParentUnit;
        }

        if (owner.Schedule == null)
        {
            throw new InvalidOperationBusinessException($"Own or inherited schedule not found for structural unit '{structuralUnit.Name}' ({structuralUnitId})");
        }

        return (owner.Schedule, owner);
    }

    /// <summary>
    /// Deep-copies all shifts and their breaks into a new Schedule in the current session.
    /// DetachScheduleFromParent uses it to give a unit its own copy of the inherited schedule.
    /// </summary>
    private Schedule CloneSchedule(Schedule schedule)
    {
        var newSchedule = new Schedule(Session.Current);
        // The left joins keep shifts that have no breaks, as rows whose Break is null. ToArray
        // materialises the rows before grouping, so the grouping runs in memory by shift entity,
        // and each group is one shift with its break rows.
        var shifts = schedule.Shifts
            .LeftJoin(Query.All<ScheduleShiftBreak>(), l => l, r => r.ScheduleShift, (l, r) => new { Shift = l, Break = r })
            .LeftJoin(Query.All<ShiftName>(), l => l.Shift.ShiftName, r => r, (l, r) => new { Shift = l.Shift, Break = l.Break, ShiftName = r })
            .ToArray()
            .GroupBy(x => x.Shift);
        foreach (var shiftBreaks in shifts)
        {
            var newShift = new ScheduleShift(Session.Current, newSchedule)
            {
                ShiftName = shiftBreaks.Key.ShiftName,
                Start = shiftBreaks.Key.Start,
                End = shiftBreaks.Key.End
            };
            // Skips the single null-break row that the left join produces for a shift without
            // breaks.
            foreach (var shiftBreak in shiftBreaks.Where(x => x.Break != null))
            {
                var newBreak = new ScheduleShiftBreak(Session.Current, newShift);
                newBreak.ShiftBreakName = shiftBreak.Break.ShiftBreakName;
                newBreak.Start = shiftBreak.Break.Start;
                newBreak.End = shiftBreak.Break.End;
            }
        }

        return newSchedule;
    }

    /// <summary>
    /// A shift must have start strictly before end. Each break must lie within the shift, be
    /// strictly ordered, and not touch the previous break. For example, breaks 10:00-10:15 and
    /// 10:15-10:30 fail, because the second start equals the previous end.
    /// </summary>
    private void ValidateShift(ScheduleShiftInputModel shift)
    {
        if (shift.Start >= shift.End)
        {
            throw new ArgumentException($"Shift start ({shift.Start}) must be less than end ({shift.End})");
        }

        ScheduleShiftBreakInputModel? prevBreak = null;
        foreach (var breakItem in shift.Breaks)
        {
            if (breakItem.Start >= breakItem.End)
            {
                throw new ArgumentException($"Break start ({breakItem.Start}) must be less than end ({breakItem.End})");
            }

            if (breakItem.Start < shift.Start)
            {
                throw new ArgumentException($"Break start ({breakItem.Start}) must be greater than shift start ({shift.Start})");
            }

            if (breakItem.End > shift.End)
            {
                throw new ArgumentException($"Break end ({breakItem.End}) must be less than shift end ({shift.End})");
            }

            // The <= comparison rejects adjacent breaks as well as overlapping ones, and it also
            // catches input that is not sorted by start.
            if (prevBreak != null && breakItem.Start <= prevBreak.End)
            {
                throw new ArgumentException($"Break ({breakItem.Start}, {breakItem.End}) overlaps with break ({prevBreak.Start}, {prevBreak.End}) or breaks are unordered");
            }

            prevBreak = breakItem;
        }
    }

    /// <summary>
    /// Shifts must be sorted by start. Unlike breaks, a shift may begin exactly when the previous
    /// one ends, because the comparison is strict &lt;.
    /// </summary>
    private void ValidateShifts(IReadOnlyList<ScheduleShiftInputModel> shifts)
    {
        ScheduleShiftInputModel? prevShift = null;
        foreach (var shift in shifts)
        {
            ValidateShift(shift);

            if (prevShift != null && shift.Start < prevShift.End)
            {
                throw new ArgumentException($"Shifts ({shift.Start}, {shift.End}) overlaps with shift ({prevShift.Start}, {prevShift.End}) or shifts are unordered");
            }

            prevShift = shift;
        }
    }

    private void DeleteShifts(IQueryable<ScheduleShift> shifts)
    {
        Session.Current.Remove(shifts);
    }

    /// <summary>
    /// Leaves the period free of shifts. Fully contained shifts are deleted and straddling shifts
    /// are trimmed to the boundaries. For example, with period 12:00-14:00 and shift 08:00-16:00,
    /// the shift becomes 08:00-12:00 and a new shift 14:00-16:00 is created.
    /// </summary>
    private void CutPeriodFromSchedule(Schedule schedule, TimePeriod period)
    {
        DeleteShifts(from x in schedule.Shifts where x.Start >= period.Start && x.End <= period.End select x);

        // This query runs after the delete, so only partly overlapping shifts remain. Their Breaks
        // are prefetched into an array so the trimming below works on loaded entities.
        var intersectedShifts = from x in schedule.Shifts where x.Start < period.End && x.End > period.Start select x;
        var shiftsArray = intersectedShifts.Prefetch(x => x.Breaks).ToArray();

        // Takes the intersected shift with the latest start before period.Start, which is the only
        // candidate for cutting at the period's start edge.
        var startIntersectedShift = shiftsArray.OrderByDescending(c => c.Start).FirstOrDefault(c => c.Start < period.Start);
        // A single shift covering the whole period is split here. Its start part is kept and its
        // end part is copied into a new shift that begins at period.End.
        if (startIntersectedShift != null && startIntersectedShift.End > period.Start)
        {
            if (startIntersectedShift.End > period.End)
            {
                var tailShift = new ScheduleShift(Session.Current, schedule)
                {
                    ShiftName = startIntersectedShift.ShiftName,
                    Start = period.End,
                    End = startIntersectedShift.End
                };
                // Breaks ending after period.End move to the tail shift. A break spanning
                // period.End is clipped, so a break of 13:30-14:30 with period end 14:00 becomes
                // 14:00-14:30. The breaks are copied before the original is trimmed below.
                foreach (var shiftBreak in startIntersectedShift.Breaks.Where(x => x.End > period.End).ToArray())
                {
                    var newBreak = new ScheduleShiftBreak(Session.Current, tailShift);
                    newBreak.ShiftBreakName = shiftBreak.ShiftBreakName;
                    newBreak.Start = shiftBreak.Start.Max(period.End);
                    newBreak.End = shiftBreak.End;
                }
            }

            // The shift now ends at period.Start. Breaks starting at or after that point are
            // deleted, and the last remaining break is clipped if it still runs past the new end.
            startIntersectedShift.End = period.Start;
            (from x in startIntersectedShift.Breaks where x.Start >= period.Start select x).Delete();
            var lastBreak = (from x in startIntersectedShift.Breaks orderby x.Start descending select x).FirstOrDefault();
            if (lastBreak != null && lastBreak.End > period.Start)
            {
                lastBreak.End = period.Start;
            }
        }

        // In the split case, the shift chosen above already has End set to period.Start in memory,
        // so it no longer matches End > period.End. The tail shift was never in shiftsArray.
        var endIntersectedShift = shiftsArray.OrderBy(c => c.Start).FirstOrDefault(c => c.End > period.End);
        if (endIntersectedShift != null && endIntersectedShift.Start < period.End)
        {
            // Moves the start to period.End, deletes the breaks that end by then, and clips the
            // first remaining break if it begins earlier.
            endIntersectedShift.Start = period.End;
            (from x in endIntersectedShift.Breaks where x.End <= period.End select x).Delete();
            var firstBreak = (from x in endIntersectedShift.Breaks orderby x.Start select x).FirstOrDefault();
            if (firstBreak != null && firstBreak.Start < period.End)
            {
                firstBreak.Start = period.End;
            }
        }
    }

    /// <summary>
    /// Replaces a window of the schedule with the given shifts. Empty input is rejected before
    /// anything is cut.
    /// </summary>
    private void UpdateSchedule(Schedule schedule, TimePeriod period, IReadOnlyList<ScheduleShiftInputModel> shifts)
    {
        if (shifts.Count == 0)
        {
            throw new ArgumentException("No shifts provided");
        }

        ValidateShifts(shifts);

        // ValidateShifts guarantees ordering, so the first and last shifts bound the input.
        // Widening the cut to cover them stops new shifts from overlapping old ones. For example,
        // with period 00:00-24:00 and a last shift ending at 02:00 the next day, the cut runs to
        // 02:00.
        var extendedPeriod = new TimePeriod(
            shifts[0].Start.Min(period.Start),
            shifts[shifts.Count - 1].End.Max(period.End));
        CutPeriodFromSchedule(schedule, extendedPeriod);

        // All names are loaded once into dictionaries. An unknown name id throws
        // KeyNotFoundException from the indexer.
        var shiftNamesById = Query.All<ShiftName>().ToDictionary(x => x.Id, x => x);
        var shiftBreakNamesById = Query.All<ShiftBreakName>().ToDictionary(x => x.Id, x => x);
        foreach (var shift in shifts)
        {
            var newShift = new ScheduleShift(Session.Current, schedule)
            {
                ShiftName = shiftNamesById[shift.ShiftNameId],
                Start = shift.Start,
                End = shift.End
            };
            foreach (var shiftBreak in shift.Breaks)
            {
                var newBreak = new ScheduleShiftBreak(Session.Current, newShift);
                newBreak.ShiftBreakName = shiftBreakNamesById[shiftBreak.ShiftBreakNameId];
                newBreak.Start = shiftBreak.Start;
                newBreak.End = shiftBreak.End;
            }
        }

        // The id is captured in a local, so the queued callback does not read the entity later.
        var scheduleId = schedule.Id;
        afterTransactionExecutor.Execute(_ =>
        {
            scheduleWatcher.NotifyScheduleUpdated(scheduleId);
        });
    }

    /// <summary>
    /// The owner may be an ancestor. IsRoot is true only when the owning unit is an Enterprise.
    /// </summary>
    public ScheduleModel GetSchedule(long structuralUnitId)
    {
        var (schedule, owner) = GetOwnOrInheritedSchedule(structuralUnitId);

        return new ScheduleModel()
        {
            Id = schedule.Id,
            Owner = new StructuralUnitModel()
            {
                Id = owner.Id,
                Name = owner.Name,
                IsRoot = owner is Enterprise
            }
        };
    }

    /// <summary>
    /// Returns shifts that overlap the period strictly, including shifts that extend past either
    /// edge. It uses the same left-join-then-group approach as CloneSchedule to gather the breaks.
    /// </summary>
    public ScheduleShiftViewModel[] GetShifts(long structuralUnitId, TimePeriod period)
    {
        var query = GetOwnOrInheritedSchedule(structuralUnitId).Item1.Shifts
            .Where(x => x.End > period.Start && x.Start < period.End)
            .LeftJoin(Query.All<ScheduleShiftBreak>(), x => x, y => y.ScheduleShift, (x, y) => new { Shift = x, Break = y })
            .ToArray()
            .GroupBy(x => x.Shift);

        return query.Select(x => new ScheduleShiftViewModel() {
            Id = x.Key.Id,
            Start = x.Key.Start,
            End = x.Key.End,
            ShiftNameId = x.Key.ShiftName.Id,
            Breaks = x.Where(y => y.Break != null).Select(y => new ScheduleShiftBreakViewModel() {
                Id = y.Break.Id,
                ShiftBreakNameId = y.Break.ShiftBreakName.Id,
                Start = y.Break.Start,
                End = y.Break.End,
            }).ToArray()
        }).ToArray();
    }

    /// <summary>
    /// Works only on the unit's own schedule and returns that schedule's id.
    /// </summary>
    public long UpdateSchedule(long structuralUnitId, TimePeriod period, IReadOnlyList<ScheduleShiftInputModel> shifts)
    {
        var schedule = GetOwnSchedule(structuralUnitId);
        UpdateSchedule(schedule, period, shifts);
        return schedule.Id;
    }

    /// <summary>
    /// Cuts the period out of the unit's own schedule without inserting anything, then queues an
    /// update notification.
    /// </summary>
    public void ClearSchedule(long structuralUnitId, TimePeriod period)
    {
        var schedule = GetOwnSchedule(structuralUnitId);
        CutPeriodFromSchedule(schedule, period);

        var scheduleId = schedule.Id;
        afterTransactionExecutor.Execute(_ =>
        {
            scheduleWatcher.NotifyScheduleUpdated(scheduleId);
        });
    }

    /// <summary>
    /// Removes the unit's own schedule, so lookups fall back to an ancestor. An Enterprise is
    /// rejected, and a unit with no own schedule is left unchanged.
    /// </summary>
    public void AttachScheduleToParent(long structuralUnitId)
    {
        var structuralUnit = GetStructuralUnit(structuralUnitId);
        if (structuralUnit is Enterprise)
        {
            throw new InvalidOperationException("Enterprise has no parent, can't attach.");
        }

        if (structuralUnit.Schedule == null)
        {
            return;
        }

        // The ids are read before Remove, so the callback does not touch the removed entity.
        var removedScheduleId = structuralUnit.Schedule.Id;
        var ownerId = structuralUnit.Id;
        structuralUnit.Schedule.Remove();
        afterTransactionExecutor.Execute(_ =>
        {
            workCenterScheduleCache.Invalidate();
            scheduleWatcher.NotifyScheduleRemoved(removedScheduleId, ownerId);
        });
    }

    /// <summary>
    /// A unit that already has its own schedule gets it back unchanged. Otherwise the inherited
    /// schedule is cloned and assigned to the unit.
    /// </summary>
    public ScheduleModel DetachScheduleFromParent(long structuralUnitId)
    {
        var structuralUnit = GetStructuralUnit(structuralUnitId);
        if (structuralUnit.Schedule != null)
        {
            return new ScheduleModel()
            {
                Id = structuralUnit.Schedule.Id,
                Owner = new StructuralUnitModel()
                {
                    Id = structuralUnit.Id,
                    Name = structuralUnit.Name,
                    IsRoot = structuralUnit is Enterprise
                }
            };
        }

        // The unit's own Schedule is null at this point, so the lookup climbs to the nearest
        // ancestor that has one.
        var (parentSchedule, parent) = GetOwnOrInheritedSchedule(structuralUnitId);
        structuralUnit.Schedule = CloneSchedule(parentSchedule);

        var scheduleId = structuralUnit.Schedule.Id;
        afterTransactionExecutor.Execute(_ =>
        {
            workCenterScheduleCache.Invalidate();
            scheduleWatcher.NotifyScheduleCreated(scheduleId);
        });

        return new ScheduleModel()
        {
            Id = structuralUnit.Schedule.Id,
            Owner = new StructuralUnitModel()
            {
                Id = structuralUnit.Id,
                Name = structuralUnit.Name,
                IsRoot = structuralUnit is Enterprise
            }
        };
    }

    /// <summary>
    /// Computes the window to clear before a template is applied, and reports the existing shifts
    /// that border that window. With an empty template, the whole period is cleared.
    /// </summary>
    private ApplyScheduleTemplatePreview GetApplyTemplateResult(Schedule schedule, IReadOnlyList<ScheduleShiftInputModel> appliedShifts, TimePeriod period)
    {
        if (appliedShifts.Count == 0)
        {
            return new ApplyScheduleTemplatePreview() {
                ClearPeriod = period
            };
        }

        // Looks for the latest-starting shift of the schedule that begins before the period and runs
        // past the first applied shift's start. The clear period then begins at its end, so that
        // shift is kept rather than cleared.
        var firstCutShift = (
            from x in schedule.Shifts
            where x.Start < period.Start && x.End > appliedShifts[0].Start
            orderby x.Start descending
            select x).FirstOrDefault();
        // Example: with period from day 2 00:00 to day 3 00:00, an existing shift from day 1 22:00
        // to day 2 06:00, and a first applied shift starting at day 2 00:00, the clear window
        // starts at 06:00. With no such shift, it starts at period.Start.
        var firstCutShiftEnd = firstCutShift?.End ?? period.Start;

        // Example: if the last applied shift ends at day 3 02:00 and an existing shift from day 3
        // 00:00 to 08:00 straddles that point, the clear window ends at 00:00 and that shift
        // becomes LastCutShift.
        DateTimeOffset? lastCutShiftStart = null;
        ScheduleShift? lastCutShift = null;
        var lastAppliedShiftEnd = appliedShifts[appliedShifts.Count - 1].End;
        // Applied shifts may run past period.End. In that case the clear end moves to the start of
        // the schedule's shift that straddles the last applied end, or to that end itself.
        if (lastAppliedShiftEnd > period.End)
        {
            lastCutShift = (
                from x in schedule.Shifts
                where x.Start < lastAppliedShiftEnd && x.End > lastAppliedShiftEnd
                orderby x.Start descending
                select x).FirstOrDefault();
            if (lastCutShift != null)
            {
                lastCutShiftStart = lastCutShift.Start;
            }
            else
            {
                lastCutShiftStart = lastAppliedShiftEnd;
            }
        }
        else
        {
            // The template stays inside the period, so the clear window ends at period.End.
            lastCutShiftStart = period.End;
        }

        var result = new ApplyScheduleTemplatePreview()
        {
            ClearPeriod = new TimePeriod(firstCutShiftEnd, lastCutShiftStart.Value)
        };

        if (firstCutShift != null)
        {
            result.FirstCutShift = new ScheduleShiftViewModel() { Id = firstCutShift.Id, Start = firstCutShift.Start, End = firstCutShift.End, ShiftNameId = firstCutShift.ShiftName.Id };
        }

        if (lastCutShift != null)
        {
            result.LastCutShift = new ScheduleShiftViewModel() { Id = lastCutShift.Id, Start = lastCutShift.Start, End = lastCutShift.End, ShiftNameId = lastCutShift.ShiftName.Id };
        }

        return result;
    }

    /// <summary>
    /// Preview only. It computes the clear period and cut shifts against the unit's own or
    /// inherited schedule without changing data.
    /// </summary>
    public ApplyScheduleTemplatePreview GetApplyTemplateResult(long structuralUnitId, long scheduleTemplateId, TimePeriod period, IScheduleTemplateService scheduleTemplateService)
    {
        // The template service is passed in per call rather than held by this class.
        var appliedShifts = scheduleTemplateService.GetAppliedTemplate(scheduleTemplateId, period);
        var result = GetApplyTemplateResult(GetOwnOrInheritedSchedule(structuralUnitId).Item1, appliedShifts, period);

        return result;
    }

    /// <summary>
    /// Requires the unit's own schedule. It removes shifts that start inside the clear window, then
    /// writes the template through UpdateSchedule, starting at the later of the clear start and the
    /// first applied shift's start.
    /// </summary>
    public void ApplyScheduleTemplate(long structuralUnitId, long scheduleTemplateId, TimePeriod period, IScheduleTemplateService scheduleTemplateService)
    {
        var schedule = GetOwnSchedule(structuralUnitId);
        var appliedShifts = scheduleTemplateService.GetAppliedTemplate(scheduleTemplateId, period);
        var applyPreview = GetApplyTemplateResult(schedule, appliedShifts, period);
        // Only the start is tested, so a shift that begins before the window is kept here. Any
        // overlap it has with the applied shifts is trimmed by the cut inside UpdateSchedule.
        var shifts = from x in schedule.Shifts where x.Start >= applyPreview.ClearPeriod.Start && x.Start < applyPreview.ClearPeriod.End select x;
        Session.Current.Remove(shifts);

        // With an empty template, the clear window covers the whole period, so removing those
        // shifts is all the work there is.
        if (appliedShifts.Count == 0)
        {
            return;
        }

        var updatePeriodStart = applyPreview.ClearPeriod.Start.Max(appliedShifts[0].Start);
        UpdateSchedule(schedule, new TimePeriod(updatePeriodStart, applyPreview.ClearPeriod.End), appliedShifts);
    }

    /// <summary>
    /// Stores the executor, notifier and work-center schedule cache. The attach and detach paths
    /// invalidate the cache, while the update paths only notify.
    /// </summary>
    public ScheduleService(IAfterTransactionExecutor afterTransactionExecutor, IScheduleNotifier scheduleWatcher, IWorkCenterScheduleCache workCenterScheduleCache)
    {
        this.afterTransactionExecutor = afterTransactionExecutor;
        this.scheduleWatcher = scheduleWatcher;
        this.workCenterScheduleCache = workCenterScheduleCache;
    }
}
