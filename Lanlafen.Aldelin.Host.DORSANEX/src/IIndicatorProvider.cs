/*
 * Per-indicator value store: values are added one at a time, then read back over a date range or
 * as the first or last value around a time point.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IIndicatorProvider : IDisposable
    {
        void AddValue(IndicatorValue value);

        List<IndicatorValue> GetValues(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default);

        IndicatorValue GetLastValue(CancellationToken cancellationToken = default);

        IndicatorValue GetLastValue(DateTimeOffset timePoint, CancellationToken cancellationToken = default);

        IndicatorValue GetFirstValue(DateTimeOffset timePoint, CancellationToken cancellationToken = default);

        /// <summary>
        /// Dispose overload taking a weak flag, alongside the standard parameterless Dispose.
        /// </summary>
        void Dispose(bool weak);
    }
}
