/*
 * Stores one span of a machine state for a piece of equipment: the Equipment, a MachineStateType,
 * a start and an optional end. The internal constructor sets every value, and all setters are
 * private. After that, only the end can change, through SetEndDate, so an open span (null EndDate)
 * is closed by a later call. The indexes cover lookups by time range, by equipment and type, and a
 * per-equipment StartDate descending order.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.title_equipmentStateRecord))]
  [Index(nameof(StartDate), nameof(EndDate), IncludedFields = new[] { nameof(Type), nameof(VersionId), nameof(CreatedOn), nameof(CreatedBy), nameof(Equipment) })]
  [Index(nameof(EndDate))]
  [Index(nameof(Equipment), nameof(Type))]
  [Index(nameof(Equipment), nameof(Type), nameof(StartDate), nameof(EndDate))]
  [Index(nameof(Equipment), nameof(StartDate), nameof(EndDate), IncludedFields = new[] { nameof(Type) })]
  [Index(nameof(Type), nameof(StartDate), nameof(EndDate), IncludedFields = new[] { nameof(Equipment) })]
  [Index(nameof(Equipment), nameof(StartDate) + ":DESC", IncludedFields = new[] { nameof(Id), nameof(EndDate), nameof(Type) })]
  [EntityType]
  public sealed class EquipmentStateRecord : JournalBase, IStateRecordModel, IIdContainer
  {
    [Field]
    [Title(nameof(Resources.title_equipment))]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public Equipment Equipment
    {
      // Each accessor reads and writes through the base field store, keyed by nameof, so renaming
      // a property also renames the key it uses.
      get => GetFieldValue<Equipment>(nameof(Equipment));
      private set => SetFieldValue(nameof(Equipment), value);
    }

    [Field]
    [Title(nameof(Resources.title_type))]
    public MachineStateType Type
    {
      get => GetFieldValue<MachineStateType>(nameof(Type));
      private set => SetFieldValue(nameof(Type), value);
    }

    [Field]
    [Title(nameof(Resources.title_startTime))]
    public DateTimeOffset StartDate
    {
      get => GetFieldValue<DateTimeOffset>(nameof(StartDate));
      private set => SetFieldValue(nameof(StartDate), value);
    }

    [Field]
    [Title(nameof(Resources.title_endTime))]
    public DateTimeOffset? EndDate
    {
      get => GetFieldValue<DateTimeOffset?>(nameof(EndDate));
      private set => SetFieldValue(nameof(EndDate), value);
    }

    // This takes a non-nullable value, so it can close a span but cannot reopen it by writing null
    // back.
    internal void SetEndDate(DateTimeOffset endDate)
    {
      EndDate = endDate;
    }

    // A null equipment throws ArgumentNullException before any other field is set. The endDate
    // argument defaults to null, which creates an open span.
    internal EquipmentStateRecord(Equipment equipment, MachineStateType type, DateTimeOffset startDate, DateTimeOffset? endDate = default)
    {
      Equipment = equipment ?? throw new ArgumentNullException(nameof(equipment));
      Type = type;
      StartDate = startDate;
      EndDate = endDate;
    }

    private EquipmentStateRecord(Session session)
      : base(session)
    {
    }
  }
}
