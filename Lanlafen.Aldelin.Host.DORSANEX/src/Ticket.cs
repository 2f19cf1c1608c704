/*
 * Models a work ticket raised for a piece of equipment, with its current stage record, its current
 * executor assignment and the sets of stage records, messages and assignments. Create opens the
 * ticket with a New stage record by the author. MoveToStage closes the current stage record and
 * opens the next one, SetExecutor and ChangeExecutor keep a single open assignment, and Close ends
 * the stage record, the assignment and the ticket. TicketStageTransitions lists the stages each
 * role may move to from each stage; the methods here do not check those tables themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class Ticket : DORSANEXDomainObject
  {
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.None)]
    public Equipment Equipment { get; private set; }

    [Field]
    public DateTimeOffset StartDate { get; private set; }

    [Field]
    public DateTimeOffset? DueDate { get; private set; }

    /// <summary>
    /// Null while the ticket is open, which Specification.Opened tests; only Close sets it.
    /// </summary>
    [Field]
    public DateTimeOffset? EndDate { get; private set; }

    [Field]
    public bool ProductionHalt { get; private set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
    public DorsanexUser Author { get; protected set; }

    /// <summary>
    /// Unlike the other fields this setter is public; it stays null until SetExecutor runs.
    /// </summary>
    [Field]
    public TicketAssignment CurrentAssignment { get; set; }

    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Deny, OnOwnerRemove = OnRemoveAction.None)]
    public TicketType TicketType { get; private set; }

    [Field]
    public TicketStageRecord CurrentStageRecord { get; private set; }

    [Field]
    [Association(PairTo = nameof(TicketStageRecord.Ticket), OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Clear)]
    public EntitySet<TicketStageRecord> StageRecords { get; private set; }

    [Field]
    [Association(PairTo = nameof(TicketMessage.Ticket), OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Clear)]
    public EntitySet<TicketMessage> Messages { get; private set; }

    [Field]
    [Association(PairTo = nameof(TicketAssignment.Ticket), OnTargetRemove = OnRemoveAction.Cascade, OnOwnerRemove = OnRemoveAction.Clear)]
    public EntitySet<TicketAssignment> Assignments { get; private set; }

    /// <summary>
    /// Only for the first assignment: it throws if one already exists, and the stage is left
    /// unchanged.
    /// </summary>
    public void SetExecutor(DorsanexUser assignTo, DorsanexUser assignBy, DateTimeOffset timestamp)
    {
      if (CurrentAssignment != null) {
        throw new InvalidOperationException();
      }

      CurrentAssignment = new TicketAssignment(this, assignTo, assignBy, timestamp);
    }

    public void ChangeExecutor(DorsanexUser assignTo, DorsanexUser assignBy, DateTimeOffset timestamp)
    {
      if (CurrentAssignment == null) {
        throw new InvalidOperationException();
      }

      // Reassignment is allowed only while the stage is AssignedToExecutor, which matches the
      // dispatcher's AssignedToExecutor to AssignedToExecutor transition.
      if (CurrentStageRecord.StageType != TicketStageType.AssignedToExecutor) {
        throw new InvalidOperationException();
      }

      // The old assignment is ended first, at the same timestamp, so only one assignment stays
      // open; TicketAssignment.Close throws if it had already ended.
      CurrentAssignment.Close(timestamp);
      CurrentAssignment = new TicketAssignment(this, assignTo, assignBy, timestamp);
    }

    public void Close(DateTimeOffset timestamp)
    {
      // The stage record is closed first, so if the assignment's Close throws, EndDate stays unset
      // while the stage record is already closed.
      CurrentStageRecord.Close(timestamp);
      CurrentAssignment?.Close(timestamp);
      EndDate = timestamp;
    }

    public void MoveToStage(TicketStageType nextStageType, DateTimeOffset timestamp, DorsanexUser user)
    {
      // The next stage is not checked against TicketStageTransitions or ClosedStages; whatever
      // stage is passed becomes current.
      CurrentStageRecord.Close(timestamp);
      CurrentStageRecord = TicketStageRecord.Create(this, timestamp, nextStageType, user);
    }

    public TicketMessage AddMessage(DorsanexUser user, string message, DateTimeOffset timestamp)
    {
      return TicketMessage.Create(this, timestamp, user, message);
    }

    public static class Specification
    {
      /// <summary>
      /// An expression tree rather than a delegate, so it can be used in a query Where clause.
      /// </summary>
      public static Expression<Func<Ticket, bool>> Opened => ticket => ticket.EndDate == null;
    }
    
    public static class TicketStageTransitions
    {
      /// <summary>
      /// Each table is keyed by the current stage and lists the stages that role may choose next;
      /// an empty array means the role cannot move on. All ten stages appear in every table.
      /// </summary>
      public static Dictionary<TicketStageType, TicketStageType[]> NextForAuthor;
      public static Dictionary<TicketStageType, TicketStageType[]> NextForExecutor;
      public static Dictionary<TicketStageType, TicketStageType[]> NextForDispatcher;
      public static TicketStageType[] ClosedStages;

      static TicketStageTransitions()
      {
        // Before execution starts, the author can only cancel; after CompletedByExecutor, the
        // author chooses between accepting and refusing.
        NextForAuthor = new Dictionary<TicketStageType, TicketStageType[]>
        {
          {TicketStageType.New, new[] {TicketStageType.Cancelled}},
          {TicketStageType.AssignedToExecutor, new[] {TicketStageType.Cancelled}},
          {TicketStageType.AcceptedByExecutor, new[] {TicketStageType.Cancelled}},
          {TicketStageType.ExecutionImpossible, Array.Empty<TicketStageType>()},
          {TicketStageType.ExecutionRefused, Array.Empty<TicketStageType>()},
          {TicketStageType.Executing, Array.Empty<TicketStageType>()},
          {
            TicketStageType.CompletedByExecutor,
            new[] {TicketStageType.AcceptedByAuthor, TicketStageType.RefusedByAuthor}
          },
          {TicketStageType.AcceptedByAuthor, Array.Empty<TicketStageType>()},
          {TicketStageType.RefusedByAuthor, Array.Empty<TicketStageType>()},
          {TicketStageType.Cancelled, Array.Empty<TicketStageType>()},
        };

        // Executor path: New, AssignedToExecutor, AcceptedByExecutor, Executing,
        // CompletedByExecutor; at AssignedToExecutor the executor may instead refuse or report
        // that execution is impossible.
        NextForExecutor = new Dictionary<TicketStageType, TicketStageType[]>
        {
          {TicketStageType.New, new[] {TicketStageType.AssignedToExecutor}},
          {
            TicketStageType.AssignedToExecutor,
            new[] {TicketStageType.AcceptedByExecutor, TicketStageType.ExecutionRefused, TicketStageType.ExecutionImpossible}
          },
          {TicketStageType.AcceptedByExecutor, new[] {TicketStageType.Executing}},
          {TicketStageType.ExecutionImpossible, Array.Empty<TicketStageType>()},
          {TicketStageType.ExecutionRefused, Array.Empty<TicketStageType>()},
          {TicketStageType.Executing, new[] {TicketStageType.CompletedByExecutor}},
          {TicketStageType.CompletedByExecutor, Array.Empty<TicketStageType>()},
          {TicketStageType.AcceptedByAuthor, Array.Empty<TicketStageType>()},
          {TicketStageType.RefusedByAuthor, Array.Empty<TicketStageType>()},
          {TicketStageType.Cancelled, Array.Empty<TicketStageType>()},
        };

        // The dispatcher assigns from New and may reassign while the stage is still
        // AssignedToExecutor.
        NextForDispatcher = new Dictionary<TicketStageType, TicketStageType[]>
        {
          {TicketStageType.New, new[] {TicketStageType.AssignedToExecutor}},
          {TicketStageType.AssignedToExecutor, new[] {TicketStageType.AssignedToExecutor}},
          {TicketStageType.AcceptedByExecutor, Array.Empty<TicketStageType>()},
          {TicketStageType.ExecutionImpossible, Array.Empty<TicketStageType>()},
          {TicketStageType.ExecutionRefused, Array.Empty<TicketStageType>()},
          {TicketStageType.Executing, Array.Empty<TicketStageType>()},
          {TicketStageType.CompletedByExecutor, Array.Empty<TicketStageType>()},
          {TicketStageType.AcceptedByAuthor, Array.Empty<TicketStageType>()},
          {TicketStageType.RefusedByAuthor, Array.Empty<TicketStageType>()},
          {TicketStageType.Cancelled, Array.Empty<TicketStageType>()},
        };

        // These five stages have empty transition lists for all three roles; CompletedByExecutor
        // is not among them because the author still has to act.
        ClosedStages = new[]
        {
          TicketStageType.ExecutionImpossible,
          TicketStageType.ExecutionRefused,
          TicketStageType.AcceptedByAuthor,
          TicketStageType.RefusedByAuthor,
          TicketStageType.Cancelled,
        };
      }
    }

    /// <summary>
    /// startTime becomes both StartDate and the timestamp of the initial New stage record.
    /// </summary>
    public static Ticket Create(Equipment equipment, DateTimeOffset startTime, DateTimeOffset? dueDate, bool productionHalt, TicketType ticketType, DorsanexUser author)
    {
      return new Ticket(equipment, startTime, dueDate, productionHalt, ticketType, author);
    }

    protected Ticket(
      Equipment equipment,
      DateTimeOffset timestamp,
      DateTimeOffset? dueDate,
      bool productionHalt,
      TicketType ticketType,
      DorsanexUser author)
    {
      try
      {
        this.Equipment = equipment;
        this.TicketType = ticketType;
        this.Author = author;
        this.StartDate = timestamp;
        this.DueDate = dueDate;
        this.ProductionHalt = productionHalt;

        // Setting the current record here gives MoveToStage, ChangeExecutor and Close a record to
        // dereference.
        this.CurrentStageRecord = TicketStageRecord.Create(this, timestamp, TicketStageType.New, author);

        this.Initialize(typeof(Ticket));
      }
      catch (Exception exception)
      {
        this.InitializationError(typeof(Ticket), exception);
        throw;
      }
    }

    protected Ticket(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    protected Ticket(Session session, EntityState state)
      : base(session, state)
    {
    }
  }
}
