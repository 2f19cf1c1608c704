/*
 * Tells a SignalR client when the schedule assigned to one work center changes state. Subscribe
 * registers a handler for ScheduleStateChangedEvent on the schedule observable. For each event,
 * the handler looks up the work center's schedule in the cache and sends a
 * ScheduleShiftStartedResponse when the event's schedule matches. Dispose ends the registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using NJsonSchema.Annotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class ScheduleShiftStartedParams: SignalRSubscriptionParams
{
    public long WorkCenterId { get; set; }
    
    public override bool Equals(object? obj)
    {
        // Compares only WorkCenterId and does not call the base comparison.
        return obj is ScheduleShiftStartedParams @params && WorkCenterId == @params.WorkCenterId;
    }

    public override int GetHashCode()
    {
        return WorkCenterId.GetHashCode();
    }
}

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class ScheduleShiftStartedResponse
{
    public long WorkCenterId { get; set; }
}

public sealed class ScheduleShiftStartedSubscription : SignalRSubscription<ISignalRClient, ScheduleShiftStartedParams>
{
    private readonly IScheduleObservable scheduleObservable;
    private readonly IWorkCenterScheduleCache workCenterScheduleCache;
    private readonly ILogger<ScheduleShiftStartedSubscription> logger;
    private IDisposable? subscription;

    public ScheduleShiftStartedSubscription(
        IScheduleObservable scheduleObservable,
        IWorkCenterScheduleCache workCenterScheduleCache,
        ILogger<ScheduleShiftStartedSubscription> logger,
        ISignalRClient client,
        ScheduleShiftStartedParams request) : base(client, request)
    {
        this.scheduleObservable = scheduleObservable;
        this.workCenterScheduleCache = workCenterScheduleCache;
        this.logger = logger;
    }

    public override void Subscribe()
    {
        subscription = scheduleObservable.Subscribe<ScheduleStateChangedEvent>(@event =>
        {
            // Lookup and send failures are logged and swallowed, so they do not reach the
            // observable that raised the event.
            try
            {
                // Looked up on every event rather than once at subscribe time, so a schedule newly
                // assigned to the work center is matched from the next event on.
                var scheduleId = workCenterScheduleCache.GetScheduleIdForWorkCenter(Request.WorkCenterId);
                if (@event.ScheduleId == scheduleId)
                {
                    Client.ScheduleShiftStarted(new ScheduleShiftStartedResponse
                    {
                        WorkCenterId = Request.WorkCenterId
                    });
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error notifying client:");
            }
        });
    }
    
    public override void Dispose() => subscription?.Dispose();
}
