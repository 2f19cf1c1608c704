/*
 * Keeps one delayed Rx subscription per indicator id, forwarding that indicator's value events to
 * IndicatorValidationService.Validate. Initialize must run first. It queries, in a system session,
 * the indicators linked to parameters of active control-program versions (directly or through
 * subprograms) whose owner is equipment with real-time validation enabled, and subscribes each
 * one. Subscribe and Unsubscribe calls made before that are dropped. Subscriptions are kept in a
 * dictionary that is changed under its own lock, so repeated subscribes are ignored, and Dispose
 * tears them all down.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;
using Lanlafen.Aldelin.Host.Security;
using IEventSource = DORSANEX.Adapter.Contracts.IEventSource;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationSubscriptionService : IDisposable
{
    /// <summary>
    /// Delay in milliseconds between an IndicatorValueInfo event and its validation; a value
    /// arriving at t=0 is validated at about t=3000 ms.
    /// </summary>
    private const int ValidationDelay = 3000;

    /// <summary>
    /// _initSync guards the initialized flag and the whole Initialize run; _subsSync keeps the
    /// check-then-add and the remove on the dictionary atomic.
    /// </summary>
    private readonly object _initSync = new();
    private readonly object _subsSync = new();

    private readonly IEventSource eventSource;
    private readonly IndicatorValidationService indicatorValidationService;
    private readonly ISystemSessionExecutor systemSessionExecutor;

    private readonly ConcurrentDictionary<long, IDisposable> subscriptions = new();
    private bool initialized;

    public IndicatorValidationSubscriptionService(
        IEventSource eventSource,
        IndicatorValidationService indicatorValidationService,
        ISystemSessionExecutor systemSessionExecutor)
    {
        this.eventSource = eventSource;
        this.indicatorValidationService = indicatorValidationService;
        this.systemSessionExecutor = systemSessionExecutor;
    }

    public void Subscribe(long indicatorId)
    {
        // Only the flag check is serialised with Initialize: a call arriving during Initialize
        // waits here, then sees initialized true and proceeds after the lock is released.
        lock (_initSync)
        {
            if (!initialized)
            {
                return;
            }
        }

        SubscribeInternal(indicatorId);
    }

    public void Unsubscribe(long indicatorId)
    {
        lock (_initSync)
        {
            if (!initialized)
            {
                return;
            }
        }

        UnsubscribeInternal(indicatorId);
    }

    private void SubscribeInternal(long indicatorId)
    {
        lock (_subsSync)
        {
            // ContainsKey and TryAdd run together under _subsSync, so two callers for the same id
            // cannot both create a subscription; a second Subscribe is a no-op.
            if (!subscriptions.ContainsKey(indicatorId))
            {
                // Delay runs on Rx's default scheduler, so Validate is invoked on a pool thread
                // rather than on the thread of the event source.
                var subscription = eventSource.EventsOf<IndicatorValueInfo>()
                    .Where(x => x.IndicatorId == indicatorId)
                    .Delay(TimeSpan.FromMilliseconds(ValidationDelay))
                    .Subscribe(indicatorValidationService.Validate);
                subscriptions.TryAdd(indicatorId, subscription);
            }
        }
    }

    private void UnsubscribeInternal(long indicatorId)
    {
        lock (_subsSync)
        {
            if (subscriptions.TryRemove(indicatorId, out var subscription))
            {
                // The id is already out of the dictionary when the cycle is ended; disposing
                // afterwards also drops events still waiting inside the Delay window.
                indicatorValidationService.TerminateValidationCycle(indicatorId);
                subscription.Dispose();
            }
        }
    }

    public void Initialize()
    {
        lock (_initSync)
        {
            if (initialized)
            {
                return;
            }

            // Runs while holding _initSync, so Subscribe and Unsubscribe block until the query and
            // the first subscriptions finish; if it throws, initialized stays false and a later
            // call retries, skipping ids already subscribed.
            InitializeInternal();

            initialized = true;
        }
    }

    private void InitializeInternal()
    {
        var indicatorIds = systemSessionExecutor.Execute(() =>
        {
            var workCenters = Query.All<Equipment>()
                .Where(workCenter => workCenter.EnableRealTimeValidation);

            //ControlProgramParameters linked to VersionOfControlProgram
            var versionLinkedParameters = Query.All<VersionOfControlProgram>()
                .Where(version => version.VersionStatus == Status.Active)
                .SelectMany(version => version.LinkedParameterSets)
                .SelectMany(link => link.ParametersSet.Parameters);

            //And ControlProgramParameters linked to linked VersionOfControlPrograms
            var subprogramLinkedParameters = Query.All<VersionOfControlProgram>()
                .Where(version => version.VersionStatus == Status.Active)
                .SelectMany(version => version.LinkedSubprograms)
                .SelectMany(link => link.ParametersSetLinks)
                .SelectMany(link => link.ParametersSet.Parameters);

            // Union merges parameters reached directly and through subprograms; the Join keeps
            // only indicators whose owner is an enabled work center, and Distinct collapses
            // indicators shared by several parameters.
            var indicatorIds = versionLinkedParameters
                .Union(subprogramLinkedParameters)
                .SelectMany(parameter => parameter.LinkedIndicators)
                .Join(workCenters, left => left.Owner.Id, right => right.Id, (left, right) => left.Id)
                .Distinct()
                .ToArray();
            return indicatorIds;
        });

        // Subscriptions are created after the system session call has returned the materialised id
        // array.
        foreach (var indicatorId in indicatorIds)
            SubscribeInternal(indicatorId);
    }

    public void Dispose()
    {
        // Only disposes each subscription and empties the dictionary; TerminateValidationCycle is
        // not called here and initialized stays true.
        foreach (var subscription in subscriptions)
            subscription.Value.Dispose();
        subscriptions.Clear();
    }
}
