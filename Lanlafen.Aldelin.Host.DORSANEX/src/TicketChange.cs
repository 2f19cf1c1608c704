/*
 * Defines immutable records of changes made to a ticket: the abstract TicketChange holds the
 * ticket, equipment, acting user, time and version, and each subclass stands for one kind of
 * change. Every subclass forwards its identifiers to the base constructor and maps its own user
 * parameter (creator, assigner, acceptor, refuser, canceller, closer) onto ActionUser. Text
 * messages are fixed at construction. DTO payloads such as StageRecord, Message or Assignment have
 * setters and are filled in after the object is built.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Has no behaviour of its own, only get-only values copied from the primary constructor, so these
/// fields cannot be altered once a change exists.
/// </summary>
public abstract class TicketChange(
  long     ticketId,
  long     equipmentId,
  long     userId,
  DateTimeOffset    timestamp,
  int      versionId)
{
    public long TicketId { get; } = ticketId;
    public long EquipmentId { get; } = equipmentId;
    
    /// <summary>
    /// Stores the userId parameter, whose meaning depends on the subclass: the creator for a
    /// created ticket, the assigner for an assignment, the refuser for a refusal, and so on.
    /// </summary>
    public long ActionUser { get; } = userId;
    
    public DateTimeOffset Timestamp { get; } = timestamp;
    
    /// <summary>
    /// This is an int, whereas TicketDto.VersionId is a long, so taking a version from the DTO
    /// needs a narrowing conversion.
    /// </summary>
    public int VersionId { get; } = versionId;
}

public class TicketStageRecordAdded(
    long      ticketId,
    long      equipmentId,
    long      userId,
    DateTimeOffset     timestamp,
    int       versionId) 
    : TicketChange(ticketId, equipmentId, userId, timestamp, versionId)
{
    /// <summary>
    /// Has a public setter and no initializer, so it stays null until the code building the change
    /// assigns it.
    /// </summary>
    public TicketStageRecordDto StageRecord { get; set; }
}

/// <summary>
/// Unlike the base, this constructor takes ticketTypeId and comment before the creator id, so
/// positional callers must follow this order.
/// </summary>
public class TicketCreatedChange(
    long      ticketId,
    long      equipmentId,
    long      ticketTypeId,
    string?   comment,
    long      creatorId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, creatorId, timestamp, versionId)
{
    public long TicketTypeId { get; } = ticketTypeId;
    
    /// <summary>
    /// Exposes the constructor's comment parameter and may be null, unlike the non-nullable Message
    /// strings on the accept, refuse, cancel and close changes.
    /// </summary>
    public string? Message { get; } = comment;   
    
    public TicketStageRecordDto StageRecord { get; set; }
}

public class TicketRemoveChange(
    long      ticketId,
    long      equipmentId,
    long      userId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, userId, timestamp, versionId);

public class TicketAddMessageChange(
    long      ticketId,
    long      equipmentId,
    long      userId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, userId, timestamp, versionId)
{
    /// <summary>
    /// Here Message is a whole TicketMessageDto assigned after construction, not a string passed to
    /// the constructor.
    /// </summary>
    public TicketMessageDto Message { get; set; }
}

public class TicketAssignChange(
    long      ticketId,
    long      equipmentId,
    long      assignedByUserId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, assignedByUserId, timestamp, versionId)
{
    public TicketAssignmentDto Assignment { get; set; }
}

public class TicketAssignAcceptChange(
    long      ticketId,
    long      equipmentId,    
    long      acceptedByUserId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, acceptedByUserId, timestamp, versionId);

/// <summary>
/// As in every change that carries text, the message parameter comes before the user id.
/// </summary>
public class TicketAssignRefuseChange(
    long      ticketId,
    long      equipmentId,
    string    message,
    long      refusedByUserId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, refusedByUserId, timestamp, versionId)
{
    public string Message { get; } = message;
}


public class TicketStartChange(
    long      ticketId,
    long      equipmentId,
    long      userId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, userId, timestamp, versionId);

public class TicketCompleteChange(
    long      ticketId,
    long      equipmentId,
    long      userId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, userId, timestamp, versionId);
 
public class TicketCompleteAcceptChange(
    long      ticketId,
    long      equipmentId,
    string    message,    
    long      acceptedByUserId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, acceptedByUserId, timestamp, versionId)
{
    public string Message { get; } = message;
}

public class TicketCompleteRefuseChange(
    long      ticketId,
    long      equipmentId,
    string    message,
    long      refusedByUserId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, refusedByUserId, timestamp, versionId)
{
    public string Message { get; } = message;   
}

public class TicketCancelChange(
    long      ticketId,
    long      equipmentId,
    string    message,
    long      cancelledByUserId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, cancelledByUserId, timestamp, versionId)
{
    public string Message { get; } = message;
}

public class TicketCloseChange(  
    long      ticketId,
    long      equipmentId,
    string    message,
    long      closedByUserId,
    DateTimeOffset    timestamp,
    int       versionId)
    : TicketChange(ticketId, equipmentId, closedByUserId, timestamp, versionId)
{
    public string Message { get; } = message;
}
