/*
 * Defines journal entries raised by drivers. An abstract base records which driver, which driver
 * state and when, plus a channel number, and a sealed event adds the machine mode. Its indexes
 * support lookups by driver or by state, narrowed by timestamp, and also by driver and state
 * together.
 */
using System;
using System.Reactive.Subjects;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

  [Index("DriverStateIdentifier", "TimeStamp")]
  [Index("DriverIdentifier", "TimeStamp")]
  [Index("DriverIdentifier", "DriverStateIdentifier")]
  public abstract class EventLogBase : JournalBase, IEvent
  {
    [Title("title_driverIdentifier")]
    public Guid DriverIdentifier
    {
      get;
      private set;
    }
    [Title("title_eventIdentifier")]
    public Guid DriverStateIdentifier
    {
      get;
      private set;
    }
    [Title("title_timeStamp")]
    public DateTimeOffset TimeStamp
    {
      get;
      private set;
    }

    /// <summary>
    /// No constructor takes the channel, so it is set after construction. Unlike the three
    /// identifying values, it has a public setter.
    /// </summary>
    [Title("title_channel")]
    [Field]
    public int Number
    {
      get;
      set;
    }


    /// <summary>
    /// Used when no session is passed. It sets the same three values as the session overload.
    /// </summary>
    protected EventLogBase(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp)
    {
      DriverIdentifier = driverIdentifier;
      DriverStateIdentifier = driverStateIdentifier;
      TimeStamp = timeStamp;
    }

    /// <summary>
    /// Calls the session-only constructor first, so the journal base is built with the session
    /// before the driver, state and time are set.
    /// </summary>
    protected EventLogBase(Session session, Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp) : this(session)
    {
      DriverIdentifier = driverIdentifier;
      DriverStateIdentifier = driverStateIdentifier;
      TimeStamp = timeStamp;
    }

    protected EventLogBase(Session session) : base(session)
    {
    }
  }

  [HierarchyRoot]
  [Title("title_machineModeEvent")]
  public sealed class MachineModeEvent : EventLogBase, IDriverDeviceNumber
  {
    [Title("title_mode")]
    [Field]
    public MachineMode Mode
    {
      get;
      set;
    }

    /// <summary>
    /// Mode keeps its default until the caller sets it.
    /// </summary>
    public MachineModeEvent(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset timeStamp) : base(driverIdentifier, driverStateIdentifier, timeStamp)
    {
    }

    /// <summary>
    /// Private, so only code inside this class can create an event through the session alone.
    /// </summary>
    private MachineModeEvent(Session session) : base(session)
    {
    }
  }
}
