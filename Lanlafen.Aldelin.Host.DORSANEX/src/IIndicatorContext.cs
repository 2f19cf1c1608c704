/*
 * Read access to indicator history: single values around a time point, value lists and period
 * contexts over a date range, and statistics over time segments, either for an indicator or for an
 * equipment state field. Every method takes an optional cancellation token.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IIndicatorContext
    {
        /// <summary>
        /// Returns one value relative to the time point, in contrast to the list-returning methods
        /// below.
        /// </summary>
        IndicatorValue GetFirstValue(IndicatorSimpleModel indicator, DateTimeOffset timePoint, CancellationToken cancellationToken = default);

        /// <summary>
        /// Overload keyed by indicator id instead of a loaded indicator model.
        /// </summary>
        List<IndicatorValue> GetIndicatorData(long indicatorId, DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default);

        List<IndicatorValue> GetIndicatorData(IndicatorSimpleModel indicator, DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default);

        List<IndicatorValue> GetIndicatorDataByPeriodFromQuery(IndicatorSimpleModel indicatorModel, DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = default);

        /// <summary>
        /// contextName is optional and defaults to null, like the token.
        /// </summary>
        IEnumerable<PeriodContext> GetIndicatorPeriodDataByPeriodFromQuery(IndicatorSimpleModel indicator, DateTimeOffset startDate, DateTimeOffset endDate, string contextName = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Statistics are computed over a set of time segments rather than over one start and end
        /// pair.
        /// </summary>
        IndicatorStatisticInfo GetIndicatorStatisticInfo(IndicatorSimpleModel indicator, DateTimeSegments segments, CancellationToken cancellationToken = default);

        /// <summary>
        /// Identifies equipment data by driver identifier, state name, state field, device class
        /// and device number instead of by an indicator model.
        /// </summary>
        IndicatorStatisticInfo GetEquipmentIndicatorStatisticInfo(Guid driverIdentifier, string stateName, string stateField, DriverDeviceClass deviceClass, int deviceIdentifier, DateTimeSegments segments, CancellationToken cancellationToken = default);

        IndicatorValue GetLastValue(IndicatorSimpleModel indicator, DateTimeOffset timePoint, CancellationToken cancellationToken = default);
    }
}
