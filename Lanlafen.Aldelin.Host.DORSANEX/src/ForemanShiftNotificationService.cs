/*
 * Pushes each foreman shift change into the subject inherited from SubscriptionServiceBase;
 * ForemanShiftService calls Notify after opening or closing shifts.
 */
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ForemanShiftNotificationService(
    IServiceProvider serviceProvider,
    ILogger logger)
    : SubscriptionServiceBase<ForemanShiftChanged>(serviceProvider, logger)
{
    public void Notify(ForemanShiftChanged @event) => subject.OnNext(@event);
}
