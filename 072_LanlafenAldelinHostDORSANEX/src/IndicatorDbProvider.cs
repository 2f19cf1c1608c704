using System;
using System.Collections.Generic;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Values of one indicator kept in the database indicator store.
    /// </summary>
    public class IndicatorDbProvider : IIndicatorProvider
    {
        private readonly IndicatorSimpleModel indicator;
        private readonly IDbIndicatorStore store;

        public IndicatorDbProvider(IndicatorSimpleModel indicator, IDbIndicatorStore store)
        {
            this.indicator = indicator ?? throw new ArgumentNullException(nameof(indicator));
            this.store = store ?? throw new ArgumentNullException(nameof(store));
        }

        public void AddValue(IndicatorValue value)
        {
            store.AddValueAsync(indicator.Id, value.ValueType, value.TimeStamp, value.Value).AsTask().GetAwaiter().GetResult();
        }

        public List<IndicatorValue> GetValues(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default)
        {
            return store.GetValuesAsync(indicator.Id, startDate, endDate, cancellationToken: cancellationToken).GetAwaiter().GetResult();
        }

        public IndicatorValue GetLastValue(CancellationToken cancellationToken = default)
        {
            return GetLastValue(DateTimeOffset.MaxValue, cancellationToken);
        }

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
            Dispose(false);
        }

        /// <summary>
        /// The store is shared by every indicator and owned by the factory, so nothing is released here.
        /// </summary>
        public void Dispose(bool weak)
        {
        }
    }
}
