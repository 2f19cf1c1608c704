/*
 * Computes output per product for each detail period inside a filter's date range. GetData
 * resolves the work centers, splits the range into numbered periods, and loads each work center's
 * schedule segments for those periods. CollectData then gathers machine, actual and planned output
 * points per segment, and ToResults combines them with product records. Machine and actual data
 * are fetched once for the whole range and then sliced by segment.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Audit.Common;
using DORSANEX.Core.Settings;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.Messenger.Client;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class OutputProductByIntervalsService : OutputAnalyticsServiceBase
  {
    private readonly ILogger logger;
    private readonly IEquipmentDataService equipmentService;
    private readonly IReadRepository<ProductBaseViewModel> productRepository;
    private readonly IOutputProductionService outputProductionService;

    public OutputProductByIntervalsService(ILogger<OutputProductService> logger, IDatabaseContext dbContext, IScheduleAnalyticService scheduleAnalyticService, IEquipmentDataService equipmentService, PeriodService periodService, IReadRepository<ProductBaseViewModel> productRepository, IOutputProductionService outputProductionService) : base(dbContext, scheduleAnalyticService, periodService)
    {
      this.logger = logger;
      this.equipmentService = equipmentService;
      this.productRepository = productRepository;
      this.outputProductionService = outputProductionService;
    }

    /// <summary>
    /// Output per product split into the detail periods of the filter period.
    /// </summary>
    public IEnumerable<OutputAnalyticsDataResult> GetData(OutputProductionFilter filter, CancellationToken cancellationToken)
    {
      var workCenters = GetWorkCenters(equipmentService, filter);
      // When the filter has no period type, the range is split as a custom period.
      var periods = SplitFilterIntervalToSegments(filter.DateTimeFrom, filter.DateTimeUntil, filter.PeriodType?.Id ?? FilterPeriodType.CustomPeriod);
      var segments = GetSegments(workCenters.Select(x => x.Id).ToArray(), periods.Select(x => x.Segment).ToArray());
      var data = CollectData(workCenters, segments, filter, cancellationToken);
      // With no periods the detailed period stays at its default value, so an empty range still
      // yields results rather than failing on periods[0].
      var detailedPeriod = periods.Length > 0 ? periods[0].DetailedPeriod : default;
      return ToResults(data, GetProducts(productRepository, data.Values), periods.Select(x => (x.Id, x.PeriodNumber, x.Segment)).ToArray(), detailedPeriod);
    }

    /// <summary>
    /// Builds data points from the segments in their given order, checking for cancellation before
    /// each segment, and returns them grouped by product key.
    /// </summary>
    private IDictionary<OutputAnalyticsDataKey, OutputAnalyticsDataModel[]> CollectData(EquipmentThinModel[] workCenterList, WorkCenterDateTimeSegment[] schedulePeriodData, OutputProductionFilter filter, CancellationToken cancellationToken)
    {
      var workcenterIds = workCenterList.Select(x => x.Id).ToArray();
      var productIds = filter.ProductIds.ToArray();

      var dataPoints = new List<OutputAnalyticsDataModel>();

      // Each source is queried only when its type is requested; otherwise an empty array keeps
      // later calls uniform.
      var machineData = filter.Types.Contains(OutputAnalyticsType.MachineData)
        ? outputProductionService.GetMachineData(filter.DateTimeFrom, filter.DateTimeUntil, workcenterIds, productIds)
        : Array.Empty<OutputProductionDataModel>();
      var actualData = filter.Types.Contains(OutputAnalyticsType.ActualByJobs)
        ? outputProductionService.GetActualData(filter.DateTimeFrom, filter.DateTimeUntil, workcenterIds, Array.Empty<long>(), productIds)
        : Array.Empty<OutputProductionDataModel>();
      // Planned data is loaded whatever types are requested, but is only read inside the
      // ActualByJobs branch.
      var plannedData = GetPlannedCountJobsData(filter, workcenterIds);

      foreach (var segment in schedulePeriodData)
      {
        cancellationToken.ThrowIfCancellationRequested();

        // FirstOrDefault returns the default value when no listed work center matches the
        // segment's id.
        var workCenter = workCenterList.FirstOrDefault(x => x.Id == segment.WorkCenterId);

        var startDate = segment.Segment.StartDate;
        var endDate = segment.Segment.EndDate;

        if (filter.Types.Contains(OutputAnalyticsType.MachineData))
        {
          var machineDataPoints = GetMachineDataPoints(machineData, workCenter, startDate, endDate, segment.ParentSegmentId);
          dataPoints.AddRange(machineDataPoints);
        }

        if (filter.Types.Contains(OutputAnalyticsType.ActualByJobs))
        {
          var actualDataPoints = GetActualDataPoints(actualData, workCenter, startDate, endDate, segment.ParentSegmentId);
          dataPoints.AddRange(actualDataPoints);

          // If the inner segment ends exactly at the outer segment's end, planned points are taken
          // up to that end minus endOfInterval; otherwise the inner end is used unchanged.
          var end = endDate == segment.EndDate ? endDate.Add(-DateTimeOffsetExtensions.endOfInterval) : endDate;
          var plannedDataPoints = GetPlannedDataPoints(plannedData, workCenter, startDate, end, segment.ParentSegmentId);
          dataPoints.AddRange(plannedDataPoints);
        }

      }
      // Points with a product id are keyed by that id alone; points without one are keyed by their
      // main program, so unassigned output is kept apart per program.
      return dataPoints
        .GroupBy(j => new OutputAnalyticsDataKey(j.ProductId, null, null, j.ProductId == null ? j.MainProgram : null))
        .ToDictionary(x => x.Key, x => x.ToArray());
    }
  }
}
