/*
 * Records SignalR subscription metrics in performance counters: gauges for connections,
 * subscriptions and groups, totals for subscribe, unsubscribe, keep-alive and timeout events, and
 * per-subscription-type counters. Initialize registers one single-instance category and one
 * multi-instance category and stores the counters in static properties. As a result, the interface
 * methods and the static helpers write to the same counters. Until Initialize runs, every counter
 * is null and every update method here does nothing. Per-type counters are selected by type name,
 * and blank names map to Unknown.
 */
using System.Collections.Concurrent;
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Common.PerformanceCounters;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalRSubscriptionsPerformanceCounters : ISignalRSubscriptionsMetrics
{
    /// <summary>
    /// Instance name used for per-type counters when the given type name is blank, and for every
    /// unsubscribe that found no subscription.
    /// </summary>
    private const string unknownSubscriptionTypeName = "Unknown";

    private readonly IPerformanceCounterService performanceCounterService;

    /// <summary>
    /// Static with private setters, so only Initialize assigns them. They stay null until it does,
    /// and every method of this class that writes them checks for null first.
    /// </summary>
    public static ISingleInstancePerformanceCounter ActiveConnections { get; private set; }
    public static ISingleInstancePerformanceCounter ActiveSubscriptions { get; private set; }
    public static ISingleInstancePerformanceCounter ActiveGroups { get; private set; }

    public static ISingleInstancePerformanceCounter SubscribeRequestsTotal { get; private set; }
    public static ISingleInstancePerformanceCounter SubscribeSuccessTotal { get; private set; }
    public static ISingleInstancePerformanceCounter SubscribeErrorTotal { get; private set; }
    public static ISingleInstancePerformanceCounter SubscribeDeniedTotal { get; private set; }

    public static ISingleInstancePerformanceCounter UnsubscribeRequestsTotal { get; private set; }
    public static ISingleInstancePerformanceCounter UnsubscribeSuccessTotal { get; private set; }
    public static ISingleInstancePerformanceCounter UnsubscribeNotFoundTotal { get; private set; }
    public static ISingleInstancePerformanceCounter UnsubscribeErrorTotal { get; private set; }

    public static ISingleInstancePerformanceCounter KeepAliveTotal { get; private set; }
    public static ISingleInstancePerformanceCounter DisconnectByTimeoutTotal { get; private set; }

    /// <summary>
    /// Multi-instance counters keep one instance per subscription type name, picked through the
    /// indexer.
    /// </summary>
    public static IMultiInstancePerformanceCounter ActiveSubscriptionsByType { get; private set; }

    public static IMultiInstancePerformanceCounter SubscribeRequestsByTypeTotal { get; private set; }
    public static IMultiInstancePerformanceCounter SubscribeSuccessByTypeTotal { get; private set; }
    public static IMultiInstancePerformanceCounter SubscribeErrorByTypeTotal { get; private set; }
    public static IMultiInstancePerformanceCounter SubscribeDeniedByTypeTotal { get; private set; }

    public static IMultiInstancePerformanceCounter UnsubscribeSuccessByTypeTotal { get; private set; }
    public static IMultiInstancePerformanceCounter UnsubscribeNotFoundByTypeTotal { get; private set; }
    public static IMultiInstancePerformanceCounter UnsubscribeErrorByTypeTotal { get; private set; }

    public static IMultiInstancePerformanceCounter NotificationsSentByTypeTotal { get; private set; }
    public static IMultiInstancePerformanceCounter NotificationErrorsByTypeTotal { get; private set; }

    /// <summary>
    /// Must run before counts are recorded, because updates made earlier are dropped, not buffered.
    /// Calling it again replaces the static counters that every instance of this class shares.
    /// </summary>
    public void Initialize()
    {
        // The category name is also passed as its help text. The scope is disposed when the block
        // ends, after every counter of the category has been registered.
        using (var scope = performanceCounterService.Registry.RegisterSingleInstanceCategory(
            "DORSANEX SignalR Subscriptions",
            "DORSANEX SignalR Subscriptions"))
        {
            ActiveConnections = scope.RegisterCounter("Active connections", "Current active SignalR connections", DorsanexPerformanceCounterType.NumberOfItems64);
            ActiveSubscriptions = scope.RegisterCounter("Active subscriptions", "Current active SignalR subscriptions", DorsanexPerformanceCounterType.NumberOfItems64);
            ActiveGroups = scope.RegisterCounter("Active groups", "Current active SignalR subscription groups", DorsanexPerformanceCounterType.NumberOfItems64);

            SubscribeRequestsTotal = scope.RegisterCounter("Subscribe requests total", "Total subscribe requests", DorsanexPerformanceCounterType.NumberOfItems64);
            SubscribeSuccessTotal = scope.RegisterCounter("Subscribe requests success total", "Total successful subscribe requests", DorsanexPerformanceCounterType.NumberOfItems64);
            SubscribeErrorTotal = scope.RegisterCounter("Subscribe requests error total", "Total failed subscribe requests", DorsanexPerformanceCounterType.NumberOfItems64);
            SubscribeDeniedTotal = scope.RegisterCounter("Subscribe requests denied total", "Total subscribe requests denied for want of authentication or permission", DorsanexPerformanceCounterType.NumberOfItems64);

            UnsubscribeRequestsTotal = scope.RegisterCounter("Unsubscribe requests total", "Total unsubscribe requests", DorsanexPerformanceCounterType.NumberOfItems64);
            UnsubscribeSuccessTotal = scope.RegisterCounter("Unsubscribe requests success total", "Total successful unsubscribe requests", DorsanexPerformanceCounterType.NumberOfItems64);
            UnsubscribeNotFoundTotal = scope.RegisterCounter("Unsubscribe requests not found total", "Total unsubscribe requests with unknown subscription id", DorsanexPerformanceCounterType.NumberOfItems64);
            UnsubscribeErrorTotal = scope.RegisterCounter("Unsubscribe requests error total", "Total failed unsubscribe requests", DorsanexPerformanceCounterType.NumberOfItems64);

            KeepAliveTotal = scope.RegisterCounter("KeepAlive requests total", "Total keepalive requests", DorsanexPerformanceCounterType.NumberOfItems64);
            DisconnectByTimeoutTotal = scope.RegisterCounter("Disconnect by timeout total", "Total disconnects caused by keepalive timeout", DorsanexPerformanceCounterType.NumberOfItems64);
        }

        // Several counter names here repeat those of the first category, but they belong to a
        // separate multi-instance category whose values are split by subscription type.
        using (var scope = performanceCounterService.Registry.RegisterMultiInstanceCategory(
            "DORSANEX SignalR Subscription Types",
            "DORSANEX SignalR Subscription Types"))
        {
            ActiveSubscriptionsByType = scope.RegisterCounter("Active subscriptions", "Current active SignalR subscriptions by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);

            SubscribeRequestsByTypeTotal = scope.RegisterCounter("Subscribe requests total", "Total subscribe requests by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);
            SubscribeSuccessByTypeTotal = scope.RegisterCounter("Subscribe requests success total", "Total successful subscribe requests by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);
            SubscribeErrorByTypeTotal = scope.RegisterCounter("Subscribe requests error total", "Total failed subscribe requests by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);
            SubscribeDeniedByTypeTotal = scope.RegisterCounter("Subscribe requests denied total", "Total denied subscribe requests by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);

            UnsubscribeSuccessByTypeTotal = scope.RegisterCounter("Unsubscribe requests success total", "Total successful unsubscribe requests by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);
            UnsubscribeNotFoundByTypeTotal = scope.RegisterCounter("Unsubscribe requests not found total", "Total unsubscribe requests with unknown subscription id by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);
            UnsubscribeErrorByTypeTotal = scope.RegisterCounter("Unsubscribe requests error total", "Total failed unsubscribe requests by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);

            NotificationsSentByTypeTotal = scope.RegisterCounter("Notifications sent total", "Total SignalR notifications sent to clients by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);
            NotificationErrorsByTypeTotal = scope.RegisterCounter("Notifications error total", "Total SignalR notification send errors by subscription type", DorsanexPerformanceCounterType.NumberOfItems64);
        }
    }

    /// <summary>
    /// Sets the per-type gauge to an absolute value rather than stepping it, so callers pass the
    /// current count for that type. A blank name writes to the Unknown instance.
    /// </summary>
    public static void SetTypeActiveSubscriptions(string subscriptionTypeName, long value)
    {
        if (ActiveSubscriptionsByType == null)
            return;

        var typeName = NormalizeTypeName(subscriptionTypeName);
        ActiveSubscriptionsByType[typeName].RawValue = value;
    }

    /// <summary>
    /// Each helper below passes its own counter to IncrementByType, so all of them do nothing
    /// before Initialize.
    /// </summary>
    public static void IncrementTypeSubscribeRequest(string subscriptionTypeName) => IncrementByType(SubscribeRequestsByTypeTotal, subscriptionTypeName);
    public static void IncrementTypeSubscribeSuccess(string subscriptionTypeName) => IncrementByType(SubscribeSuccessByTypeTotal, subscriptionTypeName);
    public static void IncrementTypeSubscribeError(string subscriptionTypeName) => IncrementByType(SubscribeErrorByTypeTotal, subscriptionTypeName);
    public static void IncrementTypeSubscribeDenied(string subscriptionTypeName) => IncrementByType(SubscribeDeniedByTypeTotal, subscriptionTypeName);

    public static void IncrementTypeUnsubscribeSuccess(string subscriptionTypeName) => IncrementByType(UnsubscribeSuccessByTypeTotal, subscriptionTypeName);
    public static void IncrementTypeUnsubscribeNotFound(string subscriptionTypeName) => IncrementByType(UnsubscribeNotFoundByTypeTotal, subscriptionTypeName);
    public static void IncrementTypeUnsubscribeError(string subscriptionTypeName) => IncrementByType(UnsubscribeErrorByTypeTotal, subscriptionTypeName);

    public static void IncrementTypeNotificationSent(string subscriptionTypeName) => IncrementByType(NotificationsSentByTypeTotal, subscriptionTypeName);
    public static void IncrementTypeNotificationError(string subscriptionTypeName) => IncrementByType(NotificationErrorsByTypeTotal, subscriptionTypeName);

    /// <summary>
    /// A null counter means Initialize has not run. Example:
    /// IncrementByType(SubscribeRequestsByTypeTotal, "  ") normalizes the name to Unknown and
    /// increments that instance by one.
    /// </summary>
    private static void IncrementByType(IMultiInstancePerformanceCounter counter, string subscriptionTypeName)
    {
        if (counter == null)
            return;

        var typeName = NormalizeTypeName(subscriptionTypeName);
        counter[typeName].Increment();
    }

    /// <summary>
    /// Null, empty and whitespace-only names all become Unknown. Any other name is used unchanged,
    /// so names that differ only in case or spacing give separate instances.
    /// </summary>
    private static string NormalizeTypeName(string subscriptionTypeName)
        => string.IsNullOrWhiteSpace(subscriptionTypeName) ? unknownSubscriptionTypeName : subscriptionTypeName;

    /// <summary>
    /// Only stores the service; no counter exists until Initialize is called.
    /// </summary>
    public SignalRSubscriptionsPerformanceCounters(IPerformanceCounterService performanceCounterService)
    {
        this.performanceCounterService = performanceCounterService;
    }

    /// <summary>
    /// The active connection gauge is kept by opens minus closes, so each ConnectionOpened needs
    /// one matching ConnectionClosed. A timeout only counts the disconnect and leaves
    /// ActiveConnections unchanged.
    /// </summary>
    public void ConnectionOpened() => ActiveConnections?.Increment();
    public void ConnectionClosed() => ActiveConnections?.Decrement();
    public void ConnectionTimedOut() => DisconnectByTimeoutTotal?.Increment();

    /// <summary>
    /// Each subscribe outcome updates the overall total and the per-type total together. After
    /// Initialize, the per-type instances therefore add up to the overall count.
    /// </summary>
    public void SubscribeRequested(string subscriptionTypeName)
    {
        SubscribeRequestsTotal?.Increment();
        IncrementTypeSubscribeRequest(subscriptionTypeName);
    }

    public void SubscribeSucceeded(string subscriptionTypeName)
    {
        SubscribeSuccessTotal?.Increment();
        IncrementTypeSubscribeSuccess(subscriptionTypeName);
    }

    public void SubscribeFailed(string subscriptionTypeName)
    {
        SubscribeErrorTotal?.Increment();
        IncrementTypeSubscribeError(subscriptionTypeName);
    }

    /// <summary>
    /// Unsubscribe requests have only an overall total, because no type name is passed here.
    /// </summary>
    public void UnsubscribeRequested() => UnsubscribeRequestsTotal?.Increment();

    public void UnsubscribeSucceeded(string subscriptionTypeName)
    {
        UnsubscribeSuccessTotal?.Increment();
        IncrementTypeUnsubscribeSuccess(subscriptionTypeName);
    }

    /// <summary>
    /// With no subscription found there is no type name, so the per-type count goes to the Unknown
    /// instance.
    /// </summary>
    public void UnsubscribeNotFound()
    {
        UnsubscribeNotFoundTotal?.Increment();
        IncrementTypeUnsubscribeNotFound(unknownSubscriptionTypeName);
    }

    public void UnsubscribeFailed(string subscriptionTypeName)
    {
        UnsubscribeErrorTotal?.Increment();
        IncrementTypeUnsubscribeError(subscriptionTypeName);
    }

    /// <summary>
    /// Keep-alive requests are counted only as an overall total.
    /// </summary>
    public void KeepAliveReceived() => KeepAliveTotal?.Increment();

    /// <summary>
    /// Notification outcomes are counted only per type; no overall notification counter exists.
    /// </summary>
    public void NotificationSent(string subscriptionTypeName) => IncrementTypeNotificationSent(subscriptionTypeName);
    public void NotificationFailed(string subscriptionTypeName) => IncrementTypeNotificationError(subscriptionTypeName);

    /// <summary>
    /// Gauges are set to the value the caller supplies, not stepped, and nothing happens before
    /// Initialize.
    /// </summary>
    public void SetActiveGroups(long value)
    {
        if (ActiveGroups != null)
            ActiveGroups.RawValue = value;
    }

    public void SetActiveSubscriptions(long value)
    {
        if (ActiveSubscriptions != null)
            ActiveSubscriptions.RawValue = value;
    }

    /// <summary>
    /// Overload for the per-type gauge; the overload above sets the overall count, and callers must
    /// update each one separately.
    /// </summary>
    public void SetActiveSubscriptions(string subscriptionTypeName, long value)
        => SetTypeActiveSubscriptions(subscriptionTypeName, value);
}
