/*
 * Builds per-subperiod downtime statistics grouped by downtime reason or by reason type. It first
 * loads the equipment for the filter's work centers and the whole reason reference book, then
 * expands the filter dates into analytic periods and flattens their subperiods. For each piece of
 * equipment it streams downtime records over one overall time window and pairs each record with
 * every subperiod it overlaps. The overlapping milliseconds are added into per-subperiod buckets.
 * Once all equipment is processed, each bucket gets its share of its subperiod's total. Both local
 * grouping functions read the reference book dictionary, so it is loaded before the equipment
 * loop.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Analytics.Providers.DowntimeReason;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Orm;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.DynamicsOfDowntimeReasons
{
    /// <summary>
    /// Gets its database context, equipment service and record provider through the constructor and
    /// keeps no other state between calls.
    /// </summary>
    public class DynamicsOfDowntimeReasonsAnalytic : IDynamicsOfDowntimeReasonsAnalytic
    {
        private readonly IDatabaseContext dbContext;
        private readonly IEquipmentDataService workCenterService;
        private readonly DowntimeReasonRecordProvider downtimeReasonRecordProvider;

        public async Task<IReadOnlyCollection<DynamicsOfDowntimeReasonsDataResult>> GetDataAsync(
            DynamicsOfDowntimeReasonsFilter filter,
            CancellationToken cancellationToken)
        {
            var equipments = workCenterService.GetAvailableEquipments<EquipmentThinModel>(filter.WorkCenterIds, null);

            // This query is deferred and is enumerated only once, by the equipment loop below.
            var equipmentIds = equipments
                .OrderBy(x => x.Name)
                .Select(x => x.Id);

            // Every reason is loaded into memory, keyed by id. Both grouping functions index this
            // dictionary with a record's DowntimeReasonId, so a record whose reason id is not here
            // throws KeyNotFoundException.
            var downtimeReasonReferenceBook =
                await dbContext.Session.Query.All<ReferenceBookReasonsOfDowntime>()
                    .Select(x => new
                    {
                        x.Id,
                        x.Color,
                        x.Name,
                        Category = x.ReasonCategory,
                        x.SortOrder,
                        Type = new
                        {
                            x.ReasonType.Id,
                            x.ReasonType.Name
                        },
                    })
                    .ToDictionaryAsync(x => x.Id, x => x, cancellationToken);

            var periods = AnalyticPeriodHelper.GetAnalyticPeriods(
                filter.From,
                filter.To,
                filter.DetailPeriodType,
                filter.BuildPreviousPeriodData,
                filter.FilterPeriodType);

            // Subperiods from every period, including any previous-period ones, are flattened into
            // one array that each record is matched against.
            var subperiods = periods
                .SelectMany(x => x.Subperiods)
                .ToArray();

            // Returning here also keeps First() and Last() below from throwing on an empty array.
            if (subperiods.Length == 0)
                return Array.Empty<DynamicsOfDowntimeReasonsDataResult>();

            // A single window from the first subperiod's start to the last one's end means each
            // piece of equipment is queried once, not once per subperiod.
            var start = subperiods.First().Start;
            var end = subperiods.Last().End;

            // A subperiod gets an entry only when some downtime overlaps it, so subperiods with no
            // downtime are left out of the result.
            var resultBySubperiod = new Dictionary<AnalyticSubperiod, DynamicsOfDowntimeReasonsDataResult>();

            // The grouping mode is chosen once here, not checked again for every record.
            Func<DynamicsOfDowntimeReasonsDataResult, DowntimeReasonRecordModel, DynamicsOfDowntimeReasonsData> getDataFunc = filter.GroupByDowntimeReasonType
                ? GetDataWithGroupByReasonType
                : GetDataWithGroupByReason;

            foreach (var equipmentId in equipmentIds)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var records = downtimeReasonRecordProvider.GetRecordsAsync(
                    equipmentId,
                    start,
                    end,
                    filter.DowntimeStatuses,
                    filter.StateTypes,
                    filter.DowntimeReasonIds,
                    cancellationToken);

                // Each pair holds a copy of the record whose Start and End are the bounds supplied
                // by the intersection. A record that spans two subperiods therefore adds only the
                // matching part of its time to each one.
                var recordSubperiodIntersections = records.IntersectAsync(
                    subperiods,
                    (a, b, start, end) => (
                        new DowntimeReasonRecordModel
                        {
                            Id = a.Id,
                            Start = start,
                            End = end,
                            Status = a.Status,
                            DowntimeReasonId = a.DowntimeReasonId,
                        },
                        b),
                    cancellationToken);

                await foreach (var (downtime, subperiod) in recordSubperiodIntersections)
                {
                    if (!resultBySubperiod.TryGetValue(subperiod, out var subperiodResult))
                    {
                        subperiodResult = new DynamicsOfDowntimeReasonsDataResult
                        {
                            IsPreviousPeriod = subperiod.IsPreviousPeriod,
                            PeriodNumber = subperiod.PeriodNumber,
                            StartPeriodDate = subperiod.Start,
                            EndPeriodDate = subperiod.End,
                        };

                        resultBySubperiod[subperiod] = subperiodResult;
                    }

                    var data = getDataFunc(subperiodResult, downtime);
                    // Durations are summed across all equipment in milliseconds. For example, an
                    // overlap from 08:00 to 08:30 adds 1,800,000.
                    data.Duration += (downtime.End - downtime.Start).TotalMilliseconds;
                }
            }

            foreach (var subperiodResult in resultBySubperiod.Values)
            {
                // Percentages are computed only after every piece of equipment is processed, so
                // each share is taken against the subperiod's full total. For example, 30 and 90
                // minutes give 25 and 75.
                var allDuration = subperiodResult.DataById.Values.Sum(x => x.Duration);

                foreach (var data in subperiodResult.DataById.Values)
                    data.Percent = (100d * data.Duration) / allDuration;
            }

            return resultBySubperiod.Values.OrderBy(x => x.PeriodNumber).ToArray();

            // Uses one bucket per reason, keyed by reason id. The bucket's display data (name,
            // color, sort order) comes from the reference book the first time that reason appears
            // in the subperiod.
            DynamicsOfDowntimeReasonsData GetDataWithGroupByReason(
                DynamicsOfDowntimeReasonsDataResult subperiodResult,
                DowntimeReasonRecordModel downtime)
            {
                var downtimeReason = downtimeReasonReferenceBook[downtime.DowntimeReasonId];

                if (!subperiodResult.DataById.TryGetValue(downtime.DowntimeReasonId, out var data))
                {
                    data = new DynamicsOfDowntimeReasonsData
                    {
                        Reason = new DowntimeReasonChartViewModel
                        {
                            Id = downtimeReason.Id,
                            Name = downtimeReason.Name,
                            Color = downtimeReason.Color,
                            SortOrder = downtimeReason.SortOrder,
                        },
                    };

                    subperiodResult.DataById[downtime.DowntimeReasonId] = data;
                }

                return data;
            }

            // Uses one bucket per reason type, keyed by type id in the same DataById map. Only the
            // type's id and name are set, so color and sort order keep their defaults.
            DynamicsOfDowntimeReasonsData GetDataWithGroupByReasonType(
                DynamicsOfDowntimeReasonsDataResult subperiodResult,
                DowntimeReasonRecordModel downtime)
            {
                var type = downtimeReasonReferenceBook[downtime.DowntimeReasonId].Type;

                if (!subperiodResult.DataById.TryGetValue(type.Id, out var data))
                {
                    data = new DynamicsOfDowntimeReasonsData
                    {
                        Reason = new DowntimeReasonChartViewModel
                        {
                            Id = type.Id,
                            Name = type.Name,
                        },
                    };

                    subperiodResult.DataById[type.Id] = data;
                }

                return data;
            }
        }

        public DynamicsOfDowntimeReasonsAnalytic(
            IDatabaseContext dbContext,
            IEquipmentDataService workCenterService,
            DowntimeReasonRecordProvider downtimeReasonRecordProvider)
        {
            this.dbContext = dbContext;
            this.workCenterService = workCenterService;
            this.downtimeReasonRecordProvider = downtimeReasonRecordProvider;
        }
    }
}
