using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using @this = TicketExportRequestBase;

/// <summary>
/// Ticket export request base object.
/// </summary>
public class TicketExportRequestBase
{
    /// <summary>
    /// Ticket id.
    /// </summary>
    public long Id { get; }

    /// <summary>
    /// Equipment id.
    /// </summary>
    public long EquipmentId { get; }

    /// <summary>
    /// Event timestamp.
    /// </summary>
    public DateTimeOffset Timestamp { get; }

    /// <summary>
    /// Copies the identifying fields from the change so the request no longer depends on the change
    /// object once it is queued for export after the transaction.
    /// </summary>
    public TicketExportRequestBase(TicketChange ticketChangeAction)
    {
        Id = ticketChangeAction.TicketId;
        EquipmentId = ticketChangeAction.EquipmentId;
        Timestamp = ticketChangeAction.Timestamp;
    }
}
