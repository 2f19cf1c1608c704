/*
 * Answers interval queries for one value description and a set of equipment. One path returns
 * mapped intervals within a period; the other totals interval values over aggregation ranges.
 * GetTotalValueOf picks an aggregator from the requested aggregation and a request object,
 * grouping by tag when the request carries a tag, then runs it. The request's Handle opens a
 * session and transaction, narrows functions by description and equipment, and passes the query
 * built by BuildResult to the aggregator. The aggregator groups rows by tag, collapses each group
 * inside the query, and folds the partials per tag into the result.
 */
namespace DORSANEX.Kpi.Entities.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Linq;
    using DORSANEX.Core.DO.Domain;
    using DORSANEX.Core.Repository;
    using DORSANEX.Kpi.Contracts;
    using DORSANEX.Kpi.Entities.Common;
    using DORSANEX.Kpi.Runtime.Parsing;
    using DORSANEX.Kpi.Services;

    using Interval = DORSANEX.Kpi.Repository.Persistent.DO.Interval;

    public partial class DataobjectsValueIntervalService : IValueIntervalsService
    {
        /// <summary>
        /// Supplies the Domain whose sessions each aggregation request opens.
        /// </summary>
        private readonly IDomainProvider domainProvider;

        private readonly IRepository<Function> functionsRepository;

        /// <summary>
        /// Source of the persistent intervals that GetIntervalsFor reads.
        /// </summary>
        private readonly IRepository<Interval> intervalRepository;

        /// <summary>
        /// Its MapExpression is applied inside the query, so mapping stays part of the LINQ
        /// expression.
        /// </summary>
        private readonly IMapperBase<Interval, DORSANEX.Kpi.Contracts.Interval> intervalMapper;

        /// <summary>
        /// Rows are filtered by period before mapping and ordered by Start before Take, so the
        /// limit keeps the earliest intervals; CutByPeriod runs on what remains after the limit.
        /// </summary>
        public IQueryable<DORSANEX.Kpi.Contracts.Interval> GetIntervalsFor(
            long descriptionId,
            long equipmentId,
            DORSANEX.Kpi.Contracts.Period period,
            int limit) =>
                intervalRepository.Get()
                    .Where(i => i.Parent.Description.Id == descriptionId && i.Parent.EquipmentId == equipmentId)
                    .FilterByPeriod(period)
                    .Select(intervalMapper.MapExpression)
                    .OrderBy(v => v.Start)
                    .Take(limit)
                    .CutByPeriod(period);

        public async Task<AggregateValuesResult> GetTotalValueOf(AggregateValuesRequest request)
        {
            // These ranges become the Periods of the request, and each interval is matched against
            // every range.
            var aggregationIntervals = AggregateRanges.GetAggregationRanges(request.SeriesInterval.Period);
            // Unsupported aggregation values throw here, before any session is opened; the token
            // is used later when the grouped query is fetched.
            var agg = DataobjectsAggregator.Create(request.SeriesInterval.Aggregation, request.InvoketionCancelationToken);

            var simpleSamplesGenerator =
                new NonGrouppingRequest
                {
                    Domain = domainProvider.GetDomain(),
                    DescriptionId = request.SeriesInterval.ValueDescriptionId,
                    EquipmentIds = request.EquipmentIds,
                    Periods = aggregationIntervals,
                    ProcessIntervals = async result => await agg.Aggregate(result),
                };

            // Only an AggregateSeriesRequest can carry a tag description; any other request, or a
            // null tag id, selects the non-grouping path.
            long? tagFunctionId = request is AggregateSeriesRequest grouppingRequest ? grouppingRequest.TagDescriptionId : null;

            var grouppingSamplesGenerator = tagFunctionId is null
                ? null
                : new GrouppingRequest(tagFunctionId.Value)
                {
                    Domain = domainProvider.GetDomain(),
                    DescriptionId = request.SeriesInterval.ValueDescriptionId,
                    EquipmentIds = request.EquipmentIds,
                    Periods = aggregationIntervals,
                    ProcessIntervals = async result => await agg.Aggregate(result),
                };

            // When tagFunctionId is non-null the grouping request was built above, so this branch
            // never yields null.
            var samplesGenerator = tagFunctionId is null
                ? (RequestBase)simpleSamplesGenerator
                : (RequestBase)grouppingSamplesGenerator!;
            // Handle awaits the aggregator, so Result already holds every group when it is read.
            await samplesGenerator.Handle();
            return agg.Result;
        }

        /// <summary>
        /// Base of the aggregators: Aggregate groups rows by Tag and hands the groups to the typed
        /// subclass, and Result exposes the reduced value per tag.
        /// </summary>
        private abstract class DataobjectsAggregator
        {
            protected CancellationToken cancellationToken;

            public abstract AggregateValuesResult Result { get; }

            public static DataobjectsAggregator Create(Aggregation aggregation, CancellationToken cancellationToken)
            {
                return aggregation switch
                {
                    Aggregation.Average => new AverageAggregator { cancellationToken = cancellationToken },
                    Aggregation.Sum => new SumAggregator { cancellationToken = cancellationToken },
                    Aggregation.Duration => new DurationAggregator { cancellationToken = cancellationToken },
                    _ => throw new NotImplementedException($"Aggregation type {aggregation} not implemented"),
                };
            }

            public async Task Aggregate(IQueryable<IntervalValue> values)
            {
                // Untagged rows all share the null key and form a single group.
                var taggedGroups = values.GroupBy(value => value.Tag);
                await this.AggregateGroupedValues(taggedGroups);
            }

            protected abstract Task AggregateGroupedValues(IQueryable<IGrouping<long?, IntervalValue>> taggedGroups);
        }

        /// <summary>
        /// Stores one partial value of type T per tag for each call to Aggregate. Result regroups
        /// these partials by tag, so repeated calls merge, and ReduceInfo folds each tag's partials
        /// into one double.
        /// </summary>
        private abstract class DataobjectsAggregator<T> : DataobjectsAggregator
        {
            protected readonly List<Tuple<long?, T>> results = new();

            public override AggregateValuesResult Result =>
                AggregateValuesResult.Create(
                    results.GroupBy(r => r.Item1)
                        .Select(oneTagGroup => (
                            Tag: oneTagGroup.Key,
                            Value: this.ReduceInfo(oneTagGroup.Select(g => g.Item2)))),
                    r => r.Tag,
                    e => e.Value);

            /// <summary>
            /// Folds every partial of one tag into the value reported for that tag.
            /// </summary>
            protected abstract double ReduceInfo(IEnumerable<T> oneTagGroup);

            protected abstract Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, T>>> Selector { get; }

            protected override async Task AggregateGroupedValues(IQueryable<IGrouping<long?, IntervalValue>> taggedGroups)
            {
                // The Selector expression runs inside the grouped query, so each group reaches
                // memory as one tuple; the request's token can cancel this fetch.
                this.results.AddRange(await taggedGroups.Select(this.Selector).ToArrayAsync(cancellationToken));
            }
        }

        private class SumAggregator : DataobjectsAggregator<double>
        {
            /// <summary>
            /// Hours times value for each piece, so a 2-hour piece at 5 adds 10.
            /// </summary>
            protected override Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, double>>> Selector { get; } = all =>
                Tuple.Create(
                    all.Key,
                    all.Sum(v => v.Duration.TotalHours * v.Value));

            protected override double ReduceInfo(IEnumerable<double> oneTagGroup) =>
                oneTagGroup.Sum();
        }

        private class AverageAggregator : DataobjectsAggregator<Tuple<double, double>>
        {
            /// <summary>
            /// Keeps the numerator and the denominator of a time-weighted mean separate, so
            /// partials from several calls combine exactly.
            /// </summary>
            protected override Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, Tuple<double, double>>>> Selector { get; } = all =>
                Tuple.Create(
                    all.Key,
                    Tuple.Create(
                        all.Sum(v => v.Duration.TotalHours * v.Value),
                        all.Sum(v => v.Duration.TotalHours)));

            /// <summary>
            /// Example: pieces of 2 h at 10 and 1 h at 4 give (20 + 4) / 3 = 8. When the summed
            /// hours are zero, the double division yields NaN or infinity instead of throwing.
            /// </summary>
            protected override double ReduceInfo(IEnumerable<Tuple<double, double>> oneTagGroup) =>
                oneTagGroup.Sum(g => g.Item1) / oneTagGroup.Sum(g => g.Item2);
        }

        private class DurationAggregator : DataobjectsAggregator<double>
        {
            /// <summary>
            /// Counts covered hours only; the value of each piece plays no part.
            /// </summary>
            protected override Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, double>>> Selector { get; } = all =>
                Tuple.Create(
                    all.Key,
                    all.Sum(v => v.Duration.TotalHours));

            protected override double ReduceInfo(IEnumerable<double> oneTagGroup) =>
                oneTagGroup.Sum();
        }

        /// <summary>
        /// One interval clipped to one period, in the shape the aggregators consume; a null Tag
        /// puts the row in the untagged group.
        /// </summary>
        private class IntervalValue
        {
            public long EquipmentId { get; set; }

            public TimeSpan Duration { get; set; }

            public double Value { get; set; }

            public long? Tag { get; set; }
        }

        /// <summary>
        /// Holds the inputs of one sample run. Every init property must be set before Handle, which
        /// opens the session that the queries built here depend on.
        /// </summary>
        private abstract class RequestBase
        {
            public Domain Domain { get; init; } = null!;

            public long DescriptionId { get; init; }

            public long[] EquipmentIds { get; init; } = null!;

            public Period[] Periods { get; init; } = null!;

            public Func<IQueryable<IntervalValue>, Task> ProcessIntervals { get; init; } = null!;

            public async Task Handle()
            {
                // Session, activation and transaction are disposed in reverse order when Handle
                // returns, so the deferred queries must be materialized inside ProcessIntervals
                // before that.
                using var session = Domain.OpenSession();
                using var sessionScope = session.Activate();
                using var tr = session.OpenTransaction();
                Session = session;
                // Functions without intervals are dropped up front, because they cannot contribute
                // a row.
                Values = session.Query.All<Function>()
                                      .Where(
                                          v => v.DescriptionId == this.DescriptionId &&
                                          v.Intervals.Count > 0);

                // A single id is compared directly; an array of two or more ids, or an empty one,
                // goes through Contains.
                if (EquipmentIds.Length == 1)
                {
                    Values = Values.Where(v => v.EquipmentId == EquipmentIds[0]);
                }
                else
                {
                    Values = Values.Where(v => EquipmentIds.Contains(v.EquipmentId));
                }

                // Turns the period array into a queryable, so BuildResult can join it with the
                // intervals within the same query.
                PeriodsQry = session.Query.Store(Periods);

                await ProcessIntervals(this.BuildResult());
                // Reached only when processing finished without throwing.
                tr.Complete();
            }

            /// <summary>
            /// Set by Handle and readable by subclasses while it runs.
            /// </summary>
            protected Session Session { get; private set; } = null!;

            protected IQueryable<Period> PeriodsQry { get; private set; } = null!;

            protected IQueryable<Function> Values { get; private set; } = null!;

            protected abstract IQueryable<IntervalValue> BuildResult();
        }

        private class NonGrouppingRequest : RequestBase
        {
            protected override IQueryable<IntervalValue> BuildResult()
            {
                // Flattens each function into its intervals and keeps the owning equipment id on
                // each.
                var intervals = Values.SelectMany(v => v.Intervals.Select(i => new { equipment = v.EquipmentId, interval = i }));

                // Pairs every period with every interval and clips the interval to the period:
                // start is the later of the two starts, end the earlier of the two ends, and an
                // open end counts as the period end. Only pairs that overlap and rows with a value
                // survive. Example: interval 08:00–12:00 at 5 and period 10:00–14:00 give
                // 10:00–12:00, a 2-hour duration. An interval spanning two periods counts once in
                // each.
                return PeriodsQry.SelectMany(period =>
                            intervals.Select(interval => new
                            {
                                interval.equipment,
                                value = interval.interval.Value,
                                vStart = interval.interval.Start,
                                vEnd = interval.interval.End,
                                pStart = period.Start,
                                pEnd = period.End,
                                start = interval.interval.Start < period.Start ?
                                            period.Start :
                                            interval.interval.Start,
                                end = !interval.interval.End.HasValue || interval.interval.End.Value > period.End ?
                                            period.End :
                                            interval.interval.End.Value,
                            })
                       )
                       .Where(x => x.vStart <= x.pEnd && (!x.vEnd.HasValue || x.vEnd.Value >= x.pStart))
                       .Where(v => v.value.HasValue)
                       .Select(x =>
                            new IntervalValue
                            {
                                EquipmentId = x.equipment,
                                Duration = x.end - x.start,
                                Value = x.value ?? 0,
                                Tag = null
                            });
            }
        }

        private partial class GrouppingRequest : RequestBase
        {
            /// <summary>
            /// Tag description id passed in from GetTotalValueOf.
            /// </summary>
            private readonly long tagId;

            public GrouppingRequest(long tagId)
            {
                this.tagId = tagId;
            }
        }

        /// <summary>
        /// Only stores the injected dependencies; nothing is queried until a method is called.
        /// </summary>
        public DataobjectsValueIntervalService(IDomainProvider domainProvider, IRepository<Function> functionsRepository, IRepository<Interval> intervalRepository, IMapperBase<Interval, DORSANEX.Kpi.Contracts.Interval> intervalMapper)
        {
            this.domainProvider = domainProvider;
            this.functionsRepository = functionsRepository;
            this.intervalRepository = intervalRepository;
            this.intervalMapper = intervalMapper;
        }
    }
}
