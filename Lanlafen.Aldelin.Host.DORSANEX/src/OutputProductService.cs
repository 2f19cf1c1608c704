/*
 * Builds per-product output figures for one filter period from machine data, actual job data and
 * planned job counts. GetData resolves the work centers from the filter, and GetSegments gives
 * each one the full filter range as its only segment. CollectData queries each selected data kind
 * once for all work centers, then slices it per work center and segment. The points are grouped by
 * product id and passed to the base class's ToResults with a single period.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Exceptions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OutputProductService : OutputAnalyticsServiceBase
    {
        private readonly IEquipmentDataService equipmentService;
        private readonly IReadRepository<ProductBaseViewModel> productRepository;
        private readonly IOutputProductionService outputProductionService;

        /// <summary>
        /// Each work center gets its own DateTimeSegments built from the same full-range segment,
        /// so every entry spans exactly filter.DateTimeFrom to filter.DateTimeUntil.
        /// </summary>
        private Dictionary<long, DateTimeSegments> GetSegments(long[] workCenterIds, OutputProductionFilter filter)
        {
            // With no work centers the map still holds one entry under key 0, so CollectData's
            // loop runs once instead of not at all; that key matches no work center, so w is null
            // there.
            if (workCenterIds == null || !workCenterIds.Any())
            {
                return new Dictionary<long, DateTimeSegments>
                {
                    {
                        0L, new DateTimeSegments { new DateTimeSegment(filter.DateTimeFrom, filter.DateTimeUntil) }
                    }
                };
            }

            var fullSegment = new DateTimeSegments { new DateTimeSegment(filter.DateTimeFrom, filter.DateTimeUntil) };
            return workCenterIds.ToDictionary(c => c, c => new DateTimeSegments(fullSegment));
        }

        private IDictionary<long, OutputAnalyticsDataModel[]> CollectData(
            EquipmentThinModel[] workCenterList,
            Dictionary<long, DateTimeSegments> segments,
            OutputProductionFilter filter,
            CancellationToken cancellationToken)
        {
            var allWorkCenterIds = workCenterList.Select(x => x.Id).ToArray();
            var productFilter = filter.ProductIds?.ToArray();

            var result = new List<OutputAnalyticsDataModel>();
            // Machine data is queried only when MachineData is among the requested types;
            // otherwise an empty array is used and the per-segment machine step is skipped.
            var isMachineTypeSelected = filter.Types.Contains(OutputAnalyticsType.MachineData);
            var machineData = isMachineTypeSelected
                ? outputProductionService.GetMachineData(filter.DateTimeFrom, filter.DateTimeUntil, allWorkCenterIds,
                    productFilter)
                : Array.Empty<OutputProductionDataModel>();

            var isActualTypeSelected = filter.Types.Contains(OutputAnalyticsType.ActualByJobs);
            var actualData = isActualTypeSelected
                ? outputProductionService.GetActualData(filter.DateTimeFrom, filter.DateTimeUntil, allWorkCenterIds,
                    new long[] { }, productFilter)
                : Array.Empty<OutputProductionDataModel>();

            // Planned counts are fetched whatever types are selected, but they are read only
            // inside the ActualByJobs branch.
            var plannedCountData = GetPlannedCountJobsData(filter, allWorkCenterIds);

            foreach (var segmentItem in segments)
            {
                // Cancellation is checked once per work-center entry, not during the queries
                // above.
                cancellationToken.ThrowIfCancellationRequested();

                var workCenterSegments = segmentItem.Value;
                // Null when the key is the 0 entry that GetSegments creates for an empty
                // work-center list.
                var w = workCenterList.FirstOrDefault(x => x.Id == segmentItem.Key);

                foreach (var segment in workCenterSegments)
                {
                    var startUTC = segment.StartDate;
                    var endUTC = segment.EndDate;

                    if (isMachineTypeSelected)
                    {
                        var machineDataPoints = GetMachineDataPoints(machineData, w, startUTC, endUTC);
                        result.AddRange(machineDataPoints);
                    }

                    if (isActualTypeSelected)
                    {
                        var actualDataPoints = GetActualDataPoints(actualData, w, startUTC, endUTC);
                        result.AddRange(actualDataPoints);

                        var plannedDataPoints = GetPlannedDataPoints(plannedCountData, w, startUTC, endUTC);
                        result.AddRange(plannedDataPoints);
                    }
                }
            }

            // Points without a ProductId are dropped; for example, points for products 5, 5 and
            // none give one entry, 5, holding two points.
            return result
                .GroupBy(j => j.ProductId)
                .Where(x => x.Key.HasValue)
                .ToDictionary(x => x.Key.Value, x => x.ToArray());
        }

        /// <summary>
        /// Output per product over the whole filter period: machine, actual (by jobs) and planned quantities.
        /// </summary>
        public IEnumerable<OutputAnalyticsDataResult> GetData(OutputProductionFilter filter, CancellationToken cancellationToken)
        {
            var workCenters = GetWorkCenters(equipmentService, filter);
            var segments = GetSegments(workCenters.Select(x => x.Id).ToArray(), filter);
            // Only the product id goes into the key; the other three key parts are null, so
            // results are keyed by product alone.
            var data = CollectData(workCenters, segments, filter, cancellationToken)
                .ToDictionary(x => new OutputAnalyticsDataKey(x.Key, null, null, null), x => x.Value);
            var period = new DateTimeSegment(filter.DateTimeFrom, filter.DateTimeUntil);
            // A single period tuple covering the whole filter range is passed, with both leading
            // values 0.
            return ToResults(data, GetProducts(productRepository, data.Values), new[] { (0, 0, period) }, default);
        }

        #region Service impl

        /// <summary>
        /// Database context, schedule analytics and period service go to the base class; the other
        /// three dependencies are kept for the queries in this class.
        /// </summary>
        public OutputProductService(IDatabaseContext dbContext, IScheduleAnalyticService scheduleAnalyticService, IEquipmentDataService equipmentService, PeriodService periodService, IReadRepository<ProductBaseViewModel> productRepository, IOutputProductionService outputProductionService) : base(dbContext, scheduleAnalyticService, periodService)
        {
            this.equipmentService = equipmentService;
            this.productRepository = productRepository;
            this.outputProductionService = outputProductionService;
        }

        #endregion
    }
}
