/*
 * Reads indicator values over time ranges from the providers that the factory supplies, and
 * derives statistics and back-to-back value periods from them. GetIndicatorData finds the owner's
 * driver and the state name, cuts the end date at the last known event, splits the range into
 * cache periods, and reads each period through GetIndicatorPeriodValues, padding its ends with
 * CheckEndsValues. GetIndicatorPeriodValues uses a database provider when one comes first;
 * otherwise it joins memory values with earlier file values, and it disposes every provider it
 * obtained. Statistics build a time-weighted average over the union of the segments, and
 * GetClippedResult turns the values into periods.
 */
using DORSANEX.Adapter.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Services;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorContext(IndicatorProviderFactory indicatorProviderFactory, IIndicatorDataService indicatorDataService, ILastEventTimestampService lastEventTimestampService) : IIndicatorContext
{
    private readonly IndicatorProviderFactory indicatorProviderFactory = indicatorProviderFactory;
    private readonly IIndicatorDataService indicatorDataService = indicatorDataService;
    private readonly ILastEventTimestampService lastEventTimestampService = lastEventTimestampService;

    /// <inheritdoc />
    public virtual List<IndicatorValue> GetIndicatorData(
      long indicatorId,
      DateTimeOffset startDate,
      DateTimeOffset endDate,
      CancellationToken cancellationToken = default)
    {
        var indicator = indicatorDataService.Get(indicatorId);

        return GetIndicatorData(indicator, startDate, endDate, cancellationToken);
    }

    /// <inheritdoc />
    public virtual List<IndicatorValue> GetIndicatorData(
    IndicatorSimpleModel indicator,
    DateTimeOffset startDate,
    DateTimeOffset endDate,
    CancellationToken cancellationToken = default)
    {
        Guid driverIdentifier;
        string stateName;

        // The owner id is tried first as Equipment, then as EquipmentModule, to get the driver
        // identifier.
        driverIdentifier = (Query.SingleOrDefault<Equipment>(indicator.OwnerId) is { } equipment
          ? equipment.DriverIdentifier
          : Query.Single<EquipmentModule>(indicator.OwnerId).DriverIdentifier);

        // Threshold indicators take the state name from their parent threshold; if no threshold
        // record is found, stateName stays null and the clipping below is skipped.
        stateName =
          indicator.ThresholdIndicator
            ? Query.SingleOrDefault<ThresholdIndicator>(indicator.Id)?.Parent.StateName
            : indicator.StateName;

        if (stateName != null)
        {
            var lastTimeStamp = lastEventTimestampService.GetLastEventTimestampOrDefault(
              driverIdentifier,
              stateName,
              indicator.DeviceClass,
              indicator.Number);

            // The range stops at the driver's last known event, so no values are asked for past
            // it. For example, a range ending at t=100 with the last event at t=80 is cut to end
            // at 80; with no known timestamp the range stays as given.
            if (lastTimeStamp.HasValue && endDate > lastTimeStamp)
            {
                endDate = lastTimeStamp.Value;
            }
        }

        // Each cache period is read and padded on its own, and the results are appended in the
        // order the periods are returned.
        var periods = CacheContextBase.GetCacheDatePeriods(startDate, endDate);

        var result = new List<IndicatorValue>();
        foreach (var period in periods)
        {
            result.AddRange(GetIndicatorDataByPeriod(indicator, period, cancellationToken));
        }

        return result;
    }

    /// <summary>
    /// Computes min, max and a time-weighted average of the rounded values over each union range of
    /// the segments. Each value is weighted by the time until the next value in the same range, so
    /// the last point of a range carries no weight, and gaps between ranges are left out of
    /// totalTicks. A range is skipped when it has no non-null values or when its first value's type
    /// does not support math.
    /// </summary>
    public virtual IndicatorStatisticInfo GetIndicatorStatisticInfo(
      IndicatorSimpleModel indicator,
      DateTimeSegments segments,
      CancellationToken cancellationToken = default)
    {
        var min = double.MaxValue;
        var max = double.MinValue;
        var avgOverAll = 0.0;
        long totalTicks = 0;

        foreach (var range in segments.GetUnionRanges())
        {
            var achievements = GetIndicatorData(indicator, range.StartDate.LocalDateTime, range.EndDate.LocalDateTime, cancellationToken);
            // Dropping nulls makes the value before a null carry its weight across the gap up to
            // the next non-null value.
            achievements.RemoveAll(x => x.Value == null);
            if (achievements.Count <= 0 || !achievements[0].ValueType.SupportMathOperations())
            {
                continue;
            }

            var prevValue = 0.0;
            for (var i = 0; i < achievements.Count; i++)
            {
                var roundedAchievementValue = IndicatorSimpleModel.RoundIndicatorValue(achievements[i].Value);

                if (i > 0)
                {
                    // The previous value is multiplied by the ticks up to this point. Example: 10
                    // at t, 20 at t+2 and 40 at t+3 give 10*2 + 20*1 = 40 over 3 ticks, an average
                    // of about 13.33.
                    avgOverAll += prevValue * (achievements[i].TimeStamp - achievements[i - 1].TimeStamp).Ticks;
                }

                if (roundedAchievementValue > max)
                {
                    max = roundedAchievementValue;
                }

                if (roundedAchievementValue < min)
                {
                    min = roundedAchievementValue;
                }

                prevValue = roundedAchievementValue;
            }

            // Only the span from the first to the last value counts, matching the intervals
            // weighted above; a range with one value adds 0 ticks.
            totalTicks += (achievements[^1].TimeStamp - achievements[0].TimeStamp).Ticks;
        }

        // Sentinel min and max mean no value was seen, so each is reported as 0; a zero tick total
        // also gives 0 instead of a NaN average.
        return new IndicatorStatisticInfo(
            min == double.MaxValue ? 0 : min,
            max == double.MinValue ? 0 : max,
            totalTicks == 0 ? 0 : (avgOverAll / totalTicks)
            );
    }

    public virtual IndicatorStatisticInfo GetEquipmentIndicatorStatisticInfo(
    Guid driverIdentifier,
    string stateName,
    string stateField,
    DriverDeviceClass deviceClass,
    int deviceIdentifier,
    DateTimeSegments segments,
    CancellationToken cancellationToken = default)
    {
        // Takes the first indicator whose equipment owner has this driver, whose state name and
        // field match, and whose device has this class and identifier and belongs to the same
        // owner; no match returns null.
        var indicator = Query
            .All<Indicator>()
            .Where(x => x.Owner is Equipment && ((Equipment)x.Owner).DriverIdentifier == driverIdentifier)
            .Where(x => x.StateName == stateName && x.StateField == stateField)
            .Where(x => x.Device != null && x.Device.Class == deviceClass && x.Device.Identifier == deviceIdentifier && x.Owner.Id == x.Device.Owner.Id)
            .FirstOrDefault();

        if (indicator == null)
        {
            return null;
        }

        var indicatorModel = new IndicatorSimpleModel(indicator);

        return GetIndicatorStatisticInfo(indicatorModel, segments, cancellationToken);
    }

    /// <summary>
    /// Возвращает первую точку от даты-времени <paramref name="timePoint"/>
    /// </summary>
    /// <param name="indicator">Индикатор</param>
    /// <param name="timePoint">Дата и время</param>
    /// <param name="cancellationToken">Токен отмены запроса</param>
    /// <returns>Нужное значение, или null</returns>
    public IndicatorValue GetFirstValue(
        IndicatorSimpleModel indicator,
        DateTimeOffset timePoint,
        CancellationToken cancellationToken = default)
    {
        // Every provider is asked for its first value from timePoint, and the earliest timestamp
        // among the answers is returned, or null when there are none.
        var values = indicatorProviderFactory
            .EvaluateFromEach(indicator, provider => provider.GetFirstValue(timePoint, cancellationToken))
            .OrderBy(point => point.TimeStamp);

        return values.FirstOrDefault();
    }

    /// <summary>
    /// Возвращает последнюю точку от даты-времени <paramref name="timePoint"/>
    /// </summary>
    /// <param name="indicator">Индикатор</param>
    /// <param name="timePoint">Дата и время</param>
    /// <param name="cancellationToken">Токен отмены запроса</param>
    /// <returns>Нужное значение, или null</returns>
    public IndicatorValue GetLastValue(
        IndicatorSimpleModel indicator,
        DateTimeOffset timePoint,
        CancellationToken cancellationToken = default)
    {
        // The answers from all providers are sorted by time and the latest one is returned, or
        // null when there are none.
        var values = indicatorProviderFactory
            .EvaluateFromEach(indicator, provider => provider.GetLastValue(timePoint, cancellationToken))
            .OrderBy(point => point.TimeStamp);

        return values.LastOrDefault();
    }

    /// <summary>
    /// Возвращает значение индикатора за период
    /// </summary>
    /// <param name="indicator">Индикатор</param>
    /// <param name="startDate">Дата начала периода</param>
    /// <param name="endDate">Дата окончания периода</param>
    /// <param name="cancellationToken">Токен отмены запроса</param>
    /// <returns>Значения</returns>
    public List<IndicatorValue> GetIndicatorDataByPeriodFromQuery(
        IndicatorSimpleModel indicator,
        DateTimeOffset startDate,
        DateTimeOffset endDate,
        CancellationToken cancellationToken = default)
    {
        var result = GetIndicatorPeriodValues(indicator, startDate, endDate, cancellationToken);

        return CheckEndsValues(result, startDate, endDate);
    }

    public IEnumerable<PeriodContext> GetIndicatorPeriodDataByPeriodFromQuery(
        IndicatorSimpleModel indicator,
        DateTimeOffset startDate,
        DateTimeOffset endDate,
        string contextName = null,
        CancellationToken cancellationToken = default)
    {
        var data = GetIndicatorPeriodValues(indicator, startDate, endDate, cancellationToken);

        // The values are read right away, but the period contexts are produced only as the caller
        // enumerates the result.
        return GetClippedResult(data, indicator.Id, endDate, contextName);
    }

    /// <summary>
    /// Pads a non-empty list in place so that it spans the whole range: a null value of the first
    /// point's type goes in at startDate when the data starts later, and the last value is repeated
    /// at endDate when the data ends earlier. Example: points at 5 and 8 for the range 0..10 become
    /// 0 (null), 5, 8 and 10 (the value from 8). An empty list is returned unchanged.
    /// </summary>
    private static List<IndicatorValue> CheckEndsValues(
      List<IndicatorValue> list,
      DateTimeOffset startDate,
      DateTimeOffset endDate)
    {
        if (list.Count == 0)
        {
            return list;
        }

        var first = list.First();
        var type = first.ValueType;

        if (startDate < first.TimeStamp)
        {
            list.Insert(0, new IndicatorValue(startDate, null, type));
        }

        var last = list.Last();
        if (last.TimeStamp < endDate)
        {
            list.Add(new IndicatorValue(endDate, last.Value, type));
        }

        return list;
    }

    private List<IndicatorValue> GetIndicatorDataByPeriod(IndicatorSimpleModel indicator, CacheContextDatePeriod period, CancellationToken cancellationToken)
    {
        return GetIndicatorDataByPeriodFromQuery(indicator, period.Start, period.End, cancellationToken);
    }

    public List<IndicatorValue> GetIndicatorPeriodValues(
        IndicatorSimpleModel indicator,
        DateTimeOffset startDate,
        DateTimeOffset endDate,
        CancellationToken cancellationToken = default)
    {
        // An empty or inverted range returns no values before any provider is created.
        if (startDate >= endDate)
        {
            return new List<IndicatorValue>();
        }

        var providers = indicatorProviderFactory.GetIndicatorProviders(indicator);

        if (providers.Count == 0)
        {
            return new List<IndicatorValue>();
        }

        try
        {
            // A database provider in the first position answers the whole range by itself.
            if (providers[0] is IndicatorDbProvider dbProvider)
            {
                return dbProvider.GetValues(startDate, endDate, cancellationToken);
            }

            // Otherwise memory values come first; if they reach back to startDate they cover the
            // range, and the file provider is not used.
            var result = (providers.FirstOrDefault(provider => provider is IndicatorMemoryProvider) as IndicatorMemoryProvider)?.GetValues(startDate, endDate, cancellationToken)
                               ?? new List<IndicatorValue>();

            if (result.Count > 0 && result[0].TimeStamp <= startDate)
            {
                return result;
            }

            // The file provider fills the time before the memory data: up to the first memory
            // timestamp, or the whole range when memory returned nothing. Putting the file values
            // first keeps the list in time order; for the range 0..10 with memory data from 6, the
            // file is read for 0..6.
            var additionalResult = (providers.FirstOrDefault(provider => provider is IndicatorFileProvider) as IndicatorFileProvider)?.GetValues(startDate, result.Count == 0 ? endDate : result[0].TimeStamp, cancellationToken)
                               ?? new List<IndicatorValue>();

            additionalResult.AddRange(result);

            return additionalResult;
        }
        finally
        {
            // Every provider obtained is disposed here, including unused ones, on each return and
            // on exceptions.
            foreach (var provider in providers)
            {
                provider.Dispose(true);
            }
        }
    }

    /// <summary>
    /// Turns each value into a PeriodContext that runs from its timestamp to the next value's
    /// timestamp, with the last one closing at end. Each value is wrapped in a KeyContext keyed by
    /// contextName, or by indicator_ plus the id. The generic type comes from the first value's
    /// runtime type, or object when that value is null, and the same constructor serves every later
    /// value.
    /// </summary>
    private static IEnumerable<PeriodContext> GetClippedResult(List<IndicatorValue> data, long indicatorId, DateTimeOffset end, string contextName)
    {
        if (data.Count == 0)
        {
            yield break;
        }

        PeriodContext current = null;
        string key = contextName ?? $"indicator_{indicatorId}";

        System.Reflection.ConstructorInfo contextConstructor = null;

        foreach (var item in data)
        {
            if (current != null)
            {
                // A period is emitted only once the next value supplies its end date.
                current.EndDate = item.TimeStamp;

                yield return current;
            }
            else
            {
                var type = item.Value?.GetType() ?? typeof(object);
                contextConstructor = typeof(KeyContext<>)
                  .MakeGenericType(type)
                  .GetConstructor(
                      new[] { typeof(string), type, typeof(object) });
            }

            if (contextConstructor == null)
            {
                throw new Exception("Could not find constructor for KeyContext with specified parameters.");
            }

            var value = item.Value;
            var context = contextConstructor.Invoke(new[] { key, value, value }) as KeyContext;

            current = new PeriodContext(item.TimeStamp, null, context);
        }

        if (current != null)
        {
            // The last period is closed at the requested end.
            current.EndDate = end;

            yield return current;
        }
    }
}
