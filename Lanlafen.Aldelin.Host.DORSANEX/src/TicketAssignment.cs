/*
 * Records one period during which a user is a ticket's executor, with who made the assignment and
 * when it started. End stays null while the assignment is open; Close sets it once and throws on a
 * second call. Ticket creates these objects in SetExecutor and ChangeExecutor.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class TicketAssignment : DORSANEXDomainObject
  {
    [Field]
    public Ticket Ticket { get; private set; }

    [Field]
    public DorsanexUser Executor { get; private set; }

    [Field]
    public DorsanexUser AssignedBy { get; private set; }

    [Field]
    public DateTimeOffset Start { get; private set; }

    [Field]
    public DateTimeOffset? End { get; private set; }

    /// <summary>
    /// Ends the assignment only once; a second call throws instead of overwriting the first end
    /// time.
    /// </summary>
    public void Close(DateTimeOffset timestamp)
    {
      if ( End != null ) {
        throw new InvalidOperationException();
      }

      End = timestamp;
    }

    /// <summary>
    /// The arguments are stored as given, with no null checks; End starts null, which marks the
    /// assignment as open.
    /// </summary>
    public TicketAssignment(Ticket ticket, DorsanexUser executor, DorsanexUser assignedBy, DateTimeOffset start)
    {
      try {
        this.Ticket = ticket;
        this.Executor = executor;
        this.AssignedBy = assignedBy;
        this.Start = start;

        this.Initialize(typeof(TicketAssignment));
      } catch (Exception exception) {
        this.InitializationError(typeof(TicketAssignment), exception);
        throw;
      }
    }

    protected TicketAssignment(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    protected TicketAssignment(Session session, EntityState state)
      : base(session, state)
    {
    }
  }
}
