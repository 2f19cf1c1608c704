/*
 * Sends a work center's customData to one SignalR client whenever that data changes in the
 * realtime context. Subscribe watches the customData subtree of the context named by the work
 * center id. Notify then reads the whole subtree back from IContextStorageService and pushes it
 * together with the id. Dispose ends the watch.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.RealtimeContext.ContextStorage;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterCustomDataUpdatedResponse
{
    public required long WorkCenterId { get; set; }
    public required string CustomData { get; set; }
}

/// <summary>
/// Equality and the hash use only WorkCenterId.
/// </summary>
public class WorkCenterCustomDataUpdatedParams : SignalRSubscriptionParams
{
    public long WorkCenterId { get; set; }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return this.WorkCenterId.GetHashCode();
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        return obj is WorkCenterCustomDataUpdatedParams p && p.WorkCenterId == this.WorkCenterId;
    }
}

public sealed class WorkCenterCustomDataUpdateSubscription : SignalRSubscription<ISignalRClient, WorkCenterCustomDataUpdatedParams>
{
    private readonly string rtContextId;
    private readonly IContextChangesNotifier notifier;
    private readonly IContextStorageService storageService;
    private IDisposable subscription;

    public WorkCenterCustomDataUpdateSubscription(IContextChangesNotifier notifier, IContextStorageService storageService, ISignalRClient client,
        WorkCenterCustomDataUpdatedParams request) : base(client, request)
    {
        this.notifier = notifier;
        this.storageService = storageService;
        // The context id is the work center id as decimal text: WorkCenterId 42 gives "42", and
        // the watched path becomes "42/customData".
        this.rtContextId = this.Request.WorkCenterId.ToString();
    }

    public override void Subscribe()
    {
        SubscriptionFilter[] filters =
        [
            new(rtContextId + "/customData", ChangeKind.Subtree)
        ];

        this.subscription = this.notifier.Subscribe(filters, Notify);
    }

    private void Notify(KeyValuePair<string, NodeChange>[] _)
    {
        // The change details are ignored and the current subtree is reread as a string; nothing is
        // sent unless the read returns Outcome.Success.
        Outcome outcome = this.storageService.GetSubtree(rtContextId, "customData", out string customData);
        if (outcome == Outcome.Success)
        {
            this.Client.WorkCenterCustomDataUpdated(new WorkCenterCustomDataUpdatedResponse
            {
                WorkCenterId = Request.WorkCenterId,
                CustomData = customData
            });
        }
    }

    /// <inheritdoc />
    public override void Dispose()
    {
        this.subscription?.Dispose();
    }
}
