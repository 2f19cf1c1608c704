/*
 * Publishes typed added, deleted and updated events for TDto immediately through the injected
 * event publisher, one publish call per notification. A deletion event carries only the id, not
 * the dto.
 */
using DORSANEX.Core.EventHandling;
using DORSANEX.Core.EventHandling.Events;
using JetBrains.Annotations;

namespace DORSANEX.Core.Notification
{
    public class BasicNotificationService<TDto> : INotificationService<TDto>
    {
        private readonly IEventPublisher eventPublisher;

        [UsedImplicitly]
        public BasicNotificationService(IEventPublisher eventPublisher)
        {
            this.eventPublisher = eventPublisher;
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

        /// <summary>
        /// Forwards any event unchanged. Nothing is queued, so an exception thrown by the publisher
        /// reaches the caller.
        /// </summary>
        public void Notify<TEvent>(TEvent newEvent)
        {
            eventPublisher.PublishEvent(newEvent);
        }
    }
}
