/*
 * Persistent entity for one message on a ticket, recording its author, text and time; every field
 * is set once through Create and has no public setter.
 */
using System;
using System.Runtime.Serialization;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Weaving;
namespace Lanlafen.Aldelin.Host.DORSANEX {
  [IgnoreHistory]
  [HierarchyRoot]
  public class TicketMessage : DORSANEXDomainObject {
    [Field]
    public Ticket Ticket { get; private set; }

    [Field]
    public DateTimeOffset Timestamp { get; private set; }

    /// <summary>
    /// Removing the author user removes their messages too.
    /// </summary>
    [Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
    public Security.User Author { get; private set; }

    [Field]
    public string Message { get; private set; }

    public static TicketMessage Create(Ticket ticket, DateTimeOffset timestamp, Security.User author, string message) {
      return new TicketMessage(ticket, timestamp, author, message);
    }

    protected TicketMessage(Ticket ticket, DateTimeOffset timestamp, Security.User author, string message) {
      // Fields are assigned before Initialize runs; on any failure InitializationError receives
      // the type and the exception, which is then rethrown to the caller.
      try {
        this.Ticket = ticket;
        this.Timestamp = timestamp;
        this.Author = author;
        this.Message = message;
        Initialize(typeof(TicketMessage));
      }
      catch (Exception e) {
        InitializationError(typeof(TicketMessage), e);
        throw;
      }
    }

    // Constructors
#pragma warning disable 162

    protected TicketMessage(SerializationInfo info, StreamingContext context)
    : base(info, context)
    {
    }

    /// <summary>
    /// Base-only constructor that assigns no fields.
    /// </summary>
    protected TicketMessage(Session session, EntityState state)
    : base(session, state)
    {
    }

#pragma warning restore 162
  }
}
