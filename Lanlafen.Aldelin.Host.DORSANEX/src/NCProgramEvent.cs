/*
 * Records an NC program change as a persisted event log entry holding a main program name and a
 * MachineProgramStatus. Writes to MainProgram are rewritten through
 * ControlProgramDataService.GetProgramName2 in the OnSetFieldValue override. Status is stored as
 * given. Both constructors call Initialize and, on failure, InitializationError before rethrowing.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.Strings.title_ncProgramEvent))]
  public sealed class NCProgramEvent : EventLogBase, IDriverDeviceNumber
  {
    [Field]
    [Title(nameof(Resources.Strings.title_mainProgram))]
    public string MainProgram
    {
      get { return GetFieldValue<string>(nameof(MainProgram)); }
      set { SetFieldValue(nameof(MainProgram), value); }
    }

    [Field]
    [Title(nameof(Resources.Strings.title_status))]
    public MachineProgramStatus Status
    {
      get { return GetFieldValue<MachineProgramStatus>(nameof(Status)); }
      set { SetFieldValue(nameof(Status), value); }
    }

    protected override void OnSetFieldValue(FieldInfo field, object oldValue, object newValue)
    {
      base.OnSetFieldValue(field, oldValue, newValue);

      // Status and other fields pass through; only MainProgram is rewritten.
      if (field.Name == nameof(MainProgram))
      {
        // The stored MainProgram is what GetProgramName2 returns for the assigned string, so
        // reading it back can give a different value than was set.
        MainProgram = ControlProgramDataService.GetProgramName2((string)newValue);
      }
    }

    public NCProgramEvent(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp)
      : base(driverIdentifier, driverStateIdentifier, timeStamp)
    {
      try
      {
        Initialize(typeof(NCProgramEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(NCProgramEvent), exception);
        throw;
      }
    }

    /// <summary>
    /// Private, so outside code builds events only through the public constructor.
    /// </summary>
    private NCProgramEvent(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(NCProgramEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(NCProgramEvent), exception);
        throw;
      }
    }
  }
}
