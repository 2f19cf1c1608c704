/*
 * Forwards equipment state records from the event source directly into the validation event queue
 * while the runtime is started. InnerStart subscribes with EnqueueEvent as the handler. InnerStop
 * disposes the subscription and sets it to null, so repeated stops do nothing.
 */
using DORSANEX.Adapter.Contracts;
using System;
using System.Reactive.Linq;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    using global::DORSANEX.Core;

    public class WorkCenterStateSubscription : RuntimeBase
    {
        /// <summary>
        /// Holds the EquipmentStateRecordModel subscription, and is null while stopped.
        /// </summary>
        private IDisposable controlProgramEventSubscription;

        private readonly IEventSource eventSource;
        private readonly ValidationEventsHeapService validationEventsHeapService;

        protected override void InnerStart()
        {
            controlProgramEventSubscription = eventSource.EventsIncludingPreviousOf<EquipmentStateRecordModel>().Subscribe(validationEventsHeapService.EnqueueEvent);
        }

        protected override void InnerStop()
        {
            controlProgramEventSubscription?.Dispose();
            controlProgramEventSubscription = null;           
        }

        public WorkCenterStateSubscription(IEventSource eventSource, ValidationEventsHeapService validationEventsHeapService)
        {
            this.eventSource = eventSource;
            this.validationEventsHeapService = validationEventsHeapService;
        }
    }
}
