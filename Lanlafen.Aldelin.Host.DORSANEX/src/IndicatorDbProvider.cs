using System;
using System.Collections.Generic;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Indicator provider over a database store; the store is shared by all indicators, so
    /// disposing the provider leaves it open.
    /// </summary>
    public class IndicatorDbProvider : IIndicatorProvider
    {
        private readonly IndicatorSimpleModel indicator;
        private readonly IDbIndicatorStore store;

        public IndicatorDbProvider(IndicatorSimpleModel indicator, IDbIndicatorStore store)
        {
            this.indicator = indicator;
            this.store = store;
        }

        public void AddValue(IndicatorValue value)
        {
            store.AddValueAsync(indicator.Id, value.ValueType, value.TimeStamp, value.Value).AsTask().GetAwaiter().GetResult();
        }

        public List<IndicatorValue> GetValues(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default)
        {
            return store.GetValuesAsync(indicator.Id, startDate, endDate, cancellationToken: cancellationToken).GetAwaiter().GetResult()
                ?? new List<IndicatorValue>();
        }

        public IndicatorValue GetLastValue(CancellationToken cancellationToken = default)
            => GetLastValue(DateTimeOffset.Now.AddHours(1), cancellationToken);

        public IndicatorValue GetLastValue(DateTimeOffset timePoint, CancellationToken cancellationToken = default)
        {
            return store.GetPrevValueAsync(indicator.Id, timePoint, cancellationToken).GetAwaiter().GetResult();
        }

        public IndicatorValue GetFirstValue(DateTimeOffset timePoint, CancellationToken cancellationToken = default)
        {
            return store.GetNextValueAsync(indicator.Id, timePoint, cancellationToken).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
        }

        public void Dispose(bool weak)
        {
        }
    }
}
