/*
 * Attaches the counters taken at switch-off to an EquipmentStateRecord: a total of machined parts
 * and three durations. Every setter is private, so the constructor is the only writer. It accepts
 * a state record only when its Type is SwitchedOff. The unique index on Record allows at most one
 * statistic row per state record and carries the four values alongside it.
 */
using System;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.title_equipmentSwitchedOffStatisticRecord))]
  [Index(nameof(Record), Unique = true, IncludedFields = new[] { nameof(TotalNumberOfMachinedParts), nameof(PowerOnPeriod), nameof(AutomaticOperationTime), nameof(CuttingTime) })]
  [EntityType]
  public sealed class EquipmentSwitchedOffStatisticRecord : JournalBase
  {
    [Field]
    [Title(nameof(Resources.title_record))]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public EquipmentStateRecord Record
    {
      get => GetFieldValue<EquipmentStateRecord>(nameof(Record));
      private set => SetFieldValue(nameof(Record), value);
    }

    [Field]
    [Title(nameof(Resources.title_totalNumberOfMachinedParts))]
    public int TotalNumberOfMachinedParts
    {
      get => GetFieldValue<int>(nameof(TotalNumberOfMachinedParts));
      private set => SetFieldValue(nameof(TotalNumberOfMachinedParts), value);
    }

    [Field]
    [Title(nameof(Resources.title_powerOnPeriod))]
    public TimeSpan PowerOnPeriod
    {
      get => GetFieldValue<TimeSpan>(nameof(PowerOnPeriod));
      private set => SetFieldValue(nameof(PowerOnPeriod), value);
    }

    [Field]
    [Title(nameof(Resources.title_automaticOperationTime))]
    public TimeSpan AutomaticOperationTime
    {
      get => GetFieldValue<TimeSpan>(nameof(AutomaticOperationTime));
      private set => SetFieldValue(nameof(AutomaticOperationTime), value);
    }

    [Field]
    [Title(nameof(Resources.title_cuttingTime))]
    public TimeSpan CuttingTime
    {
      get => GetFieldValue<TimeSpan>(nameof(CuttingTime));
      private set => SetFieldValue(nameof(CuttingTime), value);
    }

    public EquipmentSwitchedOffStatisticRecord(EquipmentStateRecord record, int totalNumberOfMachinedParts, TimeSpan powerOnPeriod, TimeSpan automaticOperationTime, TimeSpan cuttingTime)
    {
      Record = record ?? throw new ArgumentNullException(nameof(record));
      // For example, a state record whose Type is SwitchedOff passes, and one with any other
      // MachineStateType throws InvalidOperationException. Statistics therefore cannot attach to
      // other kinds of state span.
      if (record.Type != MachineStateType.SwitchedOff)
        throw new InvalidOperationException("Incorrect record type");
      // The count and the durations are stored as given, with no range check, so a negative count
      // or TimeSpan is kept unchanged.
      TotalNumberOfMachinedParts = totalNumberOfMachinedParts; 
      PowerOnPeriod = powerOnPeriod;
      AutomaticOperationTime = automaticOperationTime;
      CuttingTime = cuttingTime;
    }
  }
}
