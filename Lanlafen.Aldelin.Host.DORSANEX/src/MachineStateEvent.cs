/*
 * Records a machine state change as a persisted event log entry whose one added field is Type, a
 * MachineStateType. The public constructor hands the driver identifier, driver state identifier
 * and time stamp to EventLogBase; a private constructor takes only a session. Both call Initialize
 * for this type and, on failure, call InitializationError and rethrow the same exception.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Providers;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.Strings.title_machineStateEvent))]
  public sealed class MachineStateEvent : EventLogBase, IDriverDeviceNumber
  {
    [Field]
    [Title(nameof(Resources.Strings.title_reasonType))]
    public MachineStateType Type
    {
      get { return GetFieldValue<MachineStateType>(nameof(Type)); }
      set { SetFieldValue(nameof(Type), value); }
    }

    public MachineStateEvent(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp)
      : base(driverIdentifier, driverStateIdentifier, timeStamp)
    {
      try
      {
        Initialize(typeof(MachineStateEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(MachineStateEvent), exception);
        throw;
      }
    }

    /// <summary>
    /// Being private, this constructor cannot be called from outside the class; it passes only the
    /// session to the base.
    /// </summary>
    private MachineStateEvent(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(MachineStateEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(MachineStateEvent), exception);
        throw;
      }
    }
  }
}
