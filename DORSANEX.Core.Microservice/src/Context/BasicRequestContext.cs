/*
 * Finishes a request by committing its notification transaction.
 */
using DORSANEX.Core.Notification;

namespace DORSANEX.Core.Microservice.Context
{
    public sealed class BasicRequestContext : IRequestContext
    {
        private readonly INotificationTransaction notificationTransaction;

        public BasicRequestContext(INotificationTransaction notificationTransaction)
        {
            this.notificationTransaction = notificationTransaction;
        }

        public void Complete()
        {
            // Nothing is committed unless Complete is called.
            notificationTransaction.Commit();
        }
    }
}
