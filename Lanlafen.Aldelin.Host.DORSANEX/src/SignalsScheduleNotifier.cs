/*
 * Turns schedule events into WorkCenterScheduleStateChanged events, one for each work center of
 * the affected schedule, and registers them with the signal service. The subscription to the
 * schedule observable lives from InnerStart until InnerStop. The constructor hands ForceNotify to
 * the signal service, which calls it after replaying a signal's last events, so the current state
 * of every schedule is registered again.
 */
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalsScheduleNotifier : RuntimeBase
{
    private readonly IScheduleObservable scheduleObservable;
    private readonly IWorkCenterScheduleCache workCenterScheduleCache;
    private readonly IInScopeExecutor<ScheduleStateProvider> scheduleStateProviderExecutor;
    private readonly ISignalService signalService;
    private readonly IDateTimeOffsetProvider clock;
    private IDisposable? subscription;

    public SignalsScheduleNotifier(IScheduleObservable scheduleObservable,
                                   IWorkCenterScheduleCache workCenterScheduleCache,
                                   IInScopeExecutor<ScheduleStateProvider> scheduleStateProviderExecutor,
                                   ISignalService signalService,
                                   IDateTimeOffsetProvider clock)
    {
        this.scheduleObservable = scheduleObservable;
        this.workCenterScheduleCache = workCenterScheduleCache;
        this.scheduleStateProviderExecutor = scheduleStateProviderExecutor;
        this.signalService = signalService;
        this.clock = clock;

        signalService.SetScheduleForceNotifyCallback(ForceNotify);
    }

    /// <summary>
    /// IsWorkingTime needs a shift and no break. A shift with a break gives IsWorkingTime false and
    /// IsBreak true, and no shift with no break gives both false.
    /// </summary>
    private void NotifySignalService(long scheduleId, DateTimeOffset timestamp, ShiftInfo? shift, BreakInfo? @break)
    {
        var workCenters = this.workCenterScheduleCache.GetWorkCenters(scheduleId);
        foreach (WorkCenterScheduleCache.WorkCenter workCenter in workCenters)
        {
            var actualEvent = new WorkCenterScheduleStateChanged()
            {
                WorkCenterId = workCenter.Id,
                DriverIdentifier = workCenter.DriverIdentifier,
                EventStartTime = timestamp,
                IsWorkingTime = shift != null && @break == null,
                IsBreak = @break != null
            };

            this.signalService.RegisterEvent(actualEvent);
        }

    }

    private void HandleScheduleEvent(ScheduleEvent @event)
    {
        switch (@event)
        {
            case ScheduleCreatedEvent _:
            case ScheduleUpdatedEvent _:
                // For created and updated schedules, the current state is read at the clock's time
                // through a scoped provider.
                var state = this.scheduleStateProviderExecutor.ExecuteRead(provider => provider.GetCurrentScheduleState(@event.ScheduleId, this.clock.Now));
                NotifySignalService(state.ScheduleId, state.Timestamp, state.Shift, state.Break);
                break;
            case ScheduleRemovedEvent _:
                // A removed schedule triggers a republish of the states of all schedules.
                ForceNotify();
                break;
            case ScheduleStateChangedEvent sceEvent:
                NotifySignalService(sceEvent.ScheduleId, sceEvent.Timestamp, sceEvent.Shift, sceEvent.Break);
                break;
        }
    }

    /// <summary>
    /// Reads the state of every schedule at the current time and registers it for each schedule's
    /// work centers.
    /// </summary>
    private void ForceNotify()
    {
        var states = this.scheduleStateProviderExecutor.ExecuteRead(provider => provider.GetAllSchedulesStates(this.clock.Now));
        foreach (var state in states)
        {
            NotifySignalService(state.Key, state.Value.Timestamp, state.Value.Shift, state.Value.Break);
        }
    }

    protected override void InnerStart()
    {
        base.InnerStart();

        this.subscription = scheduleObservable.Subscribe((Action<ScheduleEvent>)HandleScheduleEvent);
    }

    protected override void InnerStop()
    {
        base.InnerStop();

        this.subscription?.Dispose();
    }
}
