/*
 * Takes threshold values written for a parent indicator and fires each one on the threshold
 * indicator bound to its descriptor. For each parent, BuildThresholdsBindings loads a concurrent
 * map from descriptor id to threshold indicator id from the database on first use. Descriptors
 * that are not in the map yet are resolved by GetThresholdIndicatorId, which queries for a
 * matching threshold indicator and, if there is none, creates one inside a system session. The
 * shown code never removes entries from either map, so bindings last for the lifetime of the
 * instance.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class ThresholdIndicatorService
{
    /// <summary>
    /// The outer key is the parent indicator id; the inner map goes from threshold descriptor id to
    /// threshold indicator id.
    /// </summary>
    private readonly ConcurrentDictionary<long, ConcurrentDictionary<long, long>> thresholdBindingsByIndicatorId = new();
    private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly IIndicatorDataService indicatorDataService;
    private readonly IndicatorSubscriptionService indicatorSubscriptionService;

    public ThresholdIndicatorService(
        IInScopeExecutor<IDatabaseContext> dbContextExecutor,
        ISystemSessionExecutor systemSessionExecutor,
        IIndicatorDataService indicatorDataService,
        IndicatorSubscriptionService indicatorSubscriptionService)
    {
        this.dbContextExecutor = dbContextExecutor;
        this.systemSessionExecutor = systemSessionExecutor;
        this.indicatorDataService = indicatorDataService;
        this.indicatorSubscriptionService = indicatorSubscriptionService;
    }

    public void Write(long indicatorId, DateTimeOffset timestamp, ThresholdItem[] items)
    {
        // The binding set is loaded from the database on first use, whichever method comes first,
        // so WriteNull also sees threshold indicators that Write has not touched yet.
        var thresholdBindings = thresholdBindingsByIndicatorId.GetOrAdd(indicatorId, BuildThresholdsBindings);
        foreach (var item in items)
        {
            // ConcurrentDictionary may run the factory more than once for the same key under
            // contention, but only one result is stored and returned.
            var thresholdIndicatorId = thresholdBindings.GetOrAdd(
                item.ThresholdDescriptorId,
                thresholdDescriptorId => GetThresholdIndicatorId(indicatorId, thresholdDescriptorId)
            );

            // A null item value stays null and is fired as a null reading; any other value is
            // converted to double.
            double? value = item.Value.HasValue ? Convert.ToDouble(item.Value) : null;

            indicatorSubscriptionService.Fire(thresholdIndicatorId, timestamp, value);
        }
    }

    public void WriteNull(long indicatorId, DateTimeOffset timestamp)
    {
        var thresholdBindings = thresholdBindingsByIndicatorId.GetOrAdd(
            indicatorId,
            BuildThresholdsBindings
        );

        // Only descriptors that are already bound receive the null. For a parent with no threshold
        // indicators in the database, the map is empty and nothing is fired.
        foreach (var thresholdIndicatorId in thresholdBindings.Values)
        {
            indicatorSubscriptionService.Fire(thresholdIndicatorId, timestamp, null);
        }
    }


    private long GetThresholdIndicatorId(long indicatorId, long thresholdDescriptorId)
    {
        var thresholdIndicatorId = dbContextExecutor
            .ExecuteRead(
                dbContext => dbContext.Session.Query.All<ThresholdIndicator>()
                    .Where(indicator =>
                        indicator.Parent.Id == indicatorId
                        && indicator.ThresholdDescriptor.Id == thresholdDescriptorId
                    )
                    .Select(indicator => (long?)indicator.Id)
                    .FirstOrDefault()
            );

        // FirstOrDefault over a projection to long? gives null when no row matches, and that is
        // the signal to create the indicator.
        if (thresholdIndicatorId is null)
        {
            // The lambda writes its result into the captured local, which is how the created id
            // reaches the return below.
            systemSessionExecutor.Execute(() =>
                {
                    thresholdIndicatorId = indicatorDataService.CreateThresholdIndicator(
                        indicatorId,
                        thresholdDescriptorId
                    );
                }
            );
        }

        // At this point the local has been set either by the query or by the creation callback.
        return thresholdIndicatorId!.Value;
    }

    /// <summary>
    /// Reads every existing threshold indicator of the parent into a new map. If two rows share a
    /// descriptor, the indexer keeps the one enumerated last. A parent with none gives an empty
    /// map, which later Write calls fill descriptor by descriptor.
    /// </summary>
    private ConcurrentDictionary<long, long> BuildThresholdsBindings(long indicatorId)
    {
        return dbContextExecutor.ExecuteRead(
            dbContext =>
            {
                var bindings = dbContext.Session.Query.All<ThresholdIndicator>()
                    .Where(indicator => indicator.Parent.Id == indicatorId)
                    .Select(indicator => new
                    {
                        ThresholdDescriptorId = indicator.ThresholdDescriptor.Id,
                        ThresholdIndicatorId = indicator.Id
                    });

                var thresholdBindings = new ConcurrentDictionary<long, long>();
                foreach (var binding in bindings)
                {
                    thresholdBindings[binding.ThresholdDescriptorId] = binding.ThresholdIndicatorId;
                }

                return thresholdBindings;
            }
        );
    }
}
