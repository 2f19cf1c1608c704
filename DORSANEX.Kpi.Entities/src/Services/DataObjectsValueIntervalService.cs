/*
 * Answers interval and total queries from the ORM session. GetIntervalsForAsync picks the
 * intervals of one description and equipment that overlap a period, maps them, keeps the earliest
 * by start up to limit and clips each one to the period. GetTotalValueOfAsync makes one aggregator
 * and runs one grouping or non-grouping request per range, each request handing its interval query
 * to that aggregator, then reads the merged result.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Services;
using System.Linq.Expressions;
using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities.Services;

public class DataObjectsValueIntervalService(
    IDomainProvider domainProvider,
    IDatabaseContext dbContext,
    IMapperBase<Entities.Interval, Contracts.Interval> intervalMapper) : IValueIntervalsService
{
    /// <summary>
    /// Take runs before CutByPeriod, so limit counts overlapping intervals, not clipped ones.
    /// </summary>
    public async Task<Contracts.Interval[]> GetIntervalsForAsync(long descriptionId, long equipmentId, Period period, int limit) =>
        await intervalMapper
        .MapQuery(dbContext.Session.Query
            .All<Entities.Interval>()
            .Where(i => i.Parent.Description.Id == descriptionId && i.Parent.EquipmentId == equipmentId)
            .FilterByPeriod(period))
        .OrderBy(v => v.Start)
        .Take(limit)
        .CutByPeriod(period)
        .ToArrayAsync();

    public async Task<AggregateValuesResult> GetTotalValueOfAsync(AggregateValuesRequest request)
    {
        var agg = DataObjectsAggregator.Create(request.Aggregation, request.CancellationToken);
        

        foreach (var i in request.Ranges)
        {
            // Both branches feed the same aggregator, so a tag's total sums over all ranges.
            if (request.TagId != null)
            {
                await new GroupingRequest(request.TagId.Value)
                {
                    Domain = domainProvider.Domain,
                    DescriptionId = request.DescriptionId,
                    EquipmentIds = i.EquipmentIds,
                    Periods = i.Periods,
                    ProcessIntervals = async result => await agg.AggregateAsync(result)
                }.HandleAsync();
            }
            else
            {
                await new NonGroupingRequest
                {
                    Domain = domainProvider.Domain,
                    DescriptionId = request.DescriptionId,
                    EquipmentIds = i.EquipmentIds,
                    Periods = i.Periods,
                    ProcessIntervals = async result => await agg.AggregateAsync(result)
                }.HandleAsync();
            }
        }

        return agg.Result;
    }
}

internal static class IntervalFilterExtension
{
    /// <summary>
    /// Inclusive overlap test where a missing end counts as open, for example start 10 and end 20
    /// match period 15 to 30 since 10 &lt;= 30 and 20 &gt;= 15.
    /// </summary>
    internal static IQueryable<Entities.Interval> FilterByPeriod(
        this IQueryable<Entities.Interval> source, Period period) =>
        source
        .Where((Expression<Func<Entities.Interval, bool>>)(s =>
                s.Start <= period.End &&
                (!s.End.HasValue || s.End >= period.Start)));

    internal static IQueryable<Contracts.Interval> CutByPeriod(
        this IQueryable<Contracts.Interval> source, Period period) =>
        source
        .Select((Expression<Func<Contracts.Interval, Contracts.Interval>>)(s => s.CutBy(period.Start, period.End)));
}
