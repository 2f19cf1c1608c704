/*
 * Builds program-run log rows for one or more machines over a time window, optionally filtered,
 * sorted and paged by grid options, and for one report variant works out each run's
 * productive-time ratio. Both log methods turn the requested equipment into a lookup keyed by
 * driver identifier. GetRecordModels then queries the overlapping records, orders them by machine
 * and then id, fills in equipment id and name, and applies the grid options in memory. The
 * productive-time variant then walks the page in order. It pairs each row with the run before it
 * on the same machine and adds the adjustment time found in the gap between the two. A third
 * method reads one machine's runs through a record context built once in the constructor.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::DORSANEX.Core.DO.Context;
    using global::DORSANEX.Core.Grid;
    using System.Linq.Expressions;
    using System.Threading;
    using global::DORSANEX.Core.Services;
    using global::DORSANEX.Core;
    using global::Lanlafen.DORSANEX.Host.Contracts;
    using PredefinedData;
    using global::Lanlafen.DORSANEX.Contracts;

    public partial class ProcessingProgramAnalyticService
    {
        private readonly IDatabaseContext dbContext;
        private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;
        private readonly EquipmentSummaryService equipmentSummaryService;
        private readonly IDowntimeReasonService downtimeReasonService;
        private readonly IEquipmentDataService equipmentDataService;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly ProcessingProgramRecordContext processingProgramRecordContext;
        
        /// <summary>
        /// diagramCacheService is not stored; it is used only to build the record context below,
        /// which GetProcessingProgramEvents reads.
        /// </summary>
        public ProcessingProgramAnalyticService(
            IDatabaseContext dbContext, SuitableProductProgramTechnologyCache processingProgramEventUtil,
            DiagramCacheService diagramCacheService, EquipmentSummaryService equipmentSummaryService,
            IDowntimeReasonService downtimeReasonService, IEquipmentDataService equipmentDataService,
            IDateTimeOffsetProvider dateTimeOffsetProvider
            )
        {
            this.dbContext = dbContext;
            this.processingProgramEventUtil = processingProgramEventUtil;
            this.equipmentSummaryService = equipmentSummaryService;
            this.downtimeReasonService = downtimeReasonService;
            this.equipmentDataService = equipmentDataService;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            processingProgramRecordContext = new ProcessingProgramRecordContext(diagramCacheService, dateTimeOffsetProvider);
        }
        
        public ProcessingProgramEventLoggingResult GetPercentageProductiveTimeProgramProcessingEventLoggingData(
            long[] workCenterIds, DateTimeOffset startDate, DateTimeOffset endDate, int? channel,
            GridRequestOptions gridOptions = null, CancellationToken cancellationToken = default
            )
        {
            // ToDictionary throws if two available equipments share a driver identifier. The order
            // of this dictionary's keys later sets the machine order of the rows.
            var workCenters = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds).ToDictionary(
                workCenter => workCenter.DriverIdentifier,
                workCenter => (workCenter.Id, workCenter.Name, workCenter.ParseNcDataType)
                );
            
            cancellationToken.ThrowIfCancellationRequested();
            
            // totalCount stays null when gridOptions is null, so the result falls back to the
            // number of rows returned.
            var programEventModels = 
                GetRecordModels<PercentageProductiveTimeProcessingProgramRecordModel>(startDate, endDate, channel, gridOptions, workCenters, out var totalCount, cancellationToken);

            // Holds the run that ends before the current row's gap; null means no earlier run
            // exists, which gives a zero gap.
            PercentageProductiveTimeProcessingProgramRecordModel prevEventModel = null;

            if (programEventModels.Count > 0)
            {
                // The record that started just before the first one on the page is fetched so the
                // first row also gets its setup gap. Later rows use the row before them in the
                // list, or their own machine's earlier record when the machine changes. This
                // relies on the list order, which groups records by work center and
                // then by id, not by start time.
                prevEventModel = dbContext.Session.Query.All<ProcessingProgramRecord>()
                    .Where(e => e.DriverIdentifier == programEventModels[0].DriverIdentifier && (channel == null || e.Number == channel))
                    .Where(e => e.StartDate < programEventModels[0].StartDate)
                    .Select(e => new PercentageProductiveTimeProcessingProgramRecordModel(e))
                    .OrderByDescending(e => e.StartDate)
                    .FirstOrDefault()
                    ;
                
                foreach (var eventModel in programEventModels)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    
                    // Runs after GetRecordModels has replaced MainProgram for OSAI machines, so
                    // the product lookup sees the control program tag there.
                    FillProductInfo(eventModel, eventModel.EquipmentId);
                    
                    cancellationToken.ThrowIfCancellationRequested();

                    // A change of driver identifier means the list has moved to the next machine's
                    // block, so the previous row belongs to another machine and is replaced by
                    // that machine's own earlier run. If prevEventModel is null here, the next row
                    // uses this row anyway, because it is assigned at the end of the loop.
                    if (prevEventModel != null && prevEventModel.DriverIdentifier != eventModel.DriverIdentifier)
                    {
                        // Copied into locals so the query expression captures plain values instead
                        // of the loop's model object.
                        var eventDriverIdentifier = eventModel.DriverIdentifier;
                        var eventStartDate = eventModel.StartDate;
                        prevEventModel = dbContext.Session.Query.All<ProcessingProgramRecord>()
                            .Where(e => e.DriverIdentifier == eventDriverIdentifier && (channel == null || e.Number == channel))
                            .Where(e => e.StartDate < eventStartDate)
                            .Select(e => new PercentageProductiveTimeProcessingProgramRecordModel(e))
                            .OrderByDescending(e => e.StartDate)
                            .FirstOrDefault();
                    }

                    CalcPercentageProductiveTime(eventModel, prevEventModel);

                    // Set after the calculation, so each row is measured against the row just
                    // before it in list order.
                    prevEventModel = eventModel;
                }
            }

            return new ProcessingProgramEventLoggingResult(programEventModels, totalCount ?? programEventModels.Count);
        }
        
        /// <summary>
        /// The same query and paging as the productive-time variant, without product info or ratio
        /// calculation.
        /// </summary>
        public ProcessingProgramEventLoggingResult GetProgramProcessingEventLoggingData(
            long[] workCenterIds, DateTimeOffset startDate, DateTimeOffset endDate, int? channel,
            GridRequestOptions gridOptions = null, CancellationToken cancellationToken = default
            )
        {
            var workCenters = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds).ToDictionary(
                workCenter => workCenter.DriverIdentifier,
                workCenter => (workCenter.Id, workCenter.Name, workCenter.ParseNcDataType)
                );
            
            cancellationToken.ThrowIfCancellationRequested();
        
            var programEventModels = GetRecordModels<ProcessingProgramRecordModel>(startDate, endDate, channel, gridOptions, workCenters, out var totalCount, cancellationToken);
            
            return new ProcessingProgramEventLoggingResult(programEventModels, totalCount ?? programEventModels.Count);
        }
        
        public List<ProcessingProgramRecordModel> GetProcessingProgramEvents(long? equipmentId, int? channel, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            // Both lookups must succeed; if either fails, the caller gets an empty list instead of
            // an exception.
            if (!equipmentDataService.TryGetAvailableEquipment<EquipmentMainChannelModel>(equipmentId, out var equipmentModel)
                || !equipmentDataService.TryGetAvailableEquipment<EquipmentThinModel>(equipmentId, out var workCenter))
            {
                return new List<ProcessingProgramRecordModel>();
            }

            // A null channel falls back to the equipment's main channel.
            var programEvents = processingProgramRecordContext.GetModelRecords(new ContextKey(equipmentModel.DriverIdentifier, channel ?? equipmentModel.MainChannel), startDate, endDate, false);
            
            // Same OSAI rule as in GetRecordModels: a non-blank control program tag replaces the
            // main program name.
            if (workCenter.ParseNcDataType == ParseNcDataType.OSAI)
            {
                foreach (var programEvent in programEvents)
                {
                    if (!string.IsNullOrWhiteSpace(programEvent.ControlProgramTag))
                    {
                        programEvent.MainProgram = programEvent.ControlProgramTag;
                    }
                }
            }
            
            return programEvents;
        }

        private List<T> GetRecordModels<T>(
            DateTimeOffset startDate, DateTimeOffset endDate, int? channel, GridRequestOptions gridOptions,
            Dictionary<Guid, (long Id, string Name, ParseNcDataType ParseNcDataType)> workCenters, out int? totalCount, CancellationToken cancellationToken
            ) where T : ProcessingProgramRecordModel
        {
            var driverIdentifiers = workCenters.Keys.ToArray();
            
            // Keeps runs that overlap the window, including runs that are still open. Example with
            // window 10:00–11:00: a run from 9:30 to 10:15 is kept, but a run from 9:00 to 10:00
            // is dropped because its end is not after the start.
            var queryable = dbContext.Session.Query.All<ProcessingProgramRecord>()
                .Where(e => e.StartDate < endDate && (e.EndDate == null || e.EndDate > startDate))
                .Where(e => driverIdentifiers.Contains(e.DriverIdentifier))
            ;
        
            if (channel != null)
            {
                queryable = queryable.Where(d => d.Number == channel.Value);
            }

            // Rows are grouped by machine in the dictionary's key order, then sorted by id within
            // each machine, not by start time. The productive-time loop relies on this grouping.
            var orderedQueryable = queryable
                .OrderBy(x => x.DriverIdentifier, new DriverIdentifierComparer<(long, string, ParseNcDataType)>(workCenters))
                .ThenBy(x => x.Id);

            var list = orderedQueryable.Select(e => Activator.CreateInstance(typeof(T), new object[] { e }) as T).ToList(); //начинает материализацию здесь
            
            cancellationToken.ThrowIfCancellationRequested();
            
            // The dictionary lookup cannot miss, because the query kept only driver identifiers
            // taken from its keys.
            foreach (var q in list)
            {
                var (equipmentId, name, parseNcDataType) = workCenters[q.DriverIdentifier];
                q.EquipmentId = equipmentId;
                q.WorkCenterName = name;
                
                // For OSAI machines, MainProgram shows the control program tag when one is
                // present; otherwise it keeps its own value.
                if (parseNcDataType == ParseNcDataType.OSAI)
                {
                    q.MainProgram = string.IsNullOrWhiteSpace(q.ControlProgramTag) ? q.MainProgram : q.ControlProgramTag;
                }
            }
            
            var innerQuery = list.AsQueryable();

            totalCount = null;

            // Skip, Take and Sort are cleared for the count, so totalCount covers every filtered
            // row. Example: 250 matching rows with Skip 100 and Take 50 give totalCount 250 and a
            // 50-row page. The caller's options are put back afterwards.
            if (gridOptions != null)
            {
                var take = gridOptions.Take;
                var skip = gridOptions.Skip;
                var sort = gridOptions.Sort;
                
                gridOptions.Skip = null;
                gridOptions.Take = null;
                gridOptions.Sort = null;
            
                totalCount = GridRequestProcessor.GetCount(innerQuery, gridOptions);

                gridOptions.Skip = skip;
                gridOptions.Take = take;
                gridOptions.Sort = sort;
            }

            // Filtering, sorting and paging run in memory over the list already built, not in the
            // database.
            var data = gridOptions == null
                ? innerQuery
                : innerQuery.Options(gridOptions.ToFilterOptions(typeof(T)))
                    ;

            return data.ToList();
        }
        
        /// <summary>
        /// Orders driver identifiers by the position of each key when the constructor enumerated
        /// the dictionary.
        /// </summary>
        private class DriverIdentifierComparer<T> : IComparer<Guid>
        {
            private Dictionary<Guid, int> compare;

            public DriverIdentifierComparer(Dictionary<Guid, T> equipmentList)
            {
                compare = new Dictionary<Guid, int>();
                var index = 0;
                foreach (var equipment in equipmentList)
                {
                    compare.Add(equipment.Key, index++);
                }
            }
            
            /// <summary>
            /// Both identifiers must be keys given to the constructor; an unknown one makes the
            /// indexer throw KeyNotFoundException.
            /// </summary>
            public int Compare(Guid x, Guid y)
            {
                var firstIdx = compare[x];

                var secondIdx = compare[y];

                return firstIdx.CompareTo(secondIdx);
            }
        }
        
        
        /// <summary>
        /// The tuple comes back as name, code, version and is matched by equipment id, channel
        /// number and main program.
        /// </summary>
        private void FillProductInfo(ProcessingProgramRecordModel model, long equipmentId)
        {
            var (productName, productCode, version) = 
                processingProgramEventUtil.GetSuitableProductInfoTuple(equipmentId, model.Number, model.MainProgram);
            
            model.ProductCode = productCode;
            model.ProductName = productName;
            model.TechnologyVersionName = version;
        }

        /// <summary>
        /// Leaves the row unchanged unless both MachineTime and TotalTime have values.
        /// </summary>
        private void CalcPercentageProductiveTime(PercentageProductiveTimeProcessingProgramRecordModel eventModel, PercentageProductiveTimeProcessingProgramRecordModel prevEventModel)
        {
            if (eventModel != null)
            {
                if (eventModel.MachineTime.HasValue)
                {
                    if (eventModel.TotalTime.HasValue)
                    {
                        var unlessTime = GetUnlessTime(eventModel, prevEventModel);

                        // The denominator adds the gap's adjustment time to the run's own total
                        // time.
                        var value = eventModel.TotalTime.Value + unlessTime;

                        var v = value.Ticks;
                        
                        // A zero denominator gives a ratio of 0 instead of a division by zero.
                        if (v == 0)
                        {
                            eventModel.PercentageProductiveTime = 0;
                        }
                        else
                        {
                            // A fraction, not a value times 100. Example: machine time 30 min,
                            // total time 40 min and useless time 10 min give 30 / 50 = 0.6.
                            eventModel.PercentageProductiveTime = (float)eventModel.MachineTime.Value.Ticks / v;
                        }
                        
                        eventModel.UselessTime = unlessTime;
                    }
                }
            }
        }

        /// <summary>
        /// Measures adjustment time between the previous run's end and this run's start. It returns
        /// one span from the earliest adjustment start to the latest adjustment end, not a sum of
        /// separate durations, so idle time between two adjustments is counted too. Each row whose
        /// previous run is closed causes one equipment-state query.
        /// </summary>
        private TimeSpan GetUnlessTime(PercentageProductiveTimeProcessingProgramRecordModel eventModel, PercentageProductiveTimeProcessingProgramRecordModel prevEventModel)
        {
            // An open or missing previous run has no defined gap, so it counts as zero.
            if (prevEventModel == null || !prevEventModel.EndDate.HasValue)
            {
                return TimeSpan.Zero;
            }
            
            var startDate = prevEventModel.EndDate.Value;
            var endDate = eventModel.StartDate;
            
            
            var defAdjReasonType = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Adjustment);
            var defReasonId = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Default).Id;
            var downtimeReasonContext = new EquipmentStateRecordContext(downtimeReasonService, false, TimeSpan.Zero, dateTimeOffsetProvider);
            
            var equipmentStates = equipmentSummaryService.GetModelsWithDowntimeInfo(eventModel.EquipmentId, startDate, endDate, downtimeReasonContext);

            // Adjustment time comes from two sources: machine states of Adjustment type, and stop
            // states whose downtime reasons are of the predefined Adjustment reason type.
            var stateRecordModels = equipmentStates.Where(s => s.Type == MachineStateType.Adjustment).ToArray();
            // Reasons carrying the system default reason id are excluded even when their type
            // matches.
            var downtimeReasonModels = equipmentStates
                .Where(s => s.Type == MachineStateType.StopingDevice && s.DowntimeInfo != null)
                .SelectMany(s => s.DowntimeInfo.Reasons)
                .Where(r => r.ReasonId != defReasonId && r.Reason.Type.InnerGuid == defAdjReasonType.InnerGuid)
                .ToArray();

            // When a set is empty, its start becomes MaxValue and its end MinValue, so it never
            // wins the min and max below.
            var startTime = stateRecordModels.OrderBy(r => r.StartDate).FirstOrDefault()?.StartDate ?? DateTimeOffset.MaxValue;
            var reasonsStartTime = downtimeReasonModels.OrderBy(r => r.StartDate).FirstOrDefault()?.StartDate ?? DateTimeOffset.MaxValue;
        
            // The end is taken from the item that starts last in each set. That item's EndDate
            // must have a value; if it is null, .Value throws InvalidOperationException.
            var endTime = stateRecordModels.OrderByDescending(r => r.StartDate).FirstOrDefault()?.EndDate.Value ?? DateTimeOffset.MinValue;
            var reasonsEndTime = downtimeReasonModels.OrderByDescending(r => r.StartDate).FirstOrDefault()?.EndDate.Value ?? DateTimeOffset.MinValue;
        
            var actualStart = startTime < reasonsStartTime ? startTime : reasonsStartTime;
            var actualEnd = endTime > reasonsEndTime ? endTime : reasonsEndTime;
        
            // Example: an adjustment state from 10:05 to 10:15 and an adjustment reason from 10:20
            // to 10:30 give 10:30 − 10:05 = 25 minutes. When both sets are empty, the end is not
            // after the start, so the result is zero.
            return actualEnd > actualStart ? actualEnd - actualStart : TimeSpan.Zero;
        }
        
        
    }

}
