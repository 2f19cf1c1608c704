using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Ticket created export request.
/// </summary>
public class TicketCreatedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// Ticket type.
    /// </summary>
    public long TicketType { get; }

    /// <summary>
    /// Create ticket user.
    /// </summary>
    public long CreateUser { get; }

    /// <summary>
    /// Ticket message.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// Equipment active jobs.
    /// </summary>
    public JobStateDto[] ActiveJobs { get; set; }

    /// <summary>
    /// The active jobs are captured when the request is built, so the export shows the jobs running
    /// on the equipment at creation time rather than when the message is written.
    /// </summary>
    public TicketCreatedExportRequest(
        TicketChange ticketChangeAction,
        long ticketType,
        long user,
        string message,
        JobStateDto[] activeJobs)
        : base(ticketChangeAction)
    {
        TicketType = ticketType;
        CreateUser = user;
        Message = message;
        // This is kept as passed in; the data provider calls Select on it, so a null here makes
        // building the XML fail instead of producing an empty list.
        ActiveJobs = activeJobs;
    }
}

/// <summary>
/// Ticket assigned export request.
/// </summary>
public class TicketAssignedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who made the assignment.
    /// </summary>
    public long AssignByUser { get; }

    /// <summary>
    /// User to whom the ticket is assigned.
    /// </summary>
    public long AssignToUser { get; }

    /// <summary>
    /// The assigner comes from the change's acting user, and the assignee is the executor of the
    /// assignment at the moment the change was seen.
    /// </summary>
    public TicketAssignedExportRequest(TicketChange ticketChangeAction, long assignByUser, long assignToUser)
        : base(ticketChangeAction)
    {
        AssignByUser = assignByUser;
        AssignToUser = assignToUser;
    }
}

/// <summary>
/// Ticket assign accepted export request.
/// </summary>
public class TicketAssignAcceptedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who accepted the assign.
    /// </summary>
    public long AcceptUser { get; }

    /// <summary>
    /// The accepting user is the user who acted on the change.
    /// </summary>
    public TicketAssignAcceptedExportRequest(TicketChange ticketChangeAction, long acceptUser)
        : base(ticketChangeAction)
    {
        AcceptUser = acceptUser;
    }
}

/// <summary>
/// Ticket assign refused export request.
/// </summary>
public class TicketAssignRefusedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who refused the assign.
    /// </summary>
    public long RefuseUser { get; }

    /// <summary>
    /// Refuse message.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// Message may be null; it is serialized as an optional attribute, which is then left out.
    /// </summary>
    public TicketAssignRefusedExportRequest(TicketChange ticketChangeAction, long refuseUser, string message)
        : base(ticketChangeAction)
    {
        RefuseUser = refuseUser;
        Message = message;
    }
}

/// <summary>
/// Ticket started export request.
/// </summary>
public class TicketStartedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who started the ticket.
    /// </summary>
    public long StartUser { get; }

    /// <summary>
    /// The starting user is the user who acted on the change.
    /// </summary>
    public TicketStartedExportRequest(TicketChange ticketChangeAction, long startUser)
        : base(ticketChangeAction)
    {
        StartUser = startUser;
    }
}

/// <summary>
/// Ticket completed export request.
/// </summary>
public class TicketCompletedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who completed the ticket.
    /// </summary>
    public long CompleteUser { get; }

    /// <summary>
    /// The completing user is the user who acted on the change.
    /// </summary>
    public TicketCompletedExportRequest(TicketChange ticketChangeAction, long completeUser)
        : base(ticketChangeAction)
    {
        CompleteUser = completeUser;
    }
}

/// <summary>
/// Ticket complete accepted export request.
/// </summary>
public class TicketCompleteAcceptedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who accepted completeness ticket.
    /// </summary>
    public long AcceptUser { get; }

    /// <summary>
    /// Acceptance of completion is a separate step from accepting an assignment and is exported as
    /// its own element type.
    /// </summary>
    public TicketCompleteAcceptedExportRequest(TicketChange ticketChangeAction, long acceptUser)
        : base(ticketChangeAction)
    {
        AcceptUser = acceptUser;
    }
}

/// <summary>
/// Ticket complete refused export request.
/// </summary>
public class TicketCompleteRefusedExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who refused completeness ticket.
    /// </summary>
    public long RefuseUser { get; }

    /// <summary>
    /// Refuse message.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// Refusal of completion carries its own message, separate from the refusal of an assignment.
    /// </summary>
    public TicketCompleteRefusedExportRequest(TicketChange ticketChangeAction, long refuseUser, string message)
        : base(ticketChangeAction)
    {
        RefuseUser = refuseUser;
        Message = message;
    }
}

/// <summary>
/// Ticket cancelled export request.
/// </summary>
public class TicketCancelledExportRequest : TicketExportRequestBase
{
    /// <summary>
    /// User who cancelled the ticket.
    /// </summary>
    public long CancelUser { get; }

    /// <summary>
    /// Cancellation message.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// The cancelling user and optional message are taken from the cancel change.
    /// </summary>
    public TicketCancelledExportRequest(TicketChange ticketChangeAction, long cancelUser, string message)
        : base(ticketChangeAction)
    {
        CancelUser = cancelUser;
        Message = message;
    }
}
