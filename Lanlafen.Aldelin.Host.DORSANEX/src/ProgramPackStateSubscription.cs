/*
 * Forwards state changes of program pack uploads, with old and new progress state, to a SignalR
 * client for one pack or for all. Subscribe registers Handle with the upload notification service
 * for StateNotificationItem. Handle filters by the requested pack identifier and sends a
 * ProgramPackStateChangedResponse. Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProgramPackStateChangedResponse
{
    public Guid PackIdentifier { get; set; }
    public Guid ItemIdentifier { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public ProgressState OldState { get; set; }
    public ProgressState NewState { get; set; }
}

public class ProgramPackStateChangedParams: SignalRSubscriptionParams
{
    /// <summary>
    /// Text form of a Guid, parsed on every notification. The default empty Guid selects all packs.
    /// </summary>
    public string PackIdentifier { get; set; } = Guid.Empty.ToString();
    
    public override bool Equals(object? obj)
    {
        if (obj != null && obj is ProgramPackStateChangedParams packParams && base.Equals(obj))
        {
            return this.PackIdentifier == packParams.PackIdentifier;
        }

        return false;
    }

    /// <summary>
    /// Only PackIdentifier is hashed. This matches Equals, because equal instances must have equal
    /// identifiers.
    /// </summary>
    public override int GetHashCode()
    {
        return this.PackIdentifier.GetHashCode();
    }
}

public sealed class ProgramPackStateSubscription : SignalRSubscription<ISignalRClient, ProgramPackStateChangedParams>
{
    private IDisposable? stateSubscription;
    private readonly UploadProgramPackNotificationService notificationService;

    public ProgramPackStateSubscription(UploadProgramPackNotificationService notificationService, ISignalRClient client, ProgramPackStateChangedParams request)
        : base(client, request)
    {
        this.notificationService = notificationService;
    }

    public override void Subscribe()
    {
        this.stateSubscription = this.notificationService.Subscribe<StateNotificationItem>(this.Handle);
    }

    private void Handle(StateNotificationItem item)
    {
        // Text that does not parse blocks every notification: for example, "not-a-guid" sends
        // nothing. The empty Guid sends every pack's changes, and a specific Guid sends only that
        // pack's.
        if (Guid.TryParse(this.Request.PackIdentifier, out var requestPackIdentifier) &&
            requestPackIdentifier is var packIdentifier && (packIdentifier == Guid.Empty || packIdentifier == item.PackIdentifier))
        {
            this.Client.ProgramPackStateChanged(new ProgramPackStateChangedResponse
            {
                PackIdentifier = item.PackIdentifier,
                ItemIdentifier = item.ItemIdentifier,
                TimeStamp = item.TimeStamp,
                OldState = item.OldState,
                NewState = item.NewState
            });
        }
    }
    
    public override void Dispose() => this.stateSubscription?.Dispose();
}
