/*
 * A persisted schedule shift with start and end times, a required shift name and its own breaks.
 * The shift's Schedule is set only by the constructor, because its setter is private.
 */
using System;
using Lanlafen.DORSANEX.Host;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
public class ScheduleShift : DORSANEXDomainObject
{
  [Field(Nullable = false)]
  public Schedule Schedule { get; private set; }

  [Field(Indexed = true)]
  public DateTimeOffset Start { get; set; }

  [Field]
  public DateTimeOffset End { get; set; }

  [Field(Nullable = false)]
  public ShiftName ShiftName { get; set; }

  /// <summary>
  /// Removing this shift also removes its breaks, and removing a break clears it from this set.
  /// </summary>
  [Field]
  [Association(PairTo = nameof(ScheduleShiftBreak.ScheduleShift), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
  public EntitySet<ScheduleShiftBreak> Breaks { get; private set; }

  #region .ctor

  public ScheduleShift(Session session, Schedule schedule)
    : base(session)
  {
    Schedule = schedule;
  }
  #endregion
}
