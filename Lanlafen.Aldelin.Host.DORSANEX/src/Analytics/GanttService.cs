/*
 * Builds Gantt-chart data for a set of work centers over one or more time periods. The data covers
 * equipment state segments, which can be split by the processing programs that ran during
 * production, plus maintenance, innovation and adjustment segments. Each public batch method first
 * narrows the requested equipment list through equipmentDataService, then queries each period and
 * merges the results into one entry per work center. Job-type segments are fetched once per period
 * for all work centers at once and joined back by EquipmentId through a dictionary. The extended
 * path also cuts production periods against program periods and gives each resulting piece an id
 * derived from its source record and start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Interfaces;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;


namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics;

public class GanttService : IGanttService
{
    /// <summary>
    /// Supplies the raw equipment state segments for both summary paths; its
    /// GetEquipmentStatesAsync is called once per period with every work center id.
    /// </summary>
    private readonly Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithDowntimeInfoGanttDataSource equipmentGanttDataSource;
    private readonly IEquipmentDataService equipmentDataService;
    /// <summary>
    /// Used only by the extended summary path, once per work center and period, to get the programs
    /// run on that work center's main channel.
    /// </summary>
    private readonly Lanlafen.Aldelin.Host.DORSANEX.Analitycs.ProcessingProgramGanttDataSource processingProgramDataSource;
    /// <summary>
    /// Single source for all three job-type segment lists: maintenance, innovation and adjustment.
    /// </summary>
    private readonly Lanlafen.Aldelin.Host.DORSANEX.Analitycs.IMaintenanceGanttDataSource maintenanceGanttDataSource;

    public GanttService(
        Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithDowntimeInfoGanttDataSource equipmentGanttDataSource,
        IEquipmentDataService equipmentDataService,
        Lanlafen.Aldelin.Host.DORSANEX.Analitycs.ProcessingProgramGanttDataSource processingProgramDataSource,
        IMaintenanceGanttDataSource maintenanceGanttDataSource)
    {
        this.equipmentGanttDataSource = equipmentGanttDataSource;
        this.equipmentDataService = equipmentDataService;
        this.processingProgramDataSource = processingProgramDataSource;
        this.maintenanceGanttDataSource = maintenanceGanttDataSource;
    }

    public IEnumerable<JobTypesGanttResult> GetJobTypesDataSegments(
        long[] workCenterIds,
        StateCoverType[] jobTypes,
        DateTimeOffset start,
        DateTimeOffset end)
    {
        // Start empty so a job type that was not requested, or a null jobTypes, yields empty
        // arrays rather than nulls in every result.
        MaintenanceGanttSegment[] maintenanceSegments = [];
        InnovationGanttSegment[] innovationSegments = [];
        AdjustmentGanttSegment[] adjustmentSegments = [];
        if (jobTypes != null)
        {
            // Types are handled in the order StateCoverTypeHelper.GetPrioritizedStateCoverTypes
            // returns them; values not matched by the switch below are ignored. Each matched type
            // costs one data-source call covering all work centers.
            foreach (var stateCoverType in StateCoverTypeHelper.GetPrioritizedStateCoverTypes(jobTypes))
            {
                switch (stateCoverType)
                {
                    case StateCoverType.Maintenance:
                        {
                            maintenanceSegments = maintenanceGanttDataSource.GetManyMaintenance(workCenterIds, start, end);
                            break;
                        }

                    case StateCoverType.Innovation:
                        {
                            innovationSegments = maintenanceGanttDataSource.GetManyInnovation(workCenterIds, start, end);
                            break;
                        }

                    case StateCoverType.Adjustment:
                        {
                            adjustmentSegments = maintenanceGanttDataSource.GetManyAdjustments(workCenterIds, start, end);
                            break;
                        }
                }
            }
        }
    
        // The Select is deferred, so the per-work-center filtering runs only when the caller
        // enumerates; the data-source calls above have already run by then. Each work center scans
        // all three fetched arrays, for example 3 work centers and 30 maintenance segments make 90
        // comparisons.
        return workCenterIds
            .Select(workCenterId => new JobTypesGanttResult
            {
                EquipmentId = workCenterId,
                MaintenanceGanttSegments = maintenanceSegments
                    .Where(s => s.EquipmentId == workCenterId)
                    .ToArray(),
                InnovationGanttSegments = innovationSegments
                    .Where(s => s.EquipmentId == workCenterId)
                    .ToArray(),
                AdjustmentGanttSegments = adjustmentSegments
                    .Where(s => s.EquipmentId == workCenterId)
                    .ToArray(),
            });
    }

    private Dictionary<long, JobTypesGanttResult> GetJobTypesDataSegmentsByWorkCenterId(TimePeriod[] periods,
        long[] workCenterIds,
        StateCoverType[] jobTypes,
        CancellationToken cancellationToken)
    {
        // Checked once up front, and again below for each period as ToDictionary pulls the
        // sequence, so cancellation can stop between per-period data-source calls.
        cancellationToken.ThrowIfCancellationRequested();
        // Every period produces one JobTypesGanttResult per work center; grouping by EquipmentId
        // folds them back into one entry. For example, two periods for work center 7 give two
        // results whose maintenance arrays, of 2 and 3 segments, are concatenated into one array
        // of 5 in period order.
        return periods
            .SelectMany(period =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                return GetJobTypesDataSegments(workCenterIds, jobTypes, period.Start, period.End);
            })
            .GroupBy(item => item.EquipmentId)
            .ToDictionary(
                group => group.Key,
                group => new JobTypesGanttResult
                {
                    EquipmentId = group.Key,
                    MaintenanceGanttSegments = group
                        .SelectMany(segments => segments.MaintenanceGanttSegments)
                        .ToArray(),
                    InnovationGanttSegments = group
                        .SelectMany(segments => segments.InnovationGanttSegments)
                        .ToArray(),
                    AdjustmentGanttSegments = group
                        .SelectMany(segments => segments.AdjustmentGanttSegments)
                        .ToArray(),
                });
    }

    private JobTypesGanttResult GetJobTypesDataSegments(
        long workCenterId,
        Dictionary<long, JobTypesGanttResult> segments)
    {
        
        // A work center missing from the dictionary gets a result with empty arrays, so callers
        // can read the three segment lists without null checks. This fallback leaves EquipmentId
        // at its default, so callers take the id from their own loop variable.
        if (!segments.TryGetValue(workCenterId, out var jobTypesDataSegments))
        {
            jobTypesDataSegments = new JobTypesGanttResult
            {
                MaintenanceGanttSegments = [],
                InnovationGanttSegments = [],
                AdjustmentGanttSegments = [],
            };
        }

        return jobTypesDataSegments;
    }

    private long GetPersistentIdentifier(long entityId, long ticks)
    {
        // Mixes the record id into the tick count so that the same state record split at the same
        // start time always yields the same id across calls. For example, id 5 and ticks 100 give
        // 100 ^ (5 << 32) ^ 0 = 21474836580, because 100 has no bits at or above bit 32.
        return ticks ^ (entityId << 32) ^ (entityId >> 32);
    }

    /// <summary>
    /// Payload carried under the "program" key. Start and End give the window of one program item,
    /// or of the whole program when it has no items. ParentStart and ParentEnd always hold the
    /// whole program's window, and that is what ends up in the output segment.
    /// </summary>
    public class ProcessingProgramInfo
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset? End { get; set; }
        public DateTimeOffset ParentStart { get; set; }
        public DateTimeOffset? ParentEnd { get; set; }
        public long ProcessingProgramRecordId { get; set; }
        
        public string MainProgram { get; set; }
        public MachineProgramStatus Status { get; set; }
        public ProgramTextCheckResult ProgramTextCheckResult { get; set; }
    }
    private async Task<IReadOnlyList<WorkCenterSummaryWithProcessingProgramGanttSegment>> GetExtendedSummaryDataAsync(
        EquipmentThinModel[] workCenters,
        DateTimeOffset start,
        DateTimeOffset end,
        CancellationToken cancellationToken)
    {
        // One state query covers all the given work centers for this period; the results are then
        // split per work center by EquipmentId.
        var data = await equipmentGanttDataSource.GetEquipmentStatesAsync(
            workCenters.Select(workCenter => workCenter.Id).ToArray(), 
            start, 
            end,
            cancellationToken);
        
        var summaryItemsByWorkCenterId = data.GroupBy(segment => segment.EquipmentId)
            .ToDictionary(group => group.Key, group => group.ToList());
        
        var result = new List<WorkCenterSummaryWithProcessingProgramGanttSegment>();
        foreach (var equipmentThinModel in workCenters)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A work center with no state segments in this period contributes nothing, and its
            // program data is not fetched at all.
            if (!summaryItemsByWorkCenterId.TryGetValue(equipmentThinModel.Id, out var summaryItems))
            {
                continue;
            }

            // Production states are sorted by Start, which the fromDate/toDate bounds below rely
            // on; non-production states pass through unchanged apart from the zero-length filter.
            var productionContexts = summaryItems
                .Where(item => item.MachineStateType == MachineStateType.Production)
                .OrderBy(item => item.Start)
                .Select(item => new PeriodContext(
                    item.Start, 
                    item.End,
                    new KeyContext<EquipmentSummaryGanttSegment>("source", item)))
                .ToArray();
            var otherContexts = summaryItems
                .Where(item => item.MachineStateType != MachineStateType.Production)
                .Select(item => new PeriodContext(
                    item.Start, 
                    item.End,
                    new KeyContext<EquipmentSummaryGanttSegment>("source", item)))
                .ToArray();

            // Awaited inside the loop, so programs are fetched one work center at a time.
            var processingPrograms = await processingProgramDataSource
                .GetProcessingProgramsAsync(equipmentThinModel, equipmentThinModel.MainChannel, start, end,cancellationToken);
            
            var processingProgramContexts = processingPrograms
                .OrderBy(item => item.Start)
                .SelectMany(programSegment =>
                {
                    // A program with items becomes one period per item, each keeping the parent
                    // program's id, name and window. A program without items becomes a single
                    // period for its whole span, with Status and ProgramTextCheckResult left at
                    // their defaults.
                    if (programSegment.Items.Count > 0)
                    {
                        return programSegment.Items.Select(item => new ProcessingProgramInfo
                        {
                            Start = item.Start,
                            End = item.End,
                            Status = item.Status,
                            ProgramTextCheckResult = item.ProgramTextCheckResult.GetValueOrDefault(),
                            ProcessingProgramRecordId = programSegment.Id,
                            MainProgram = programSegment.MainProgram,
                            ParentStart = programSegment.Start,
                            ParentEnd = programSegment.End,
                        });
                    }
                    
                    return [new ProcessingProgramInfo
                    {
                        Start = programSegment.Start,
                        End = programSegment.End,
                        ProcessingProgramRecordId = programSegment.Id,
                        MainProgram = programSegment.MainProgram,
                        ParentStart = programSegment.Start,
                        ParentEnd = programSegment.End
                    }];
                })
                .Select(segmentItem => new PeriodContext(
                    segmentItem.Start,
                    segmentItem.End,
                    new KeyContext<ProcessingProgramInfo>("program", segmentItem)))
                .ToArray();
            
            // fromDate is the start of the earliest production segment and toDate is the end of
            // the last one in start order. Both are null when this work center has no production
            // states in the period.
            var fromDate = productionContexts.FirstOrDefault()?.StartDate;
            var toDate = productionContexts.LastOrDefault()?.EndDate;
            var productionSubstraction = productionContexts
                .Substraction(processingProgramContexts, fromDate, toDate);

            var productionWithProgramsContexts = productionContexts
                .Intersection(processingProgramContexts)
                .ToArray();
            
            // The result merges non-production periods, the production pieces from Substraction
            // and the production pieces from Intersection. The filter then drops any piece whose
            // end is not after its start while keeping open-ended ones. The HasValue check is
            // needed because a lifted comparison with a null EndDate is false.
            var newSegments =  otherContexts.Union(productionSubstraction)
                .Union(productionWithProgramsContexts)
                .Where(x => { return x.StartDate < x.EndDate || !x.EndDate.HasValue; })
                .Select(item =>
                {
                    // Each merged period is expected to carry a "source" context, since source.Id
                    // is read below without a null check. "program" is present only on pieces
                    // coming from the intersection with programs.
                    var source = item.GetContext("source")?.GetValue<EquipmentSummaryGanttSegment>();
                    var program = item.GetContext("program")?.GetValue<ProcessingProgramInfo>();
                    
                    // Start and End are the piece's own bounds, while RecordStartDate and
                    // RecordEndDate keep the bounds of the whole state record it was cut from.
                    var newSegmentIdentifier = GetPersistentIdentifier(source.Id, item.StartDate.Ticks);
                    var wcSummaryGantt = new WorkCenterSummaryWithProcessingProgramGanttSegment
                    {
                        Start = item.StartDate,
                        End = item.EndDate,
                        Id = newSegmentIdentifier,
                        RecordId = source.Id,
                        RecordStartDate = source.Start,
                        RecordEndDate = source.End,
                        EquipmentId = source.EquipmentId,
                        DowntimeInfo = source.DowntimeInfo,
                        MachineStateType = source .MachineStateType,
                        ProcessingProgram = program is null ? null : new()
                        {
                           Start = program.ParentStart,
                           End = program.ParentEnd,
                           MainProgram = program.MainProgram,
                           Status = program.Status,
                           ProgramTextCheckResult = program.ProgramTextCheckResult,
                           ProcessingProgramRecordId = program.ProcessingProgramRecordId
                        }
                    };
                    return wcSummaryGantt;
                });
            // AddRange enumerates the deferred query here, inside this work center's iteration.
            result.AddRange(newSegments);
        }

        return result;
    }
    public async Task<GanttBatchExtendedSummaryDto[]> GetExtendedWorkCenterSummaryAsync(
        GanttBatchSummaryRequest request,
        CancellationToken cancellationToken)
    {
        var periods = request.Periods;
        var jobTypes = request.ShowJobTypes;
        // Only equipment that the service returns from the requested id list is processed. Each
        // selected work center appears in the output even if it has no segments.
        var workCenters = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(request.EquipmentIdList).ToArray();

        
        var workCenterIds = workCenters.Select(workCenter => workCenter.Id).ToArray();

        var items = new List<WorkCenterSummaryWithProcessingProgramGanttSegment>();
        // Periods are processed one after another, each with a full extended summary pass over all
        // work centers.
        foreach (var time in periods)
        {
            cancellationToken.ThrowIfCancellationRequested();
            
            var summarySegments = await GetExtendedSummaryDataAsync(workCenters, time.Start, time.End, cancellationToken);
            
            items.AddRange(summarySegments);
        }

        // Sorting everything once here still leaves the per-work-center Where below to scan the
        // whole list for each work center.
        var summaryItems = items.OrderBy(segment => segment.Start).ToArray();

        // Job-type data is collected after all state data, with its own cancellation checks.
        var jobTypesDataSegmentsByWorkCenterId = GetJobTypesDataSegmentsByWorkCenterId(periods, workCenterIds, jobTypes, cancellationToken);
       
        return workCenters.Select(workCenter =>
            {
                // A work center with no state segments in any period gets an empty array rather
                // than a missing entry.
                var workCenterSummaryItems = summaryItems
                    .Where(x => x.EquipmentId == workCenter.Id)
                    .OrderBy(segment => segment.Start)
                    .ToArray();
                
                var workCenterJobTypesSegments =
                    GetJobTypesDataSegments(workCenter.Id, jobTypesDataSegmentsByWorkCenterId);
                return new GanttBatchExtendedSummaryDto
                {
                    EquipmentId = workCenter.Id,
                    MainChannel = workCenter.MainChannel,
                    GanttResult = new ExtendedWorkCenterSummaryWithStateCoverTypesGanttResult
                    {
                        EquipmentId = workCenter.Id,
                        EquipmentSummaryGanttSegments = workCenterSummaryItems,
                        MaintenanceGanttSegments = workCenterJobTypesSegments.MaintenanceGanttSegments,
                        InnovationGanttSegments = workCenterJobTypesSegments.InnovationGanttSegments,
                        AdjustmentGanttSegments = workCenterJobTypesSegments.AdjustmentGanttSegments
                    },
                };
            })
            .ToArray();
    }

    /// <summary>
    /// Same flow as the extended summary, but state segments are returned as fetched, without
    /// program splitting or regenerated ids, and without MainChannel.
    /// </summary>
    public async Task<GanttBatchSummaryDto[]> GetEquipmentSummaryWithStateCoverTypesAsync(GanttBatchSummaryRequest request, CancellationToken cancellationToken)
    {
        var periods = request.Periods;
        var jobTypes = request.ShowJobTypes;
        var workCenterIds = 
            equipmentDataService.GetAvailableEquipments<EquipmentIdent>(request.EquipmentIdList)
                .Select(workCenter => workCenter.Id).ToArray();
        
        var summaryItems = new List<EquipmentSummaryGanttSegment>();
        foreach (var time in periods)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // One query per period for all work centers; results from overlapping periods are
            // appended as returned, with no de-duplication.
            var summaryItem = await equipmentGanttDataSource.GetEquipmentStatesAsync(workCenterIds,
                time.Start,
                time.End,
                cancellationToken);
            
            summaryItems.AddRange(summaryItem);
        }

        var jobTypesDataSegmentsByWorkCenterId = GetJobTypesDataSegmentsByWorkCenterId(periods, workCenterIds, jobTypes, cancellationToken);
        // Output order follows the id order returned by GetAvailableEquipments.
        return workCenterIds
            .Select(
                workCenterId =>
            {
                var workCenterSummaryItems = summaryItems
                    .Where(x=>x.EquipmentId == workCenterId)
                    .OrderBy(segment => segment.Start)
                    .ToArray();
                
                var workCenterJobTypesMainSegments =
                    GetJobTypesDataSegments(workCenterId, jobTypesDataSegmentsByWorkCenterId);
                return new GanttBatchSummaryDto
                {
                    EquipmentId = workCenterId,
                    GanttResult = new EquipmentSummaryWithStateCoverTypesGanttResult
                    {
                        EquipmentId = workCenterId,
                        EquipmentSummaryGanttSegments = workCenterSummaryItems,
                        MaintenanceGanttSegments =
                            workCenterJobTypesMainSegments.MaintenanceGanttSegments,
                        InnovationGanttSegments =
                            workCenterJobTypesMainSegments.InnovationGanttSegments,
                        AdjustmentGanttSegments =
                            workCenterJobTypesMainSegments.AdjustmentGanttSegments,
                    },
                };
            })
            .ToArray();
    }
    
    /// <summary>
    /// Returns only job-type segments, with EquipmentSummaryGanttSegments always empty. All the
    /// work runs synchronously and is wrapped in a completed task, so the token is checked at the
    /// start, per period and per work center.
    /// </summary>
    public Task<GanttBatchSummaryDto[]> GetEquipmentStateCoverTypesAsync(GanttBatchSummaryRequest request, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        var periods = request.Periods;
        var jobTypes = request.ShowJobTypes;
        var workCenterIds = equipmentDataService.GetAvailableEquipments<EquipmentIdent>(request.EquipmentIdList)
            .Select(workCenter => workCenter.Id).ToArray();

        var jobTypesDataSegmentsByWorkCenterId = GetJobTypesDataSegmentsByWorkCenterId(periods, workCenterIds, jobTypes, cancellationToken);
        
        return Task.FromResult(
            workCenterIds
                .Select(
                    workCenterId =>
                    {
                        cancellationToken.ThrowIfCancellationRequested();
    
                        var workCenterJobTypesMainSegments =
                            GetJobTypesDataSegments(workCenterId, jobTypesDataSegmentsByWorkCenterId);
                        
                        return new GanttBatchSummaryDto
                        {
                            EquipmentId = workCenterId,
                            GanttResult = new EquipmentSummaryWithStateCoverTypesGanttResult
                            {
                                EquipmentId = workCenterId,
                                EquipmentSummaryGanttSegments = [],
                                MaintenanceGanttSegments =
                                    workCenterJobTypesMainSegments.MaintenanceGanttSegments,
                                InnovationGanttSegments =
                                    workCenterJobTypesMainSegments.InnovationGanttSegments,
                                AdjustmentGanttSegments =
                                    workCenterJobTypesMainSegments.AdjustmentGanttSegments,
                            },
                        };
                    })
                .ToArray());
    }
}
