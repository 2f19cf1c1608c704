/*
 * Notifies a SignalR client when a shift target moves to or from one user. Subscribe registers a
 * filter and a callback with the shift target notification service. The filter selects changes in
 * which the requested user is the old or the new user. The callback sends the change's identifier
 * with the new user identifier. Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using NJsonSchema.Annotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class ShiftTargetChangedResponse
{
    public long Id { get; set; }
    public long UserId { get; set; }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class ShiftTargetChangedParams: SignalRSubscriptionParams
{
    public long UserId { get; set; }
    
    public override bool Equals(object? obj)
    {
        return obj is ShiftTargetChangedParams paramsEvent && UserId == paramsEvent.UserId;
    }

    public override int GetHashCode()
    {
        // Hashes only UserId, the one field Equals compares.
        return HashCode.Combine(UserId);
    }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed class ShiftTargetChangedSubscription: SignalRSubscription<ISignalRClient, ShiftTargetChangedParams>
{
    private readonly IShiftTargetNotificationService shiftTargetNotificationService;
    private readonly ILogger<ShiftTargetChangedSubscription> logger;
    private IDisposable? subscription;

    public ShiftTargetChangedSubscription(
        ILogger<ShiftTargetChangedSubscription> logger,
        IShiftTargetNotificationService shiftTargetNotificationService,
        ISignalRClient client,
        ShiftTargetChangedParams request) : base(client, request)
    {
        this.shiftTargetNotificationService = shiftTargetNotificationService;
        this.logger = logger;
    }
    
    public override void Subscribe()
    {
        // Both directions match. When a target moves from user 5 to user 8, subscribers for 5 and
        // for 8 are both notified, and both receive UserId 8.
        subscription = shiftTargetNotificationService.Subscribe(
            action => action.OldUserId == Request.UserId || action.NewUserId == Request.UserId,
            action =>
            {
                // Send failures are logged rather than thrown back into the notification service.
                try
                {
                    Client.ShiftTargetChanged(new ShiftTargetChangedResponse
                    {
                        Id = action.Id,
                        UserId = action.NewUserId
                    });
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Error in ShiftTargetChangedSubscription");
                }
            });
    }
    
    public override void Dispose() => subscription?.Dispose();
}
