/*
 * Sends a SignalR client the history entries added to one ticket: messages, assignments and stage
 * records. Subscribe registers Filter and Notify with the ticket notification service. Filter
 * keeps only changes of the requested ticket. Notify turns each supported change type into a
 * TicketHistoryItemAddedResponse carrying the matching item and its own timestamp. Dispose ends
 * the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using NJsonSchema.Annotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class TicketHistoryItemAddedResponse
{
    /// <summary>
    /// Identifier of the carried item, not of the ticket. Notify sets only the one of Assignment,
    /// Message and StageRecord that matches ItemType.
    /// </summary>
    public required long Id { get; set; }
    public required DateTimeOffset Timestamp { get; set; }
    public required TicketHistoryItemType ItemType { get; set; }
    public TicketAssignmentDto? Assignment { get; set; }
    public TicketMessageDto? Message { get; set; }
    public TicketStageRecordDto? StageRecord { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class TicketHistoryItemAddedParams : SignalRSubscriptionParams
{
    public long TicketId { get; set; }

    public override int GetHashCode()
    {
        // Hashes the same single field Equals compares.
        return TicketId.GetHashCode();
    }

    public override bool Equals(object? obj)
    {
        return obj is TicketHistoryItemAddedParams d && d.TicketId == TicketId;
    }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed class TicketHistorySubscription(
    TicketNotificationService ticketNotificationService,
    ISignalRClient client,
    TicketHistoryItemAddedParams request) : SignalRSubscription<ISignalRClient, TicketHistoryItemAddedParams>(client, request)
{
    private IDisposable? subscription;

    public override void Subscribe()
    {
        subscription = ticketNotificationService.Subscribe(Filter, Notify);
    }

    private bool Filter(TicketChange change)
    {
        return change.TicketId == Request.TicketId;
    }

    private void Notify(TicketChange change)
    {
        // Change types other than the three cases below fall through without sending anything.
        switch (change)
        {
            // Message entries take their identifier and timestamp from the message itself.
            case TicketAddMessageChange c:
                Client.TicketHistoryItemAdded(new TicketHistoryItemAddedResponse
                {
                    Id = c.Message.Id,
                    ItemType = TicketHistoryItemType.Message,
                    Timestamp = c.Message.Timestamp,
                    Message = c.Message
                });
                break;
            // Assignment entries are dated by the assignment's start.
            case TicketAssignChange c:
                Client.TicketHistoryItemAdded(new TicketHistoryItemAddedResponse
                {
                    Id = c.Assignment.Id,
                    ItemType = TicketHistoryItemType.Assignment,
                    Timestamp = c.Assignment.Start,
                    Assignment = c.Assignment
                });
                break;
            // Stage entries are dated by the stage record's start date.
            case TicketStageRecordAdded c:
                Client.TicketHistoryItemAdded(new TicketHistoryItemAddedResponse
                {
                    Id = c.StageRecord.Id,
                    ItemType = TicketHistoryItemType.Stage,
                    Timestamp = c.StageRecord.StartDate,
                    StageRecord = c.StageRecord
                });
                break;
        }
    }

    public override void Dispose() => subscription?.Dispose();
}

/// <summary>
/// Carries only the ticket identifier.
/// </summary>
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class TicketStateChangedResponse
{
    public long TicketId { get; set; }
}
