/*
 * Publishes master registration change events: Notify pushes each event into the subject inherited
 * from the generic subscription base, which passes it on to subscribers.
 */
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MasterRegistrationNotificationService : SubscriptionServiceBase<MasterRegistrationChanged>
    {
        public void Notify(MasterRegistrationChanged @event)
        {
            subject.OnNext(@event);
        }

        public MasterRegistrationNotificationService(IServiceProvider serviceProvider, ILogger logger) : base(serviceProvider, logger)
        {
        }
    }

}
