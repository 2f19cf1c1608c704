/*
 * Declares asynchronous, disposable storage of indicator values, keyed by indicator id and
 * timestamp. It appends a typed value, reads the nearest value before or after a timestamp, reads
 * a start-end range, and returns the last value type synchronously.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDbIndicatorStore : IAsyncDisposable
    {
        ValueTask AddValueAsync(long indicatorId, IndicatorValueType valueType, DateTimeOffset timestamp, object value);

        /// <summary>
        /// The result is nullable, so callers must handle the case where no value comes back, both
        /// here and in GetNextValueAsync.
        /// </summary>
        Task<IndicatorValue?> GetPrevValueAsync(long indicatorId, DateTimeOffset timestamp, CancellationToken cancellationToken = default);

        Task<IndicatorValue?> GetNextValueAsync(long indicatorId, DateTimeOffset timestamp, CancellationToken cancellationToken = default);

        Task<List<IndicatorValue>> GetValuesAsync(long indicatorId, DateTimeOffset start, DateTimeOffset end, bool provideEndStamp = false, CancellationToken cancellationToken = default);

        IndicatorValueType GetLastValueType(long indicatorId);
    }
}
