/*
 * Forwards processing-program records from the event source into the validation event heap while
 * the runtime is started, and drops that subscription when it stops.
 */
using System;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class ControlProgramsSubscription(
    IEventSource eventSource,
    ValidationEventsHeapService validationEventsHeapService)
    : RuntimeBase
{
    private IDisposable? controlProgramEventSubscription;

    protected override void InnerStart()
    {
        // The method group resolves to the ProcessingProgramRecordModel overload, so each record
        // passes that overload's work-center check before it is queued.
        controlProgramEventSubscription = eventSource.EventsIncludingPreviousOf<ProcessingProgramRecordModel>().Subscribe(validationEventsHeapService.EnqueueEvent);
    }

    protected override void InnerStop()
    {
        controlProgramEventSubscription?.Dispose();
        // Clearing the field makes a second stop harmless and lets a later start subscribe afresh.
        controlProgramEventSubscription = null;
    }
}
