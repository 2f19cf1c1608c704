/*
 * Computes the produced quantity for each equipment over a time range, as arrays of PeriodContext
 * that hold a Quantity under the "output" key. GetProducedQuantity picks one of four strategies.
 * Two strategies query operator job outputs or machine production records and turn each record
 * into a point period. The other two read a machine indicator through indicatorDataService and
 * indicatorContext. The count strategy drops spurious zero readings with RemoveAnomalies, then
 * turns each pair of consecutive counter values into a quantity with CalcQuantity. The feedrate
 * strategy cuts feedrate periods into slices and multiplies rate by duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public partial class AnalyticsProductionCalculator
    {
        /// <summary>
        /// Key under which every strategy stores its Quantity in the result periods.
        /// </summary>
        public const string outputKey = "output";
        /// <summary>
        /// Key under which feedrate indicator data is requested from indicatorContext and read back
        /// from each period.
        /// </summary>
        private const string feedrateKey = "feedrate";
        /// <summary>
        /// Key under which counter indicator data is requested and read back, both here and in
        /// RemoveAnomalies.
        /// </summary>
        private const string countKey = "count";
        private readonly IIndicatorContext indicatorContext;
        private readonly IIndicatorDataService indicatorDataService;
        private readonly IProductionConfirmDataService productionConfirmDataService;

        /// <summary>
        /// Null options fall back to ByJobOutput, and a null user list becomes empty. Only the job
        /// strategy reads the user list. An unrecognised strategy returns an empty dictionary.
        /// </summary>
        public Dictionary<long, PeriodContext[]> GetProducedQuantity(DateTimeOffset startDate, DateTimeOffset endDate, long[] userIdList, long[] equipmentIdList, OutputCalcOptions options = null)
        {
            userIdList = userIdList ?? [];
            options = options ?? new OutputCalcOptions() { Strategy = OutputCalcStrategy.ByJobOutput };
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

                default:
                    return [];
            }
        }

        /// <summary>
        /// Every equipment gets a key, even when no indicator is found, in which case its array is
        /// empty.
        /// </summary>
        private Dictionary<long, PeriodContext[]> GetProductionByCountIndicator(DateTimeOffset startDate, DateTimeOffset endDate, long[] equipmentIdList, OutputCalcOptions options)
        {
            Dictionary<long, PeriodContext[]> result = new Dictionary<long, PeriodContext[]>();
            var stateName = string.IsNullOrWhiteSpace(options.StateName) ? "Machine statistics" : options.StateName;
            var stateFieldName = string.IsNullOrWhiteSpace(options.StateFieldName) ? "Total number of machined parts" : options.StateFieldName;
            foreach (var eqId in equipmentIdList)
            {
                // A missing indicator yields no data. RemoveAnomalies then receives a null
                // indicator with an empty array and returns it unchanged.
                var indicator = indicatorDataService
                    .GetFor(eqId, stateName, stateFieldName);
                IEnumerable<PeriodContext> indicatorData = indicator == null ? Array.Empty<PeriodContext>() : indicatorContext
                    .GetIndicatorPeriodDataByPeriodFromQuery(indicator, startDate, endDate, countKey);
                var periodContexts = indicatorData.ToArray();

                periodContexts = RemoveAnomalies(indicator, periodContexts, options);

                // Pairs each period with the next, so n counter readings give n-1 quantities. Each
                // quantity is a point period at the earlier reading's end, or at endDate when that
                // end is open. Zero or one reading gives an empty array.
                var res = periodContexts
                    .Zip(periodContexts.Skip(1), (prev, curr) => new PeriodContext(prev.EndDate ?? endDate, prev.EndDate ?? endDate,
                        new KeyContext<Quantity>(outputKey, CalcQuantity(prev.GetContext(countKey).GetValue<int?>(), curr.GetContext(countKey).GetValue<int?>(), options))))
                    .ToArray();

                result.Add(eqId, res);
            }
            return result;
        }

        /// <summary>
        /// Drops readings with no value. Also drops a zero that sits between two nearly equal
        /// counts, or that follows a missing value when no later value exists. Other zeros are kept
        /// as genuine counter resets.
        /// </summary>
        private PeriodContext[] RemoveAnomalies(IndicatorSimpleModel indicator, PeriodContext[] countData, OutputCalcOptions options)
        {
            if (countData.Length > 0)
            {
                var countDataCorrected = new List<PeriodContext>();
                // prevIndValue tracks the last kept value, seeded from the first reading or from
                // history before the range.
                var prevIndValue = countData[0].GetContext(countKey).Context as int?;
                if (prevIndValue == null)
                {
                    // пробуем взять последнее значени до начала
                    var lastValue = indicatorContext.GetLastValue(indicator, countData[0].StartDate);
                    // Steps further back past stored nulls. It stops if GetLastValue returns the
                    // same time stamp again, which would otherwise loop forever.
                    while (lastValue != null && lastValue.Value == null)
                    {
                        var tmp = indicatorContext.GetLastValue(indicator, lastValue.TimeStamp);
                        if (tmp?.TimeStamp == lastValue.TimeStamp)
                        {
                            break;
                        }

                        lastValue = tmp;
                    }

                    prevIndValue = lastValue?.Value as int?;
                }

                for (int i = 0; i < countData.Length; i++)
                {
                    var indValue = countData[i].GetContext(countKey).Context as int?;
                    // Only exact zeros are examined; any other non-null value is kept directly
                    // below.
                    if (indValue == 0)
                    {
                        // Uses the raw previous reading, not the last kept one, so a null just
                        // before the zero sends it to this branch.
                        var prevpRev = i > 0 ? countData[i - 1].GetContext(countKey).Context as int? : null;
                        if (prevpRev == null)
                        {
                            // Looks ahead one reading, or past the end via GetFirstValue when this
                            // is the last period. An open-ended last period counts as 0 and so
                            // keeps the zero.
                            var nextVal = i + 1 < countData.Length
                                ? countData[i + 1].GetContext(countKey)?.Context as int?
                                : countData[i].EndDate == null ? 0 : indicatorContext.GetFirstValue(indicator, countData[i].EndDate!.Value)?.Value as int?;
                            if (nextVal == null)
                            {
                                continue;
                            }
                        }
                        else if (prevIndValue != null && prevIndValue > options.ResetThreshold)
                        {
                            int? indValeNext = null;
                            var indexNext = i + 1;
                            // Scans forward for the next non-null reading in the range.
                            while (indexNext < countData.Length && indValeNext == null)
                            {
                                indValeNext = countData[indexNext++].GetContext(countKey)?.Context as int?;
                            }

                            if (indValeNext == null)
                            {
                                var lastValue = countData[i].EndDate == null ? null : indicatorContext.GetFirstValue(indicator, countData[i].EndDate!.Value);
                                while (lastValue != null && lastValue.Value == null)
                                {
                                    // Moves one second forward past stored nulls, stopping if no
                                    // progress is made.
                                    var tmp = indicatorContext.GetFirstValue(indicator, lastValue.TimeStamp.AddSeconds(1));
                                    if (tmp?.TimeStamp == lastValue.TimeStamp)
                                    {
                                        break;
                                    }

                                    lastValue = tmp;
                                }

                                indValeNext = lastValue?.Value as int?;
                            }

                            // Example with ResetThreshold 10: readings 500, 0, 502 differ by 2, so
                            // the zero is dropped. Readings 500, 0, 3 differ by 497, so the zero
                            // stays as a reset.
                            if (indValeNext != null && Math.Abs(prevIndValue.Value - indValeNext.Value) < options.ResetThreshold)
                            {
                                continue;
                            }
                        }
                    }

                    // Null readings are never kept and do not change prevIndValue.
                    if (indValue != null)
                    {
                        prevIndValue = indValue;
                        countDataCorrected.Add(countData[i]);
                    }
                }

                countData = countDataCorrected.ToArray();
            }

            return countData;
        }

        /// <summary>
        /// Missing values count as 0. A drop larger than ResetThreshold is read as a counter reset
        /// and yields the new count. With threshold 10: 500→3 gives 3, 100→120 gives 20, and
        /// 500→495 gives -5.
        /// </summary>
        private Quantity CalcQuantity(int? prev, int? curr, OutputCalcOptions options)
        {
            prev = prev ?? 0;
            curr = curr ?? 0;
            return new Quantity((decimal)(prev > curr + options.ResetThreshold ? curr : curr - prev), ReleaseQualityMark.Undefined);
        }

        private Dictionary<long, PeriodContext[]> GetProductionByFeedrate(DateTimeOffset startDate, DateTimeOffset endDate, long[] equipmentIdList, OutputCalcOptions options)
        {
            Dictionary<long, PeriodContext[]> result = new Dictionary<long, PeriodContext[]>();
            var stateName = string.IsNullOrWhiteSpace(options.StateName) ? "Actual feed rate(F)" : options.StateName;
            var stateFieldName = string.IsNullOrWhiteSpace(options.StateFieldName) ? "Actual feed rate(F)" : options.StateFieldName;
            foreach (var eqId in equipmentIdList)
            {
                var indicator = indicatorDataService
                    .GetFor(eqId, stateName
                        , stateFieldName);

                var periodContexts = indicator == null ? [] : indicatorContext
                    .GetIndicatorPeriodDataByPeriodFromQuery(
                    indicator,
                    startDate, endDate, feedrateKey
                    );

                var points = new List<DateTimeOffset>();
                foreach (var perCtx in periodContexts)
                {
                    var feedrate = perCtx.GetContext(feedrateKey).GetValue<int?>() ?? 0;
                    // speed_min is the time for one unit at this rate. For example, feedrate 2
                    // gives 0.5 minutes. A zero or missing rate gives zero time and no slices.
                    var speed_min = TimeSpan.FromMinutes(feedrate == 0 ? 0 : 1 / (double)feedrate);
                    // A slice shorter than a tenth of speed_min is not cut at the period end; it
                    // merges into the last slice.
                    var throttle = TimeSpan.FromSeconds(speed_min.TotalSeconds / 10);

                    // The points list is shared across all periods of one equipment, so only the
                    // first period contributes its start.
                    if (points.Count == 0)
                    {
                        points.Add(perCtx.StartDate);
                    }

                    if (speed_min > TimeSpan.Zero)
                    {
                        // With feedrate 2 on a 0:00–2:00 period, points fall at 0:30, 1:00 and
                        // 1:30, and then at 2:00 from the end below. An open EndDate makes the
                        // comparison null, so no inner points are added.
                        for (var time = perCtx.StartDate + speed_min; perCtx.EndDate - time > throttle; time += speed_min)
                        {
                            points.Add(time);
                        }
                    }

                    points.Add(perCtx.EndDate ?? endDate);
                }

                // Each slice's count is rate times duration in minutes. In the example, each
                // 30-second slice at 2 per minute counts 1. Distinct removes repeated cut points
                // before splitting.
                var res = periodContexts
                    .SplitByPoints(points.Distinct())
                    .Select(f => new
                    {
                        period = f,
                        count = f.GetContext(feedrateKey).GetValue<int?>().GetValueOrDefault() * f.GetDuration(endDate).TotalMinutes
                    })
                    .Select(ss => new PeriodContext(ss.period.EndDate ?? endDate, ss.period.EndDate,
                    new KeyContext<Quantity>(outputKey, new Quantity((decimal)ss.count, ReleaseQualityMark.Undefined))))
                    .ToArray();

                result.Add(eqId, res);
            }
            return result;
        }

        /// <summary>
        /// Filters by equipment, operator and time range [startDate, endDate) in the query, then
        /// groups in memory. Equipment with no outputs gets no key. With an empty user list,
        /// nothing matches.
        /// </summary>
        private Dictionary<long, PeriodContext[]> GetProductionByJob(DateTimeOffset startDate, DateTimeOffset endDate, long[] userIdList, long[] equipmentIdList)
        {
            var x = Query.All<ProductionJob>().Join(Query.All<OperatorEquipmentJobOutput>(), j => j, o => o.Job,
                (j, o) => new
                {
                    equipmentId = j.Equipment.Id,
                    output = o
                })
                .Where(ss => equipmentIdList.Contains(ss.equipmentId))
                .Where(ss => userIdList.Contains(ss.output.Operator.Id))
                .Where(ss => ss.output.Timestamp < endDate && ss.output.Timestamp >= startDate)
                .AsEnumerable()
                .GroupBy(ss => ss.equipmentId)
                .ToDictionary(gr => gr.Key, gr =>
                gr.OrderBy(ss => ss.output.Timestamp).Select(ss => new PeriodContext(ss.output.Timestamp, ss.output.Timestamp,
                new KeyContext<Quantity>(outputKey, ss.output.Quantity)))
                .ToArray());
            return x;
        }

        /// <summary>
        /// Output from the machine's own production records (ProductionConfirmRecord), counted the way
        /// each equipment counts its release now, in [startDate, endDate). Each record is a point
        /// period at its time stamp. Equipment with no records has no key, as in GetProductionByJob.
        /// </summary>
        private Dictionary<long, PeriodContext[]> GetProductionByMachineStat(DateTimeOffset startDate, DateTimeOffset endDate, long[] equipmentIdList)
        {
            // Unlike the other strategies, the quantity carries the record's accepted, unknown and
            // rejected parts instead of an undefined quality mark.
            return productionConfirmDataService.Get()
                .Where(r => equipmentIdList.Contains(r.Equipment.Id))
                .Where(r => r.TimeStamp >= startDate && r.TimeStamp < endDate)
                .AsEnumerable()
                .GroupBy(r => r.Equipment.Id)
                .ToDictionary(gr => gr.Key, gr =>
                gr.OrderBy(r => r.TimeStamp).Select(r => new PeriodContext(r.TimeStamp, r.TimeStamp,
                new KeyContext<Quantity>(outputKey, new Quantity(r.AcceptedQuantity, r.UnknownQuantity, r.RejectedQuantity))))
                .ToArray());
        }

        /// <summary>
        /// The indicator services serve the count and feedrate strategies, and
        /// productionConfirmDataService serves the machine statistic strategy. The job strategy
        /// queries through Query directly.
        /// </summary>
        public AnalyticsProductionCalculator(IIndicatorContext indicatorContext, IIndicatorDataService indicatorDataService, IProductionConfirmDataService productionConfirmDataService)
        {
            this.indicatorContext = indicatorContext;
            this.indicatorDataService = indicatorDataService;
            this.productionConfirmDataService = productionConfirmDataService;
        }
    }
}
