/*
 * Persistent record of one stage a ticket passes through. It opens at StartDate with a null
 * EndDate and stays the ticket's current stage until Close sets the end date.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [IgnoreHistory]
  [HierarchyRoot]
    public class TicketStageRecord: DORSANEXDomainObject
  {
    [Field]
    public Ticket Ticket { get; private set; }

    [Field]
    public DateTimeOffset StartDate { get; private set; }

    [Field]
    public DateTimeOffset? EndDate { get; private set; }

    /// <summary>
    /// The stage the ticket stands at: its record is not closed yet.
    /// </summary>
    public bool IsActual => EndDate == null;

    [Field]
    public TicketStageType StageType { get; private set; }

    /// <summary>
    /// Removing the creating user removes the records they created.
    /// </summary>
    [Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public User Creator { get; private set; }

    /// <summary>
    /// Makes IsActual false; a later call overwrites the stored end date.
    /// </summary>
    public void Close(DateTimeOffset endDate)
    {
      EndDate = endDate;
    }

    /// <summary>
    /// The timestamp becomes StartDate and EndDate is left null, so a new record starts as actual.
    /// </summary>
    public static TicketStageRecord Create(Ticket ticket, DateTimeOffset timestamp, TicketStageType stageType, User creator)
    {
      return new TicketStageRecord(ticket, timestamp, stageType, creator);
    }
    protected TicketStageRecord(Ticket ticket, DateTimeOffset timestamp, TicketStageType stageType, User user)
    {
      // Creator comes from the user argument; after the fields are assigned Initialize runs, and a
      // failure goes to InitializationError before being rethrown.
      try {
          this.Ticket = ticket;
          this.StartDate = timestamp;
          this.StageType = stageType;
          Creator = user;
          Initialize(typeof(TicketStageRecord));
      }
      catch (Exception e) {
        InitializationError(typeof(TicketStageRecord), e);
        throw;
      }
    }

    // Constructors
#pragma warning disable 162

    protected TicketStageRecord(SerializationInfo info, StreamingContext context)
    : base(info, context)
    {
    }

    /// <summary>
    /// Passes straight to the base without setting fields.
    /// </summary>
    protected TicketStageRecord(Session session, EntityState state)
    : base (session, state)
    {
    }

#pragma warning restore 162

  }
}
