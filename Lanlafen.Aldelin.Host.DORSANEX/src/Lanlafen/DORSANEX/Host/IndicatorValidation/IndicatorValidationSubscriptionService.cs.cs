/*
 * Keeps one event-stream subscription per indicator, which feeds that indicator's value events
 * into the validation event heap. Initialize runs once. It collects the indicators linked to
 * parameters of active control program versions, from main programs and from subprograms, whose
 * owning equipment has real-time validation enabled, and subscribes them after the current
 * transaction. Subscribe and Unsubscribe do nothing until Initialize has set its flag. After that,
 * both go through methods locked on subsSync, so the dictionary check, the heap enqueue and the
 * subscription change happen together. Unsubscribing queues a ValidationTerminated event before
 * disposing the stream subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using DORSANEX.Adapter.Contracts;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class IndicatorValidationSubscriptionService : IDisposable
{
    /// <summary>
    /// Written only inside Initialize under initSync; while it is false, Subscribe and Unsubscribe
    /// return without touching subscriptions.
    /// </summary>
    private bool initialized;
    private readonly object initSync = new object();
    private readonly object subsSync = new object();
    /// <summary>
    /// Keyed by indicator Id. A key being present is what makes a repeated subscribe for the same
    /// indicator a no-op.
    /// </summary>
    private readonly ConcurrentDictionary<long, IDisposable> subscriptions = new ConcurrentDictionary<long, IDisposable>();
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly IEventSource eventSource;
    private readonly ValidationEventsHeapService validationEventsHeapService;

    public IndicatorValidationSubscriptionService(
        IAfterTransactionExecutor afterTransactionExecutor,
        IEventSource eventSource,
        ValidationEventsHeapService validationEventsHeapService)
    {
        this.afterTransactionExecutor = afterTransactionExecutor;
        this.eventSource = eventSource;
        this.validationEventsHeapService = validationEventsHeapService;
    }

    public void Subscribe(IndicatorSimpleModel indicatorModel)
    {
        lock (initSync) 
        {
            if (!initialized) 
            {
                return;
            }
        }

        SubscribeInternal(indicatorModel);
    }

    public void Unsubscribe(long indicatorId)
    {
        lock (initSync)
        {
            if (!initialized) 
            {
                return;
            }
        }

        UnsubscribeInternal(indicatorId);
    }

    private void SubscribeInternal(IndicatorSimpleModel indicatorModel)
    {
        lock (subsSync)
        {
            if (subscriptions.ContainsKey(indicatorModel.Id))
            {
                return;
            }

            // An initial event stamped with the current time is queued at subscription, before any
            // value event for the indicator arrives.
            validationEventsHeapService.EnqueueEvent(indicatorModel, DateTimeOffset.Now);

            // Only IndicatorValueInfo events whose IndicatorId matches this indicator are passed
            // on to the heap service.
            var subscription = eventSource.EventsOf<IndicatorValueInfo>()
                .Where(x => x.IndicatorId == indicatorModel.Id)
                .Subscribe(validationEventsHeapService.EnqueueEvent);

            subscriptions[indicatorModel.Id] = subscription;
        }
    }
    
    private void UnsubscribeInternal(long indicatorId)
    {
        lock (subsSync)
        {
            // An id with no entry does nothing, so unsubscribing the same indicator twice queues
            // only one ValidationTerminated event.
            if (subscriptions.TryRemove(indicatorId, out var subscription))
            {
                validationEventsHeapService.EnqueueEvent(new ValidationTerminated
                {
                    IndicatorId = indicatorId,
                    Timestamp = DateTimeOffset.Now
                });
                subscription.Dispose();
            }   
        }
    }

    public void Initialize()
    {
        lock (initSync)
        {
            if (initialized) {
                return;
            }
            
            InitializeInternal();
            // The flag is set only after InitializeInternal returns; if that throws, the flag
            // stays false and a later Initialize call runs the whole query again.
            initialized = true;
        }
    }

    private void InitializeInternal()
    {   
        var workCenters = Query.All<Equipment>()
            .Where(workCenter => workCenter.EnableRealTimeValidation);
        
        var activeControlProgramVersions = Query.All<VersionOfControlProgram>()
            .Where(version => version.VersionStatus == Status.Active); 

        var controlProgramParametersInMainPrograms = activeControlProgramVersions
            .SelectMany(version => version.LinkedParameterSets)
            .SelectMany(link => link.ParametersSet.Parameters);

        var controlProgramParametersInSubprograms = activeControlProgramVersions
            .SelectMany(version => version.LinkedSubprograms)
            .SelectMany(link => link.ParametersSetLinks)
            .SelectMany(link => link.ParametersSet.Parameters);
        
        // The Join keeps only indicators whose Owner is an enabled equipment, Distinct drops
        // indicators reached through several parameters, and ToArray runs the query here rather
        // than inside the deferred callback.
        var indicatorModels = controlProgramParametersInMainPrograms
            .Union(controlProgramParametersInSubprograms)
            .SelectMany(parameter => parameter.LinkedIndicators)
            .Join(workCenters, left => left.Owner.Id, right => right.Id, (left, _) => left)
            .Distinct()
            .Select(indicator => new IndicatorSimpleModel(indicator))
            .ToArray();

        // Subscribing is deferred to the after-transaction callback; SubscribeInternal skips ids
        // already present, so an indicator subscribed in the meantime is not subscribed twice.
        afterTransactionExecutor
            .Execute(_ => { 
                foreach (var model in indicatorModels) {
                    SubscribeInternal(model);
                } });
    }

    public void Dispose()
    {
        // Disposes each stream subscription without queuing ValidationTerminated events, then
        // empties the map.
        foreach (var subscription in subscriptions) 
        {
            subscription.Value.Dispose();
        }
        
        subscriptions.Clear();
    }
}
