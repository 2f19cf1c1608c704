/*
 * Collects events in a thread-safe queue and hands them to the publisher only when Commit runs, in
 * the order they were pushed. Each event is removed from the queue before it is published. A
 * publish failure is logged and does not stop the remaining events.
 */
using DORSANEX.Core.EventHandling;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;

namespace DORSANEX.Core.Notification
{
    public sealed class NotificationTransaction : INotificationTransaction
    {
        private readonly IEventPublisher eventPublisher;
        private readonly ILogger logger;

        /// <summary>
        /// ConcurrentQueue allows PushEvent to be called from several threads while Commit drains
        /// the queue.
        /// </summary>
        private ConcurrentQueue<object> eventsQueue = new ConcurrentQueue<object>();

        [UsedImplicitly]
        public NotificationTransaction(IEventPublisher eventPublisher, ILogger logger)
        {
            this.eventPublisher = eventPublisher;
            this.logger = logger;
        }

        public void Commit()
        {
            PublishEvent();
        }

        private void PublishEvent( )
        {
            // The loop drains until the queue is empty, so events pushed during a commit are
            // published in the same pass. An event that failed is already dequeued and is not
            // retried.
            while (eventsQueue.TryDequeue(out var el))
            {
                try
                {
                    eventPublisher.PublishEvent(el);
                }
                catch (Exception ex)
                {
                    // The exception is logged, and Commit continues and returns normally.
                    logger.LogError(ex, $"Unable to publish event '{el}'");
                }
            }
        }

        public void PushEvent(object currentEvent)
        {
            eventsQueue.Enqueue(currentEvent);
        }
    }
}
