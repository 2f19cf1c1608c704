/*
 * Offers the same notification API as the immediate service, but each event is pushed onto the
 * injected INotificationTransaction instead of being published. Events therefore reach the
 * publisher only when that transaction commits. The non-generic base class carries Notify, and the
 * generic class adds the typed entity events for TDto on top of it.
 */
using DORSANEX.Core.EventHandling.Events;
using JetBrains.Annotations;

namespace DORSANEX.Core.Notification
{
    /// <summary>
    /// Builds the same event types as BasicNotificationService, so handlers see identical events
    /// whether or not a transaction is used.
    /// </summary>
    public sealed class TransactionalNotificationService<TDto> : TransactionalNotificationService,
        INotificationService<TDto>
    {
        [UsedImplicitly]
        public TransactionalNotificationService(INotificationTransaction notificationTransaction) : base(
            notificationTransaction)
        {
        }

        public void EntityAdded(TDto dto)
        {
            Notify(new EntityIsAddedEvent<TDto>(dto));
        }

        public void EntityDeleted(long id)
        {
            Notify(new EntityIsDeletedEvent<TDto>(id));
        }

        public void EntityUpdated(TDto dto)
        {
            Notify(new EntityIsUpdatedEvent<TDto>(dto));
        }
    }

    public class TransactionalNotificationService : INotificationService
    {
        private readonly INotificationTransaction notificationTransaction;

        [UsedImplicitly]
        public TransactionalNotificationService(INotificationTransaction notificationTransaction)
        {
            this.notificationTransaction = notificationTransaction;
        }

        /// <summary>
        /// The event is stored as an object. Its publication and any publish error happen later,
        /// during Commit.
        /// </summary>
        public void Notify<TEvent>(TEvent newEvent)
        {
            notificationTransaction.PushEvent(newEvent);
        }
    }
}
