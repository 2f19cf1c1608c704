/*
 * Forwards error notifications of program pack uploads to a SignalR client, either for one pack or
 * for all packs. Subscribe registers HandleErrors with the upload notification service for
 * ErrorsNotificationItem. HandleErrors filters each item by the requested pack identifier and
 * sends a ProgramPackErrorsOccurredResponse. Dispose ends that registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProgramPackErrorsOccurredResponse
{
    public Guid PackIdentifier { get; set; }
    public Guid ItemIdentifier { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public int TotalErrorCount { get; set; }
    public required string[] Errors { get; set; }
}

public class ProgramPackErrorsOccurredParams: SignalRSubscriptionParams
{
    /// <summary>
    /// Kept as text and parsed again on each notification. The default, the empty Guid's text,
    /// selects every pack.
    /// </summary>
    public string PackIdentifier { get; set; } = Guid.Empty.ToString();
    
    public override bool Equals(object? obj)
    {
        if (obj is ProgramPackErrorsOccurredParams packParams && base.Equals(obj))
        {
            return this.PackIdentifier == packParams.PackIdentifier;
        }

        return false;
    }

    /// <summary>
    /// Hashes only PackIdentifier while Equals also uses the base comparison, so equal instances
    /// still share a hash.
    /// </summary>
    public override int GetHashCode()
    {
        return this.PackIdentifier.GetHashCode();
    }
}

public sealed class ProgramPackErrorsSubscription : SignalRSubscription<ISignalRClient, ProgramPackErrorsOccurredParams>
{
    private IDisposable? errorsSubscription;
    private readonly UploadProgramPackNotificationService notificationService;

    public ProgramPackErrorsSubscription(UploadProgramPackNotificationService notificationService, ISignalRClient client, ProgramPackErrorsOccurredParams request)
        : base(client, request)
    {
        this.notificationService = notificationService;
    }

    public override void Subscribe()
    {
        this.errorsSubscription = this.notificationService.Subscribe<ErrorsNotificationItem>(this.HandleErrors);
    }

    private void HandleErrors(ErrorsNotificationItem item)
    {
        // A PackIdentifier that fails to parse as a Guid suppresses every notification. The empty
        // Guid accepts items of every pack, and any other value accepts only items of that pack.
        if (Guid.TryParse(this.Request.PackIdentifier, out var requestPackIdentifier) &&
            requestPackIdentifier is var packIdentifier && (packIdentifier == Guid.Empty || packIdentifier == item.PackIdentifier))
        {
            this.Client.ProgramPackErrorsOccurred(new ProgramPackErrorsOccurredResponse
            {
                PackIdentifier = item.PackIdentifier,
                ItemIdentifier = item.ItemIdentifier,
                TimeStamp = item.TimeStamp,
                TotalErrorCount = item.TotalErrorCount,
                Errors = item.Errors
            });
        }
    }
    
    public override void Dispose() => this.errorsSubscription?.Dispose();
}
