/*
 * Publishes shift-start notifications through a Reactive Extensions subject. NotifyShiftStarted
 * wraps the request in a ShiftStarted action and pushes it to the subscribers of Observable at
 * that moment.
 */
using System.Reactive.Subjects;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ScheduleNotificationService
{
    private readonly Subject<ScheduleNotificationAction> subject = new Subject<ScheduleNotificationAction>();
    /// <summary>
    /// A plain Subject replays nothing, so anyone who subscribes after a notification misses it.
    /// </summary>
    public IObservable<ScheduleNotificationAction> Observable => this.subject;

    public void NotifyShiftStarted(ScheduleNotificationRequest request)
        => this.subject.OnNext(new ScheduleNotificationAction { Action = ScheduleNotificationAction.ActionType.ShiftStarted, Request = request });
}
