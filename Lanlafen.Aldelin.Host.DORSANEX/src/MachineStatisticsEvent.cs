/*
 * Records a snapshot of machine statistics as a persisted event log entry: a count of machined
 * parts and three durations for power-on, automatic operation and cutting. Each value is read and
 * written through GetFieldValue and SetFieldValue under its property name, with no checks or
 * conversion. The public constructor passes driver identifier, driver state identifier and time
 * stamp to EventLogBase. A private one takes only a session. Both call Initialize and, on failure,
 * InitializationError before rethrowing.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.Strings.title_machineStatisticsEvent))]
  public sealed class MachineStatisticsEvent : EventLogBase, IDriverDeviceNumber
  {
    /// <summary>
    /// Stored as a 32-bit int; nothing here keeps it from being negative.
    /// </summary>
    [Field]
    [Title(nameof(Resources.Strings.title_totalNumberOfMachinedParts))]
    public int TotalNumberOfMachinedParts
    {
      get { return GetFieldValue<int>(nameof(TotalNumberOfMachinedParts)); }
      set { SetFieldValue(nameof(TotalNumberOfMachinedParts), value); }
    }

    /// <summary>
    /// The three durations are independent fields; nothing here checks that cutting time fits
    /// within automatic operation time or power-on time.
    /// </summary>
    [Field]
    [Title(nameof(Resources.Strings.title_powerOnPeriod))]
    public TimeSpan PowerOnPeriod
    {
      get { return GetFieldValue<TimeSpan>(nameof(PowerOnPeriod)); }
      set { SetFieldValue(nameof(PowerOnPeriod), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_automaticOperationTime))]
    public TimeSpan AutomaticOperationTime
    {
      get { return GetFieldValue<TimeSpan>(nameof(AutomaticOperationTime)); }
      set { SetFieldValue(nameof(AutomaticOperationTime), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_cuttingTime))]
    public TimeSpan CuttingTime
    {
      get { return GetFieldValue<TimeSpan>(nameof(CuttingTime)); }
      set { SetFieldValue(nameof(CuttingTime), value); }
    }

    public MachineStatisticsEvent(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp)
      : base(driverIdentifier, driverStateIdentifier, timeStamp)
    {
      try
      {
        Initialize(typeof(MachineStatisticsEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(MachineStatisticsEvent), exception);
        throw;
      }
    }

    /// <summary>
    /// Private, so only code inside the class can build an event from a session alone.
    /// </summary>
    private MachineStatisticsEvent(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(MachineStatisticsEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(MachineStatisticsEvent), exception);
        throw;
      }
    }
  }
}
