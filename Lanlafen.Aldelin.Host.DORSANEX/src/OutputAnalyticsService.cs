/*
 * Builds output analytics per product for the chosen work centers. GetData loads the work centers
 * and their schedule subperiods, then CollectData fetches machine, actual-by-jobs and planned
 * records and cuts them into each schedule segment. CollectData then groups the resulting points
 * by product, and by operator or shift when the filter asks for it. GetData then looks up operator
 * and shift names for the grouped keys and passes everything to the base class's ToResults.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OutputAnalyticsService : OutputAnalyticsServiceBase
{
    private readonly IEquipmentDataService equipmentService;
    private readonly IReadRepository<ProductBaseViewModel> productRepository;
    private readonly IOutputProductionService outputProductionService;
    private readonly SchedulePeriodService schedulePeriodService;

    /// <summary>
    /// Shift id given to segments that have no ShiftNameId when grouping by shift, so non-working
    /// time forms its own shift group.
    /// </summary>
    private const long NonWorkingTimeId = -1L;

    private IDictionary<OutputAnalyticsDataKey, OutputAnalyticsDataModel[]> CollectData(
        EquipmentThinModel[] workCenterList,
        SchedulePeriodData schedulePeriodData,
        OutputAnalyticsFilter filter,
        CancellationToken cancellationToken)
    {
        var workCenterIds = workCenterList.Select(w => w.Id).ToArray();
        var productIds = filter.ProductIds?.ToArray() ?? Array.Empty<long>();
        var operatorIds = filter.OperatorsIds?.ToArray() ?? Array.Empty<long>();
        var allDataModels = new List<OutputAnalyticsDataModel>();

        // Machine-data points are only produced when the filter requests MachineData; otherwise
        // the fetched machine data stays empty and unused.
        var engagedData = filter.Types.Contains(OutputAnalyticsType.MachineData);
        var groupByOperator = filter.GroupBy == OutputAnalyticsGroupBy.Operator;
        var groupByShift = filter.GroupBy == OutputAnalyticsGroupBy.Shift;

        var machineData = Enumerable.Empty<OutputProductionDataModel>();
        // The operator-aware query is needed whenever operators matter, either as a grouping or as
        // a filter; the plain query takes no operator ids.
        if (groupByOperator || operatorIds.Any())
        {
            machineData = filter.Types.Contains(OutputAnalyticsType.MachineData)
                        ? outputProductionService.GetOperatorMachineData(filter.DateTimeFrom, filter.DateTimeUntil, workCenterIds, operatorIds, productIds)
                        : Array.Empty<OutputProductionDataModel>();
        }
        else
        {
            machineData = filter.Types.Contains(OutputAnalyticsType.MachineData)
                        ? outputProductionService.GetMachineData(filter.DateTimeFrom, filter.DateTimeUntil, workCenterIds, productIds)
                        : Array.Empty<OutputProductionDataModel>();
        }

        var actualByJobs = filter.Types.Contains(OutputAnalyticsType.ActualByJobs);
        var actualData = actualByJobs
                       ? outputProductionService.GetActualData(filter.DateTimeFrom, filter.DateTimeUntil, workCenterIds, operatorIds, productIds)
                       : Array.Empty<OutputProductionDataModel>();

        // Planned data is fetched regardless of the filter types, but it is only used below when
        // ActualByJobs is requested.
        var plannedData = GetPlannedCountJobsData(filter, workCenterIds, operatorIds);
        foreach (var workCenter in workCenterList)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The lookup assumes every listed work center has an entry in the schedule data built
            // for the same ids in GetData.
            foreach (var subperiod in schedulePeriodData.WorkCenterData[workCenter.Id].Subperiods)
            {
                foreach (var schedule in subperiod.ScheduleSegments)
                {
                    var start = schedule.Start;
                    var end = schedule.End;
                    // Without shift grouping every point gets shift 0, so all segments of a
                    // subperiod share one shift value.
                    var shiftId = filter.GroupBy == OutputAnalyticsGroupBy.Shift
                                ? schedule.ShiftNameId ?? NonWorkingTimeId
                                : 0;

                    if (engagedData)
                    {
                        // The range hash tags each point with its subperiod; GetData groups
                        // periods by the same hash, so points and periods can be matched.
                        var machineDataPoints = GetMachineDataPoints(machineData, workCenter, start, end, subperiod.Range.GetHashCode(), shiftId);
                        allDataModels.AddRange(machineDataPoints);
                    }

                    if (actualByJobs)
                    {
                        var actualDataPoints = GetActualDataPoints(actualData, workCenter, start, end, subperiod.Range.GetHashCode(), shiftId);
                        allDataModels.AddRange(actualDataPoints);

                        // When the segment reaches the subperiod's end date, the planned lookup
                        // uses an end pulled back by endOfInterval; other segment ends are passed
                        // unchanged.
                        var adjustedEnd = (end == subperiod.Range.EndDate) ? end.Add(-DateTimeOffsetExtensions.endOfInterval) : end;
                        var plannedDataPoints = GetPlannedDataPoints(plannedData, workCenter, start, adjustedEnd, subperiod.Range.GetHashCode(), shiftId, groupByOperator, groupByShift);
                        allDataModels.AddRange(plannedDataPoints);
                    }
                }
            }
        }

        // Operator is part of the key only when grouping by operator. MainProgram separates
        // records only when they have no product, so product-less output is split by main program.
        return allDataModels
            .GroupBy(j => new OutputAnalyticsDataKey(j.ProductId, groupByOperator ? j.OperatorId : null, groupByShift || j.ShiftId == 0 ? j.ShiftId : null, j.ProductId == null ? j.MainProgram : null))
            .ToDictionary(x => x.Key, x => x.ToArray());
    }

    /// <summary>
    /// Output per product (and operator or shift, by the filter's grouping) in the schedule subperiods of the filter
    /// period.
    /// </summary>
    public IEnumerable<OutputAnalyticsDataResult> GetData(OutputAnalyticsFilter filter, CancellationToken cancellationToken)
    {
        var workCenters = GetWorkCenters(equipmentService, filter);
        // A filter without a period type is treated as a custom period.
        var periodType = filter.PeriodType?.Id ?? FilterPeriodType.CustomPeriod;
        var detailedPeriod = GetDetailPeriod(filter.DateTimeFrom, filter.DateTimeUntil, periodType);
        var schedule = schedulePeriodService.GetSubperiods(workCenters.Select(x => x.Id).ToArray(), filter.DateTimeFrom, filter.DateTimeUntil, periodType, detailedPeriod, filter.Shifts);
        var data = CollectData(workCenters, schedule, filter, cancellationToken);
        // Subperiods of all work centers are merged by range hash; the first subperiod with a
        // given hash supplies its number and range.
        var periods = schedule.WorkCenterData.Values.SelectMany(x => x.Subperiods)
            .GroupBy(x => x.Range.GetHashCode())
            .Select(x => (x.Key, x.First().SubperiodNumber, x.First().Range))
            .ToArray();
        // Only operators and shifts that appear in the grouped keys are loaded, with one query
        // each.
        var operatorIds = data.Keys.Where(x => x.OperatorId.HasValue).Select(x => x.OperatorId.Value).Distinct().ToArray();
        var operators = dbContext.Session.Query.All<DorsanexUser>().Where(x => operatorIds.Contains(x.Id)).ToArray()
            .ToDictionary(x => x.Id, x => new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = x.Id, Name = x.GetDisplayText() });
        var shiftIds = data.Keys.Where(x => x.ShiftId.HasValue).Select(x => x.ShiftId.Value).Distinct().ToArray();
        var shifts = dbContext.Session.Query.All<ShiftName>().Where(x => shiftIds.Contains(x.Id)).ToArray()
            .ToDictionary(x => x.Id, x => new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = x.Id, Name = x.Name });
        // An operator or shift id with no loaded record still yields a model carrying only its Id,
        // with no name.
        return ToResults(data, GetProducts(productRepository, data.Values), periods, detailedPeriod,
            id => operators.GetValueOrDefault(id) ?? new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = id },
            id => shifts.GetValueOrDefault(id) ?? new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = id });
    }

    public OutputAnalyticsService(
        IDatabaseContext dbContext,
        IScheduleAnalyticService scheduleAnalyticService,
        IEquipmentDataService equipmentService,
        PeriodService periodService,
        IReadRepository<ProductBaseViewModel> productRepository,
        IOutputProductionService outputProductionService,
        SchedulePeriodService schedulePeriodService)
        : base(dbContext, scheduleAnalyticService, periodService)
    {
        this.equipmentService = equipmentService;
        this.productRepository = productRepository;
        this.outputProductionService = outputProductionService;
        this.schedulePeriodService = schedulePeriodService;
    }
}
