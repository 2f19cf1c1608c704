/*
 * Holds one indicator's subscription: each incoming raw value is wrapped as an IndicatorValue and
 * forwarded to every provider only when it differs from the last forwarded one, kept in
 * currentValue, which starts as null. Disposing the subscription disposes all its providers.
 */
using DORSANEX.Adapter.Contracts;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class InternalSubscription : IDisposable
{
    private readonly IndicatorSimpleModel indicatorModel;
    private readonly List<IIndicatorProvider> providers;
    private readonly ILogger<IndicatorSubscriptionService> logger;
    private IndicatorValue currentValue;

    public long Id => indicatorModel.Id;

    /// <summary>
    /// Timestamps are ignored, so the same value with a newer time is not forwarded. Example: two
    /// separately boxed 5s are different references, fail the == check, then match through Equals.
    /// </summary>
    private static bool ValuesAreEquals(IndicatorValue left, IndicatorValue right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (left == null || right == null)
        {
            return false;
        }

        if (!left.ValueType.Equals(right.ValueType))
        {
            return false;
        }

        if (left.Value == right.Value)
        {
            return true;
        }

        if (left.Value == null || right.Value == null)
        {
            return false;
        }

        return left.Value.Equals(right.Value);
    }

    public bool TryHandle(object value, DateTimeOffset timeStamp, out IndicatorValue newIndicatorValue)
    {
        // A value delivered as an exception is logged at debug level and treated as a null
        // reading.
        if (value is Exception exception)
        {
            logger.LogDebug("{owner}.{name} - {message}", indicatorModel.OwnerId, indicatorModel.Name, exception.Message);

            value = null;
        }

        newIndicatorValue = new IndicatorValue(timeStamp, value, IndicatorValueType.Unknown);

        // The first call always forwards, because currentValue is null and the new value is not.
        if (!ValuesAreEquals(currentValue, newIndicatorValue))
        {
            currentValue = newIndicatorValue;

            foreach (var provider in providers)
            {
                provider.AddValue(newIndicatorValue);
            }

            return true;
        }
        return false;
    }

    public void Dispose()
    {
        foreach (var provider in providers)
        {
            provider.Dispose();
        }
    }

    public InternalSubscription(IndicatorSimpleModel indicatorModel, List<IIndicatorProvider> providers, ILogger<IndicatorSubscriptionService> logger)
    {
        this.indicatorModel = indicatorModel;
        this.providers = providers;
        this.logger = logger;
    }
}
