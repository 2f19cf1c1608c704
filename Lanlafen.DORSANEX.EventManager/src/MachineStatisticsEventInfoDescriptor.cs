/*
 * Describes the MachineStatistics event with four fields, passed to the base in this order: part
 * count, power-on period, automatic operation time and cutting time. The count is an int, and the
 * three durations are TimeSpan, which is why System is imported.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager
{
  public sealed class MachineStatisticsEventInfoDescriptor : EventInfoDescriptor
  {
    public MachineStatisticsEventInfoDescriptor()
      : base("MachineStatistics", "Machine statistics", EventInfoType.MachineStatistics, EventInfoProviderType.ByServerStateName, typeof(MachineStatisticsEventInfo),
        new MachineStatisticsEventInfoTotalNumberOfMachinedPartsFieldDescriptor(),
        new MachineStatisticsEventInfoPowerOnPeriodFieldDescriptor(),
        new MachineStatisticsEventInfoAutomaticOperationTimeFieldDescriptor(),
        new MachineStatisticsEventInfoCuttingTimeFieldDescriptor())
    {
    }
  }

  public sealed class MachineStatisticsEventInfoTotalNumberOfMachinedPartsFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// This is the only integer field here; its Name is the property name
    /// TotalNumberOfMachinedParts, and its state field name is the readable label.
    /// </summary>
    public MachineStatisticsEventInfoTotalNumberOfMachinedPartsFieldDescriptor() : base(nameof(MachineStatisticsEventInfo.TotalNumberOfMachinedParts),
      "Total number of machined parts",
      typeof(int))
    {
    }
  }

  public sealed class MachineStatisticsEventInfoPowerOnPeriodFieldDescriptor : EventInfoFieldDescriptor
  {
    /// <summary>
    /// The three duration fields differ only in property name and state field name; all of them
    /// report TimeSpan.
    /// </summary>
    public MachineStatisticsEventInfoPowerOnPeriodFieldDescriptor() : base(nameof(MachineStatisticsEventInfo.PowerOnPeriod),
      "Power-on period",
      typeof(TimeSpan))
    {
    }
  }

  public sealed class MachineStatisticsEventInfoAutomaticOperationTimeFieldDescriptor : EventInfoFieldDescriptor
  {
    public MachineStatisticsEventInfoAutomaticOperationTimeFieldDescriptor() : base(nameof(MachineStatisticsEventInfo.AutomaticOperationTime),
      "Automatic operation time",
      typeof(TimeSpan))
    {
    }
  }

  public sealed class MachineStatisticsEventInfoCuttingTimeFieldDescriptor : EventInfoFieldDescriptor
  {
    public MachineStatisticsEventInfoCuttingTimeFieldDescriptor() : base(nameof(MachineStatisticsEventInfo.CuttingTime),
      "Cutting time",
      typeof(TimeSpan))
    {
    }
  }
}
