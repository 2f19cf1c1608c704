/*
 * Buffers validation inputs from several sources and replays them in timestamp order once they are
 * more than five seconds old. Each public EnqueueEvent overload works out a timestamp, drops
 * events for work centers that have real-time validation switched off, logs failures instead of
 * throwing them, and adds the event to a lock-guarded list unless an equal one is already waiting.
 * A one-shot timer, re-armed after every pass, runs ProcessElapsedEvents. That method takes the
 * aged events out of the list and sorts them. It then validates indicator values directly or
 * passes work-center events to the state register. When the register names a work center, all of
 * its non-threshold indicators are revalidated at that event's time.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class ValidationEventsHeapService : IDisposable
{
    /// <summary>
    /// An event is released only when its timestamp is older than now minus this. An input that
    /// arrives up to this late therefore still sorts ahead of newer events in the same pass.
    /// </summary>
    private static readonly TimeSpan ElapseInterval = TimeSpan.FromSeconds(5);
    /// <summary>
    /// This is the delay from the end of one pass to the start of the next, because each timer
    /// fires only once.
    /// </summary>
    private static readonly TimeSpan ValidationInterval = TimeSpan.FromSeconds(2);

    private readonly object eventsHeapLock = new();
    /// <summary>
    /// Despite the name, this is an unordered list; order is restored only when events are
    /// dequeued.
    /// </summary>
    private readonly List<ValidationEvent> eventsHeap = new();
    /// <summary>
    /// Holds the most recently armed timer so that Dispose can stop it.
    /// </summary>
    private Timer? validationFireTimer;

    private readonly IIndicatorContext indicatorContext;
    private readonly WorkCenterStateRegister workCenterStateRegister;
    private readonly IndicatorValidationService indicatorValidationService;
    private readonly WorkCenterByIdCache workCenterByIdCache;
    private readonly WorkCenterByDriverIdentifierCache workCenterByDriverIdentifierCache;
    private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
    private readonly ILogger<ValidationEventsHeapService> logger;

    public ValidationEventsHeapService(
        IIndicatorContext indicatorContext,
        WorkCenterStateRegister workCenterStateRegister,
        IndicatorValidationService indicatorValidationService,
        WorkCenterByIdCache workCenterByIdCache,
        WorkCenterByDriverIdentifierCache workCenterByDriverIdentifierCache,
        IInScopeExecutor<IDatabaseContext> dbContextExecutor,
        ILogger<ValidationEventsHeapService> logger)
    {
        this.indicatorContext = indicatorContext;
        this.workCenterStateRegister = workCenterStateRegister;
        this.indicatorValidationService = indicatorValidationService;
        this.workCenterByIdCache = workCenterByIdCache;
        this.workCenterByDriverIdentifierCache = workCenterByDriverIdentifierCache;
        this.dbContextExecutor = dbContextExecutor;
        this.logger = logger;

        // Scheduling starts in the constructor, so the first pass runs two seconds after
        // construction.
        ScheduleNextValidation();
    }

    /// <summary>
    /// Indicator values skip the work-center check and are queued with a timestamp derived from the
    /// value itself.
    /// </summary>
    public void EnqueueEvent(IndicatorValueInfo indicatorValueInfo)
    {
        try
        {
            var timestamp = ValidationUtility.GetTimestamp(indicatorValueInfo);
            EnqueueEvent(new ValidationEvent(timestamp, indicatorValueInfo));
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to enqueue event of type {eventType}", indicatorValueInfo.GetType());
        }
    }

    /// <summary>
    /// Here the caller supplies the timestamp, which is later used as the time at which the last
    /// value is read.
    /// </summary>
    public void EnqueueEvent(IndicatorSimpleModel indicatorModel, DateTimeOffset timestamp)
    {
        try
        {
            EnqueueEvent(new ValidationEvent(timestamp, indicatorModel));
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to enqueue event of type {eventType}", indicatorModel.GetType());
        }
    }

    public void EnqueueEvent(EquipmentStateRecordModel model)
    {
        try
        {
            var workCenterItem = workCenterByIdCache.Get(model.EquipmentId);
            // The property pattern matches only a non-null item whose flag is false, so events for
            // work centers missing from the cache are still queued.
            if (workCenterItem is { EnableRealTimeValidation: false })
            {
                return;
            }

            var timestamp = ValidationUtility.GetTimestamp(model);
            EnqueueEvent(new ValidationEvent(timestamp, model));
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to enqueue event of type {eventType}", model.GetType());
        }
    }

    public void EnqueueEvent(ProcessingProgramRecordModel model)
    {
        try
        {
            var workCenterItem = workCenterByDriverIdentifierCache.Get(model.DriverIdentifier);
            if (workCenterItem is { EnableRealTimeValidation: false })
            {
                return;
            }

            var timestamp = ValidationUtility.GetTimestamp(model);
            EnqueueEvent(new ValidationEvent(timestamp, model));
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to enqueue event of type {eventType}", model.GetType());
        }
    }

    public void EnqueueEvent(global::DORSANEX.Adapter.Dto.SubProgramRecordDto model)
    {
        try
        {
            var workCenterItem = workCenterByDriverIdentifierCache.Get(model.DriverId);
            if (workCenterItem is { EnableRealTimeValidation: false })
            {
                return;
            }

            var timestamp = ValidationUtility.GetTimestamp(model);
            EnqueueEvent(new ValidationEvent(timestamp, model));
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to enqueue event of type {eventType}", model.GetType());
        }
    }

    public void EnqueueEvent(JobActionBaseDto jobAction)
    {
        try
        {
            // A job with no equipment has no work center to check or to revalidate, so it is
            // dropped.
            if (jobAction.Job.EquipmentId is null)
            {
                return;
            }

            var workCenterItem = workCenterByIdCache.Get(jobAction.Job.EquipmentId.Value);
            if (workCenterItem is { EnableRealTimeValidation: false })
            {
                return;
            }

            var timestamp = ValidationUtility.GetTimestamp(jobAction);
            EnqueueEvent(new ValidationEvent(timestamp, jobAction));
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to enqueue event of type {eventType}", jobAction.GetType());
        }
    }

    /// <summary>
    /// Terminations are queued like any other event, so they run after any earlier-stamped events
    /// in the same pass.
    /// </summary>
    public void EnqueueEvent(ValidationTerminated validationTerminated)
    {
        try
        {
            var timestamp = ValidationUtility.GetTimestamp(validationTerminated);
            EnqueueEvent(new ValidationEvent(timestamp, validationTerminated));
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to enqueue event of type {eventType}", validationTerminated.GetType());
        }
    }

    private void EnqueueEvent(ValidationEvent validationEvent)
    {
        lock (eventsHeapLock)
        {
            // Each call scans the whole list. An equal event is rejected only while it is still
            // waiting; once it has been dequeued, an equal event can be queued again.
            if (eventsHeap.Any(heapEvent => ValidationUtility.Equals(heapEvent, validationEvent)))
            {
                return;
            }

            eventsHeap.Add(validationEvent);
        }
    }

    private ValidationEvent[] DequeueOrderedElapsedEvents()
    {
        lock (eventsHeapLock)
        {
            // The rented array may be longer than Count, and only its first dequeueCount slots are
            // used.
            var dequeueArray = ArrayPool<ValidationEvent>.Shared.Rent(eventsHeap.Count);

            try
            {
                var elapseBoundary = DateTimeOffset.Now.Subtract(ElapseInterval);

                var dequeueCount = 0;
                // Swap-remove: an aged item at leftPtr is replaced by the last item and the tail
                // is removed, which is cheap, and the moved item is checked at the same index.
                // With [A old, B new, C old], A is taken and the list becomes [C, B]; then C is
                // taken and it becomes [B]; B stays, so A and C are returned.
                for (int leftPtr = 0, rightPtr = eventsHeap.Count - 1; leftPtr <= rightPtr;)
                {
                    if (eventsHeap[leftPtr].Timestamp < elapseBoundary)
                    {
                        dequeueArray[dequeueCount++] = eventsHeap[leftPtr];
                        eventsHeap[leftPtr] = eventsHeap[rightPtr];
                        eventsHeap.RemoveAt(rightPtr--);
                    }
                    else
                    {
                        leftPtr++;
                    }
                }

                // ToArray copies the events before the finally block returns the pooled array.
                // OrderBy is stable, so equal timestamps keep their extraction order rather than
                // their arrival order.
                return dequeueArray
                    .Take(dequeueCount)
                    .OrderBy(validationEvent => validationEvent.Timestamp)
                    .ToArray();
            }
            catch (Exception exception)
            {
                logger.LogError(exception, "Failed to dequeue events for indicator validation");

                // Events already moved out of the list before a failure are not put back.
                return Array.Empty<ValidationEvent>();
            }
            finally
            {
                ArrayPool<ValidationEvent>.Shared.Return(dequeueArray);
            }
        }
    }

    /// <summary>
    /// The next timer is created only at the end, so passes never overlap and each pass sees the
    /// list as left by the previous one.
    /// </summary>
    private void ProcessElapsedEvents(object? _)
    {
        var events = DequeueOrderedElapsedEvents();

        foreach (var validationEvent in events)
        {
            try
            {
                var (timestamp, @event) = validationEvent;

                // Only the work-center events below can set this, through the register's out
                // parameter.
                long? workCenterIdToValidate = null;
                switch (@event)
                {
                    // This path re-reads the indicator's last value as of the queued timestamp,
                    // not a value carried in the event.
                    case IndicatorSimpleModel indicatorModel:
                        Validate(indicatorModel, timestamp, CancellationToken.None);
                        break;
                    case IndicatorValueInfo indicatorValueInfo:
                        indicatorValidationService.Validate(indicatorValueInfo);
                        break;
                    case EquipmentStateRecordModel record:
                        workCenterStateRegister.ConsumeEvent(record, timestamp, out workCenterIdToValidate);
                        break;
                    case ProcessingProgramRecordModel processingProgram:
                        workCenterStateRegister.ConsumeEvent(processingProgram, timestamp, out workCenterIdToValidate);
                        break;
                    case global::DORSANEX.Adapter.Dto.SubProgramRecordDto subProgram:
                        workCenterStateRegister.ConsumeEvent(subProgram, timestamp, out workCenterIdToValidate);
                        break;
                    case JobActionBaseDto jobAction:
                        workCenterStateRegister.ConsumeEvent(jobAction, timestamp, out workCenterIdToValidate);
                        break;
                    case ValidationTerminated validationTerminated:
                        indicatorValidationService.TerminateValidationCycle(validationTerminated.IndicatorId);
                        break;
                    default:
                        // Event may be null, for example in a default ValidationEvent, hence the
                        // null-conditional call.
                        logger.LogError("Unexpected event type: {eventType}", @event?.GetType());
                        break;
                }

                if (workCenterIdToValidate is not null)
                {
                    // Расчет производится задним числом. Сдвигаем время выборки на 1 мс,
                    // чтобы учесть значение датчика, совпадающее с моментом смены состояния.
                    Validate(workCenterIdToValidate.Value, validationEvent.Timestamp.AddMilliseconds(1), CancellationToken.None);
                }
            }
            catch (Exception exception)
            {
                logger.LogError(exception, "Failed to process event of type {eventType}", validationEvent.GetType());
            }
        }

        ScheduleNextValidation();
    }

    /// <summary>
    /// Every non-threshold indicator owned by the work center is revalidated at the same timestamp.
    /// </summary>
    private void Validate(long workCenterId, DateTimeOffset timestamp, CancellationToken cancellationToken)
    {
        var indicatorModels = BuildIndicatorModels(workCenterId);
        foreach (var indicatorModel in indicatorModels)
        {
            Validate(indicatorModel, timestamp, cancellationToken);
        }
    }

    /// <summary>
    /// Failures while reading or building the value are logged and that indicator is skipped.
    /// Failures inside indicatorValidationService.Validate propagate to the caller, which for a
    /// timer pass is the per-event catch.
    /// </summary>
    private void Validate(IndicatorSimpleModel indicatorModel, DateTimeOffset timestamp, CancellationToken cancellationToken)
    {
        IndicatorValueInfo lastValue;
        try
        {
            var value = indicatorContext.GetLastValue(indicatorModel, timestamp, cancellationToken);
            // Null means there is no value at or before the timestamp, so there is nothing to
            // validate.
            if (value is null)
            {
                return;
            }

            // Устанавливаем штамп времени события, сохраняя смещение значения
            var offset = value.TimeStamp.Offset;
            // For example, a value stamped with +03:00 and an event at 09:05Z gives 12:05+03:00.
            value.TimeStamp = timestamp.ToOffset(offset);

            lastValue = new IndicatorValueInfo(indicatorModel.Id, value);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Failed to construct indicator {id} value by timestamp to validate it forcibly", indicatorModel.Id);

            return;
        }

        indicatorValidationService.Validate(lastValue);
    }

    /// <summary>
    /// Threshold indicators are left out of the query, so only indicators owned directly by the
    /// work center are revalidated.
    /// </summary>
    private IndicatorSimpleModel[] BuildIndicatorModels(long workCenterId)
    {
        return dbContextExecutor.ExecuteRead(
            dbContext => dbContext.Session.Query.All<Indicator>()
                .Where(indicator => indicator.Owner.Id == workCenterId)
                .Where(indicator => !(indicator is ThresholdIndicator))
                .Select(indicator => new IndicatorSimpleModel(indicator))
                .ToArray()
        );
    }

    private void ScheduleNextValidation()
    {
        // Due time ValidationInterval with an infinite period makes this timer fire exactly once.
        validationFireTimer = new Timer(
            ProcessElapsedEvents,
            state: null,
            ValidationInterval,
            Timeout.InfiniteTimeSpan
        );
    }

    public void Dispose()
    {
        // Disposing the timer cancels a pass that is still pending, but a callback that is already
        // running is not waited for.
        validationFireTimer?.Dispose();
    }
}
