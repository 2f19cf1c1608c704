/*
 * Stores one interval of a machine mode for a driver channel, identified by DriverIdentifier and
 * Number rather than by an equipment entity, together with a DriverStateIdentifier. As in
 * EquipmentStateRecord, the internal constructor fixes the fields, and only EndDate changes later,
 * through SetEndDate. Number is the exception, because it has a public setter. The indexes support
 * lookups by driver and time range, by DriverStateIdentifier and Number, and a per-channel
 * StartDate descending order that also carries Id, EndDate and Mode.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.title_machineModeRecord))]
  [Index(nameof(DriverIdentifier), nameof(StartDate), nameof(EndDate))]
  [Index(nameof(DriverStateIdentifier), nameof(Number))]
  [Index(nameof(DriverIdentifier), nameof(Number), nameof(StartDate), nameof(EndDate))]
  [Index(nameof(EndDate))]
  [Index(nameof(DriverIdentifier), nameof(Number), nameof(StartDate) + ":DESC", IncludedFields = new[] { nameof(Id), nameof(EndDate), nameof(Mode) })]
  [EntityType]
  public sealed class MachineModeRecord : JournalBase
  {
    [Field]
    [Title(nameof(Resources.title_mode))]
    public MachineMode Mode
    {
      get => GetFieldValue<MachineMode>(nameof(Mode));
      private set => SetFieldValue(nameof(Mode), value);
    }

    [Field]
    [Title(nameof(Resources.title_driverIdentifier))]
    public Guid DriverIdentifier
    {
      get => GetFieldValue<Guid>(nameof(DriverIdentifier));
      private set => SetFieldValue(nameof(DriverIdentifier), value);
    }

    [Field]
    [Title(nameof(Resources.title_eventIdentifier))]
    public Guid DriverStateIdentifier
    {
      get => GetFieldValue<Guid>(nameof(DriverStateIdentifier));
      private set => SetFieldValue(nameof(DriverStateIdentifier), value);
    }
    
    // This is the only public setter in this type. Changing Number after creation moves the record
    // to another channel group in the three indexes that include Number.
    [Field]
    [Title(nameof(Resources.title_channel))]
    public int Number
    {
      get => GetFieldValue<int>(nameof(Number));
      set => SetFieldValue(nameof(Number), value);
    }

    [Field]
    [Title(nameof(Resources.title_startDate))]
    public DateTimeOffset StartDate
    {
      get => GetFieldValue<DateTimeOffset>(nameof(StartDate));
      private set => SetFieldValue(nameof(StartDate), value);
    }

    [Field]
    [Title(nameof(Resources.title_endDate))]
    public DateTimeOffset? EndDate
    {
      get => GetFieldValue<DateTimeOffset?>(nameof(EndDate));
      private set => SetFieldValue(nameof(EndDate), value);
    }

    // As in EquipmentStateRecord, only a non-null end can be written, so a closed interval cannot
    // be reopened here.
    internal void SetEndDate(DateTimeOffset endDate)
    {
      EndDate = endDate;
    }

    // No argument is checked here, whereas EquipmentStateRecord rejects a null equipment. The
    // endDate argument defaults to null, which gives an open interval.
    internal MachineModeRecord(MachineMode mode, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate = default)
    {
      Mode = mode;
      DriverIdentifier = driverIdentifier;
      DriverStateIdentifier = driverStateIdentifier;
      Number = number;
      StartDate = startDate;
      EndDate = endDate;
    }

    private MachineModeRecord(Session session)
      : base(session)
    {
    }
  }
}
