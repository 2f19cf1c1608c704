/*
 * A persisted schedule that owns its shifts through an association paired with each shift's
 * Schedule field.
 */
using Lanlafen.DORSANEX.Host;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
public class Schedule : DORSANEXDomainObject
{
  /// <summary>
  /// Removing the schedule also removes its shifts, and removing a shift clears it from this set.
  /// </summary>
  [Field]
  [Association(PairTo = nameof(ScheduleShift.Schedule), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
  public EntitySet<ScheduleShift> Shifts { get; private set; }

  #region .ctor

  public Schedule(Session session)
    : base(session)
  {
  }
  #endregion
}
