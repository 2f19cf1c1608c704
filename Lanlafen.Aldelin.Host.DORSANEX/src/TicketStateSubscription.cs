/*
 * Pushes a ticket-state notification to one SignalR client whenever a change to its requested
 * ticket is published, except when the change adds a message. Subscribe registers Filter and
 * Notify with TicketNotificationService, and Dispose ends that registration.
 */
using System.Reactive.Subjects;
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Two parameter objects are equal when they name the same TicketId, and the hash uses only that id
/// so that it agrees with Equals.
/// </summary>
public class TicketStateChangedParams : SignalRSubscriptionParams
{
    public long TicketId { get; set; }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return this.TicketId.GetHashCode();
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        return obj is TicketStateChangedParams p && p.TicketId == this.TicketId;
    }
}

public sealed class TicketStateSubscription : SignalRSubscription<ISignalRClient, TicketStateChangedParams>
{
    private readonly TicketNotificationService ticketNotificationService;
    private IDisposable subscription;

    public TicketStateSubscription(TicketNotificationService ticketNotificationService, ISignalRClient client,
        TicketStateChangedParams request) : base(client, request)
    {
        this.ticketNotificationService = ticketNotificationService;
    }

    public override void Subscribe()
    {
        this.subscription = ticketNotificationService.Subscribe(Filter, Notify);
    }

    public override void Dispose()
    {
        this.subscription?.Dispose();
    }

    private bool Filter(TicketChange change)
    {
        return change.TicketId == Request.TicketId && change is not TicketAddMessageChange;
    }

    private void Notify(TicketChange change)
    {
        // The response carries only the ticket id, not the changed state.
        this.Client.TicketStateChanged(new TicketStateChangedResponse {TicketId = change.TicketId});
    }
}
