/*
 * Forwards subprogram record additions and updates from the event source into the validation event
 * queue while the runtime is started. InnerStart subscribes to both streams returned by
 * EventsIncludingPreviousOf and enqueues only each event's DTO. InnerStop disposes both
 * subscriptions and sets them to null, so a stop before any start, or a second stop, does nothing.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Dto;
using System;
using System.Reactive.Linq;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    using global::DORSANEX.Core;
    using global::DORSANEX.Core.Repository.Commands;

    public class SubProgramsSubscription : RuntimeBase
    {
        /// <summary>
        /// Null before InnerStart and after InnerStop.
        /// </summary>
        private IDisposable addSubProgramEventSubscription;
        private IDisposable updateSubProgramEventSubscription;

        private readonly IEventSource eventSource;
        private readonly ValidationEventsHeapService validationEventsHeapService;

        protected override void InnerStart()
        {
            addSubProgramEventSubscription = eventSource.EventsIncludingPreviousOf<Add<SubProgramRecordDto>>()
                .Subscribe(addEvent =>
                {
                    validationEventsHeapService.EnqueueEvent(addEvent.Dto);
                });
            updateSubProgramEventSubscription = eventSource.EventsIncludingPreviousOf<Update<SubProgramRecordDto>>()
                .Subscribe(updateEvent =>
                {
                    validationEventsHeapService.EnqueueEvent(updateEvent.Dto);
                });
        }

        protected override void InnerStop()
        {
            // The null-conditional Dispose lets InnerStop run even when InnerStart never
            // subscribed.
            addSubProgramEventSubscription?.Dispose();
            addSubProgramEventSubscription = null;
            updateSubProgramEventSubscription?.Dispose();
            updateSubProgramEventSubscription = null;
            
        }
        public SubProgramsSubscription(IEventSource eventSource, 
            ValidationEventsHeapService validationEventsHeapService)
        {
            this.eventSource = eventSource;
            this.validationEventsHeapService = validationEventsHeapService;
        }
    }
}
