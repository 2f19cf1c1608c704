/*
 * Computes how much each piece of equipment produced over a time range, returning a dictionary
 * from equipment id to an array of PeriodContext entries whose outputKey context holds a Quantity.
 * GetProducedQuantity picks a strategy from the options: recorded operator job outputs read
 * through the ORM, a feed-rate indicator integrated over time, a machine-statistic method, or
 * differences between samples of a cumulative part counter. The indicator strategies resolve an
 * indicator per equipment through indicatorDataService and read its samples through
 * indicatorContext. The counter strategy first passes samples through RemoveAnomalies to drop
 * nulls and spurious zeros, then takes differences.
 */
using DORSANEX.Core;
using DORSANEX.Messenger.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public partial class AnalitycsProductionCalculator
    {
        /// <summary>
        /// Key under which every returned PeriodContext stores its Quantity; it is public so
        /// callers can read results back by the same key.
        /// </summary>
        public const string outputKey = "output";

        /// <summary>
        /// Keys under which the indicator query stores sample values, so later steps can read them
        /// back with GetContext.
        /// </summary>
        private const string feedrateKey = "feedrate";
        private const string countKey = "count";
        /// <summary>
        /// Supplies indicator sample series and the nearest stored value before or after a moment.
        /// </summary>
        private readonly IIndicatorContext indicatorContext;
        /// <summary>
        /// Resolves the indicator for a piece of equipment from a state name and a field name.
        /// </summary>
        private readonly IIndicatorDataService indicatorDataService;

        public AnalitycsProductionCalculator(IIndicatorContext indicatorContext, IIndicatorDataService indicatorDataService)
        {
            this.indicatorContext = indicatorContext;
            this.indicatorDataService = indicatorDataService;
        }

        public Dictionary<long, PeriodContext[]> GetProducedQuantity(
            DateTimeOffset startDate,
            DateTimeOffset endDate,
            long[] userIdList,
            long[] equipmentIdList,
            OutputCalcOptions? options = null)
        {
            // A null user list becomes empty instead of failing; in the job strategy an empty list
            // matches no operator, so that strategy then returns an empty dictionary.
            userIdList = userIdList ?? Array.Empty<long>();
            // Without options the job-output strategy is used.
            options ??= new OutputCalcOptions()
            {
                Strategy = OutputCalcStrategy.ByJobOutput
            };
            switch (options.Strategy)
            {
                case OutputCalcStrategy.ByJobOutput:
                    return GetProductionByJob(startDate, endDate, userIdList, equipmentIdList);
                case OutputCalcStrategy.ByMachineFeedrate:
                    return GetProductionByFeedrate(startDate, endDate, equipmentIdList, options);
                case OutputCalcStrategy.ByMachineStatistic:
                    return GetProductionByMachineStat(startDate, endDate, equipmentIdList);
                case OutputCalcStrategy.ByCount:
                    return GetProductionByCountIndicator(startDate, endDate, equipmentIdList, options);
                // An unrecognised strategy yields an empty result, not an exception.
                default:
                    return new Dictionary<long, PeriodContext[]>();
            }
        }

        private Dictionary<long, PeriodContext[]> GetProductionByCountIndicator(DateTimeOffset startDate, DateTimeOffset endDate, long[] equipmentIdList, OutputCalcOptions options)
        {
            var ret = new Dictionary<long, PeriodContext[]>();
            // Blank names fall back to the default machine-statistics counter field.
            var stateName = string.IsNullOrWhiteSpace(options.StateName) ? "Machine statistics" : options.StateName;
            var stateFieldName = string.IsNullOrWhiteSpace(options.StateFieldName) ? "Total number of machined parts" : options.StateFieldName;

            foreach (var equipmentId in equipmentIdList)
            {
                var indicator = indicatorDataService.GetFor(equipmentId, stateName, stateFieldName);
                // Equipment with no matching indicator still gets an entry, with an empty array.
                var data = (indicator is null ? Array.Empty<PeriodContext>() : indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(indicator, startDate, endDate, countKey)).ToArray();

                data = RemoveAnomalies(indicator, data, options);
                // Turns two consecutive counter readings into a produced amount. A drop larger
                // than ResetThreshold is treated as a counter reset, so the new reading itself is
                // the amount. With threshold 10: prev 100, curr 5 gives 5 (100 > 15); prev 100,
                // curr 120 gives 20; prev 100, curr 95 gives -5 because the drop is within the
                // threshold.
                Func<int, int, Quantity> getQuantity = (prev, curr) => new(prev > curr + options.ResetThreshold ? curr : curr - prev, 0);
                // Zip pairs each sample with the next, so n cleaned samples give n-1 zero-length
                // periods stamped at the earlier sample's end, or at endDate when that end is
                // missing. Fewer than two samples give an empty array.
                var quantity = data
                    .Zip(data.Skip(1), (prev, curr) =>
                        new PeriodContext(prev.EndDate ?? endDate, prev.EndDate ?? endDate,
                            new KeyContext<Quantity>(outputKey, getQuantity(prev.GetContext(countKey).GetValue<int>(), curr.GetContext(countKey).GetValue<int>()))))
                    .ToArray();

                // Dictionary.Add throws if the same equipment id appears twice in equipmentIdList.
                ret.Add(equipmentId, quantity);
            }
            return ret;
        }

        /// <summary>
        /// Filters counter samples before differencing. Samples with no integer count are dropped,
        /// and a zero is dropped when it looks like a glitch rather than a real reset. lastCount
        /// tracks the last kept count, seeded from the first sample or from stored values before
        /// the range.
        /// </summary>
        private PeriodContext[] RemoveAnomalies(IndicatorSimpleModel? indicator, PeriodContext[] countData, OutputCalcOptions options)
        {
            // Empty input is returned unchanged.
            if (countData.Length > 0)
            {
                var goodCounts = new List<PeriodContext>();
                var lastCount = countData[0].GetContext(countKey).Context as int?;
                // Если первое значение в запрошенном диапазоне null, то попробуем найти последнее значение вне диапазона.
                if (lastCount == null)
                {
                    // Это особенность метода GetLastValue
                    var from = countData[0].StartDate;
                    // Walks back through earlier stored values until a non-null one is found or
                    // none remain; lastCount stays null if none is found.
                    var lastValue = indicatorContext.GetLastValue(indicator, from);
                    while (lastValue is { Value: null })
                    {
                        from = lastValue.TimeStamp;
                        lastValue = indicatorContext.GetLastValue(indicator, from);
                    }
                    lastCount = lastValue?.Value as int?;
                }
                for (var i = 0; i < countData.Length; i++)
                {
                    var count = countData[i].GetContext(countKey).Context as int?;
                    // Если текущее значение 0, то частное мнение, что такого быть не должно.
                    if (count == 0)
                    {
                        // Есть предыдущее значения
                        var prevCount = i > 0 ? countData[i - 1].GetContext(countKey).Context as int? : null;
                        // A zero with no usable predecessor is kept only if a following value
                        // exists: the next sample, else the first value after this sample's end,
                        // else 0 when that end is missing.
                        if (prevCount == null)
                        {
                            // Есть ли следующее значение. В запрошенном диапазоне или за его пределами.
                            var nextCount = i + 1 < countData.Length
                                ? countData[i + 1].GetContext(countKey)?.Context as int?
                                : countData[i].EndDate != null
                                    ? indicatorContext.GetFirstValue(indicator, countData[i].EndDate!.Value)?.Value as int?
                                    : 0;
                            if (nextCount == null)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // предыдущее значение предыдущей программы было достаточно значительным,
                            //   а текущее новой программы 0,
                            //   а последующее новой значительным к тому же
                            // то новое мы не рассматриваем
                            if (lastCount is not null && lastCount > options.ResetThreshold)
                            {
                                // This check applies only when the last kept count exceeds
                                // ResetThreshold. The next non-null count is searched first among
                                // the remaining samples, then among stored values after this
                                // sample's end.
                                int? nextCount = default;
                                var j = i + 1;
                                while (j < countData.Length && nextCount is null)
                                {
                                    nextCount = countData[j++].GetContext(countKey)?.Context as int?;
                                }
                                if (nextCount is null)
                                {
                                    if (countData[i].EndDate is not null)
                                    {
                                        var from = countData[i].EndDate!.Value;
                                        var lastValue = indicatorContext.GetFirstValue(indicator, from);
                                        while (lastValue is { Value: null })
                                        {
                                            // Stepping one second past a null value's timestamp
                                            // moves the forward search on to the next stored
                                            // value.
                                            from = lastValue.TimeStamp.AddSeconds(1);
                                            lastValue = indicatorContext.GetFirstValue(indicator, from);
                                        }
                                        nextCount = lastValue?.Value as int?;
                                    }
                                }
                                if (nextCount is not null)
                                {
                                    // If the counter resumes near where it was, the zero is
                                    // treated as a glitch and dropped. With threshold 10:
                                    // lastCount 500 and next 503 differ by 3 < 10, so it is
                                    // dropped; a next value of 2 differs by 498, so the zero is
                                    // kept as a genuine reset.
                                    if (Math.Abs(lastCount.Value - nextCount.Value) < options.ResetThreshold)
                                        continue;
                                }
                            }
                        }
                    }
                    // Only samples with an integer count are kept and update lastCount.
                    if (count is int)
                    {
                        lastCount = count;
                        goodCounts.Add(countData[i]);
                    }
                }
                countData = goodCounts.ToArray();
            }
            return countData;
        }

        private Dictionary<long, PeriodContext[]> GetProductionByFeedrate(
            DateTimeOffset startDate,
            DateTimeOffset endDate,
            long[] equipmentIdList,
            OutputCalcOptions options)
        {
            var ret = new Dictionary<long, PeriodContext[]>();
            // Both names default to the same feed rate indicator name.
            var stateName = string.IsNullOrWhiteSpace(options.StateName) ? "Actual feed rate(F)" : options.StateName;
            var stateFieldName = string.IsNullOrWhiteSpace(options.StateFieldName) ? "Actual feed rate(F)" : options.StateFieldName;

            foreach (var equipmentId in equipmentIdList)
            {
                var indicator = indicatorDataService.GetFor(equipmentId, stateName, stateFieldName);
                IEnumerable<PeriodContext> data = indicator is null ? Array.Empty<PeriodContext>() : indicatorContext.GetIndicatorPeriodDataByPeriodFromQuery(indicator, startDate, endDate, feedrateKey);

                var splitPoints = new List<DateTimeOffset>();
                foreach (var period in data)
                {
                    //Получаем длительность единицы продукции
                    var feedrate = period.GetContext(feedrateKey).GetValue<int>();
                    // Time per unit is the reciprocal of the feed rate, in minutes: a feed rate of
                    // 4 gives 0.25 min = 15 s and a precision of 1.5 s. A zero feed rate gives
                    // zero and a negative one gives a negative delay, and neither adds interior
                    // points.
                    var unitProductionDelay = TimeSpan.FromMinutes(feedrate == 0 ? 0 : (double)1 / feedrate);
                    //Если продукция была произведена хоть 1 раз за всю длительность, принимаем необходимую точность расчётов 0.1
                    var precision = TimeSpan.FromSeconds(unitProductionDelay.TotalSeconds / 10);

                    // The first period's start opens the split point list.
                    if (splitPoints.Count == 0)
                        splitPoints.Add(period.StartDate);

                    //Если продукция была произведена хоть 1 раз за всю длительность записи
                    if (unitProductionDelay > TimeSpan.Zero)
                    {
                        var startTime = period.StartDate + unitProductionDelay;
                        // Adds a point every unit time while more than precision remains before
                        // the period end, so no sliver shorter than a tenth of a unit is created.
                        // A 60 s period at 15 s per unit gets points at 15, 30 and 45 s, and the
                        // end point closes it. With a null EndDate the lifted comparison is false
                        // and no points are added.
                        while (period.EndDate - startTime > precision)
                        {
                            splitPoints.Add(startTime);
                            startTime += unitProductionDelay;
                        }
                    }
                    //Завершение записи
                    splitPoints.Add(period.EndDate ?? endDate);
                }

                // Each piece's count is its feed rate times its length in minutes, so a 15 s piece
                // at rate 4 gives 1 unit. The resulting period starts and ends at the piece's end,
                // with endDate as the fallback for the start.
                var quantityPeriods =
                    data.SplitByPoints(splitPoints.Distinct())
                        .Select(f => new
                        {
                            count = f.GetContext(feedrateKey).GetValue<int>() * f.GetDuration(endDate).TotalMinutes,
                            period = f
                        })
                        .Select(ss => new PeriodContext(ss.period.EndDate ?? endDate, ss.period.EndDate,
                            new KeyContext<Quantity>(outputKey, new Quantity((decimal)ss.count))
                        ))
                        .ToArray();
                ret.Add(equipmentId, quantityPeriods);
            }

            return ret;
        }
        /// <summary>
        /// Reads recorded job outputs: joins jobs to their operator outputs and keeps those whose
        /// equipment and operator are both in the given lists and whose timestamp lies in
        /// [startDate, endDate).
        /// </summary>
        private Dictionary<long, PeriodContext[]> GetProductionByJob(
            DateTimeOffset startDate,
            DateTimeOffset endDate, long[] userIdList,
            long[] equipmentIdList)
        {
            // Grouping and ordering run in memory after AsEnumerable, and each output becomes a
            // zero-length period at its timestamp. Equipment without outputs gets no key, unlike
            // in the indicator strategies.
            var data = Query.All<ProductionJob>().Join(Query.All<OperatorEquipmentJobOutput>(),
        j => j,
        o => o.Job,
        (j, o) => new {
                            equipmentId = j.Equipment.Id,
                            output = o
                        })
                        .Where(ss => equipmentIdList.Contains(ss.equipmentId))
                        .Where(ss => userIdList.Contains(ss.output.Operator.Id))
                        .Where(ss => ss.output.Timestamp < endDate && ss.output.Timestamp >= startDate)
                        .AsEnumerable()
                        .GroupBy(ss => ss.equipmentId)
                        .ToDictionary(
                            gr => gr.Key,
                            gr => gr.OrderBy(ss => ss.output.Timestamp)
                                .Select(ss => new PeriodContext(ss.output.Timestamp, ss.output.Timestamp, new KeyContext<Quantity>(outputKey, ss.output.Quantity)))
                                .ToArray()
                            );
            return data;
        }
    }
}
