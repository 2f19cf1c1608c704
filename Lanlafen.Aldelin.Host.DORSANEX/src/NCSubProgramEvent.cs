/*
 * Records the sub program an NC machine is running as a persisted event log entry with one string
 * field. The public constructor takes driver and state identifiers and a time stamp; a private one
 * takes a session. Both call Initialize and report failures to InitializationError before
 * rethrowing.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.Strings.title_ncSubProgramEvent))]
  public sealed class NCSubProgramEvent : EventLogBase, IDriverDeviceNumber
  {
    /// <summary>
    /// Stored as assigned; no rewrite as for NCProgramEvent.MainProgram.
    /// </summary>
    [Field]
    [Title(nameof(Resources.Strings.title_subProgram))]
    public string SubProgram
    {
      get { return GetFieldValue<string>(nameof(SubProgram)); }
      set { SetFieldValue(nameof(SubProgram), value); }
    }

    public NCSubProgramEvent(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp)
      : base(driverIdentifier, driverStateIdentifier, timeStamp)
    {
      try
      {
        Initialize(typeof(NCSubProgramEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(NCSubProgramEvent), exception);
        throw;
      }
    }

    /// <summary>
    /// Passes only the session to EventLogBase.
    /// </summary>
    private NCSubProgramEvent(Session session)
      : base(session)
    {
      try
      {
        Initialize(typeof(NCSubProgramEvent));
      }
      catch (Exception exception)
      {
        InitializationError(typeof(NCSubProgramEvent), exception);
        throw;
      }
    }
  }
}
