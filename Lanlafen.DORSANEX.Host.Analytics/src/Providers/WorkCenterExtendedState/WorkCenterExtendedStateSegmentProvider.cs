/*
 * Builds a timeline of extended machine-state segments for one work center by streaming machine
 * state records and laying job time segments over them. Where both exist, the job's production
 * type takes precedence over the machine state. An optional schedule narrows the window to its
 * period and clips the result to its schedule segments. Both public methods are async iterators,
 * so no provider is called until enumeration starts, and the cancellation token is passed to every
 * provider call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Job;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterState;
using Lanlafen.Aldelin.Host.DORSANEX;
using ProductionType = Lanlafen.DORSANEX.Host.Contracts.ProductionType;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterExtendedState;

public class WorkCenterExtendedStateSegmentProvider
{
    /// <summary>
    /// Source of the machine state records that form the base layer of every timeline.
    /// </summary>
    private readonly WorkCenterStateRecordProvider workCenterStateRecordProvider;
    /// <summary>
    /// Source of the job segments laid over the machine states; only the job types in showJobTypes
    /// are requested from it.
    /// </summary>
    private readonly JobTimeSegmentProvider jobTimeSegmentProvider;

    /// <summary>
    /// Machine states with no extended counterpart map to Undefined rather than failing. The arms
    /// name this host's states by meaning (the version this was written for called them Offline,
    /// Idle, Running and Changeover).
    /// </summary>
    private static ExtendedMachineStateType ToExtendedMachineStateType(MachineStateType type) =>
        type switch
        {
            MachineStateType.SwitchedOff => ExtendedMachineStateType.SwitchedOff,
            MachineStateType.SwitchedOn => ExtendedMachineStateType.SwitchedOn,
            MachineStateType.Production => ExtendedMachineStateType.Production,
            MachineStateType.Adjustment => ExtendedMachineStateType.Adjustment,
            MachineStateType.EmergencyStop => ExtendedMachineStateType.EmergencyStop,
            _ => ExtendedMachineStateType.Undefined,
        };

    /// <summary>
    /// Production maps to Production so job time reads the same as machine running time; the job
    /// types (Setup, Sample, Idle in the version this was written for) map to this host's
    /// Adjustment, Innovation and Maintenance; unlisted production types become Undefined.
    /// </summary>
    private static ExtendedMachineStateType ToExtendedMachineStateType(ProductionType type) =>
        type switch
        {
            ProductionType.Production => ExtendedMachineStateType.Production,
            ProductionType.Adjustment => ExtendedMachineStateType.Adjustment,
            ProductionType.Innovation => ExtendedMachineStateType.Innovation,
            ProductionType.Maintenance => ExtendedMachineStateType.Maintenance,
            _ => ExtendedMachineStateType.Undefined,
        };

    public async IAsyncEnumerable<WorkCenterExtendedStateSegment> GetExtendedStateSegmentsAsync(long workCenterId,
        DateTimeOffset from, DateTimeOffset to, IReadOnlyCollection<StateCoverType> showJobTypes,
        WorkCenterScheduleSegments schedule, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // A schedule without a period yields an empty sequence, while a null schedule skips this
        // check and the caller's range is used unchanged.
        if (schedule is not null && schedule.Period is null) {
            yield break;
        }

        // A schedule period replaces the requested range: a caller asking for a whole day with a
        // period of 08:00–16:00 gets data only for 08:00–16:00.
        from = schedule?.Period?.Start ?? from;
        to = schedule?.Period?.End ?? to;
        IAsyncEnumerable<WorkCenterExtendedStateSegment> res =
            GetExtendedStateSegmentsAsync(workCenterId, from, to, showJobTypes, cancellationToken);
        if (schedule is not null) {
            // Each result keeps the state segment's Type and takes Start and End from the values
            // the callback receives; the schedule segment itself (sc) is not used in building the
            // result.
            res = res.IntersectAsync(schedule.ScheduleSegments, ((segment, sc, start, end) => new WorkCenterExtendedStateSegment {
                Start = start,
                End = end,
                Type = segment.Type
            }), cancellationToken);
        }

        await foreach (var item in res) {
            yield return item;
        }
    }

    public async IAsyncEnumerable<WorkCenterExtendedStateSegment> GetExtendedStateSegmentsAsync(long workCenterId,
        DateTimeOffset from, DateTimeOffset to, IReadOnlyCollection<StateCoverType> showJobTypes,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Job segments are read fully into an array before the machine record stream is started,
        // so the overlay gets the complete job list for the range.
        var jobTimeSegmentModels = await
            jobTimeSegmentProvider.GetJobTimeSegmentsAsync(workCenterId, from, to, showJobTypes, cancellationToken)
                .ToArrayAsync(cancellationToken);

        // Type is chosen per piece: a job wins, so a Maintenance job over a Production machine
        // record yields Maintenance; without a job the record's state is mapped; with neither, the
        // piece is Undefined.
        var res = workCenterStateRecordProvider
            .GetRecordsAsync(workCenterId, from, to, cancellationToken)
            .OverlayByAsync(jobTimeSegmentModels, ((record, job, start, end) => new WorkCenterExtendedStateSegment {
                Start = start,
                End = end,
                Type = job.HasValue
                    ? ToExtendedMachineStateType(job.Value.ProductionType)
                    : (record.HasValue ? ToExtendedMachineStateType(record.Value.Type) : ExtendedMachineStateType.Undefined)
            }), cancellationToken);

        await foreach (var item in res) {
            yield return item;
        }
    }

    /// <summary>
    /// Both providers are stored as given and used only when a returned stream is enumerated.
    /// </summary>
    public WorkCenterExtendedStateSegmentProvider(WorkCenterStateRecordProvider workCenterStateRecordProvider,
        JobTimeSegmentProvider jobTimeSegmentProvider)
    {
        this.workCenterStateRecordProvider = workCenterStateRecordProvider;
        this.jobTimeSegmentProvider = jobTimeSegmentProvider;
    }
}
