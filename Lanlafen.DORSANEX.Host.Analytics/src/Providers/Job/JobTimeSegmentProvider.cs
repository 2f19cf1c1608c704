/*
 * Reads the actual run intervals of one work center's jobs and clips each to a requested period
 * and to the current time. It can also cut them to working time. Maintenance jobs are streamed,
 * along with production jobs of the innovation and adjustment types, each as TimeSegments ordered
 * by clipped start. The combined method buffers the selected kinds and overlays them, so that each
 * instant carries one production type: maintenance over adjustment over innovation. The
 * schedule-aware overloads replace the bounds with the schedule period, delegate to the plain
 * overloads, and intersect the result with the schedule segments. The clock is read when
 * enumeration begins, not when a method is called.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.Job
{
    /// <summary>
    /// Produces time segments for one work center by job type, clipped to a period, to the current
    /// time and optionally to the work schedule.
    /// </summary>
    public class JobTimeSegmentProvider
    {
        /// <summary>
        /// Session used to query jobs; every query here runs through its Query.All.
        /// </summary>
        private readonly IDatabaseContext dbContext;
        /// <summary>
        /// Supplies Now, the upper cap applied to every requested range.
        /// </summary>
        private readonly IDateTimeOffsetProvider clock;

        #region Constructors

        /// <summary>
        /// Both dependencies are stored without checks; a null one surfaces only when a stream is
        /// enumerated.
        /// </summary>
        public JobTimeSegmentProvider(
            IDatabaseContext dbContext,
            IDateTimeOffsetProvider clock)
        {
            this.dbContext = dbContext;
            this.clock = clock;
        }

        #endregion

        #region Public methods

        public async IAsyncEnumerable<TimeSegment> GetMaintenanceTimeSegmentsAsync(
            long workCenterId,
            DateTimeOffset from,
            DateTimeOffset to,
            WorkCenterScheduleSegments schedule,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // A schedule with no Period means the center has no working time in range, so nothing
            // is returned rather than falling back to from/to.
            if (schedule != null && schedule.Period == null)
                yield break;

            // When a schedule is given, its period replaces the requested bounds entirely.
            from = schedule?.Period?.Start ?? from;
            to = schedule?.Period?.End ?? to;

            // The delegated overload caps `to` at now again, so a schedule period that ends in the
            // future is still trimmed to the current instant.
            var maintenance =
                GetMaintenanceTimeSegmentsAsync(workCenterId, from, to, cancellationToken);

            // Intersecting with schedule segments keeps only the parts of each job that fall
            // inside working time; one job can split into several segments.
            if (schedule != null)
                maintenance =
                    maintenance.IntersectAsync(
                        schedule.ScheduleSegments,
                        (_, __, start, end) => new TimeSegment
                        {
                            Start = start,
                            End = end,
                        },
                        cancellationToken);

            await foreach (var item in maintenance)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Without a schedule, a job is clipped only to from/to and now. For example, with from
        /// 08:00, to 12:00, now 10:00 and a job 07:30–still running, `to` becomes 10:00 and the job
        /// yields 08:00–10:00.
        /// </summary>
        public async IAsyncEnumerable<TimeSegment> GetMaintenanceTimeSegmentsAsync(
            long workCenterId,
            DateTimeOffset from,
            DateTimeOffset to,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // Intervals never extend past now, so jobs still running are counted only up to the
            // current instant.
            to = to > clock.Now ? clock.Now : to;

            // Empty or inverted ranges, including a from in the future, produce no segments.
            if (from >= to)
                yield break;

            // The overlap test keeps jobs that start before `to` and either have no end or end
            // after `from`. A job ending exactly at `from` or starting exactly at `to` is
            // therefore excluded. Jobs with no ActualStart never ran and are dropped first.
            // Ordering by the clipped Start puts the ordered stream ahead of the schedule
            // intersection in the caller.
            var jobs =
                dbContext.Session.Query.All<MaintenanceJob>()
                    .Where(x => x.ActualStart != null)
                    .Where(x => (x.Equipment.Id == workCenterId) && (x.ActualStart < to) && ((x.ActualEnd == null) || (x.ActualEnd > from)))
                    .Select(x => new TimeSegment
                    {
                        Start = x.ActualStart < from ? from : x.ActualStart.Value,
                        End = x.ActualEnd != null ? (x.ActualEnd > to ? to : x.ActualEnd.Value) : to,
                    })
                    .OrderBy(x => x.Start)
                    .AsAsyncEnumerable()
                    .WithCancellation(cancellationToken);

            await foreach (var item in jobs)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Same clipping rules as the maintenance query, but over production jobs restricted to the
        /// innovation type.
        /// </summary>
        public async IAsyncEnumerable<TimeSegment> GetInnovationTimeSegmentsAsync(
            long workCenterId,
            DateTimeOffset from,
            DateTimeOffset to,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            to = to > clock.Now ? clock.Now : to;

            if (from >= to)
                yield break;

            // The production type is compared as an int against the contract enum, so both enums
            // must keep matching numeric values. In the End projection, an open job fails the
            // `ActualEnd > to` test and falls through to `to`. This gives the same result as the
            // maintenance query's form.
            var jobs =
                dbContext.Session.Query.All<ProductionJob>()
                    .Where(x => (int)x.ProductionType == (int)Host.Contracts.ProductionType.Innovation)
                    .Where(x => x.ActualStart != null)
                    .Where(x => (x.Equipment.Id == workCenterId) && (x.ActualStart < to) && ((x.ActualEnd == null) || (x.ActualEnd > from)))
                    .Select(x => new TimeSegment
                    {
                        Start = x.ActualStart < from ? from : x.ActualStart.Value,
                        End = x.ActualEnd > to ? to : x.ActualEnd != null ? x.ActualEnd.Value : to,
                    })
                    .OrderBy(x => x.Start)
                    .AsAsyncEnumerable()
                    .WithCancellation(cancellationToken);

            await foreach (var item in jobs)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Same as the innovation query but for the adjustment type; these segments outrank
        /// innovation in the combined overlay.
        /// </summary>
        public async IAsyncEnumerable<TimeSegment> GetAdjustmentTimeSegmentsAsync(
            long workCenterId,
            DateTimeOffset from,
            DateTimeOffset to,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            to = to > clock.Now ? clock.Now : to;

            if (from >= to)
                yield break;

            var jobs =
                dbContext.Session.Query.All<ProductionJob>()
                    .Where(x => (int)x.ProductionType == (int)Host.Contracts.ProductionType.Adjustment)
                    .Where(x => x.ActualStart != null)
                    .Where(x => (x.Equipment.Id == workCenterId) && (x.ActualStart < to) && ((x.ActualEnd == null) || (x.ActualEnd > from)))
                    .Select(x => new TimeSegment
                    {
                        Start = x.ActualStart < from ? from : x.ActualStart.Value,
                        End = x.ActualEnd > to ? to : x.ActualEnd != null ? x.ActualEnd.Value : to,
                    })
                    .OrderBy(x => x.Start)
                    .AsAsyncEnumerable()
                    .WithCancellation(cancellationToken);

            await foreach (var item in jobs)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Schedule-aware variant of the combined method. An empty schedule period yields nothing,
        /// and a present one overrides from/to before the per-type queries run.
        /// </summary>
        public async IAsyncEnumerable<JobTimeSegment> GetJobTimeSegmentsAsync(
            long workCenterId,
            DateTimeOffset from,
            DateTimeOffset to,
            IReadOnlyCollection<StateCoverType> showJobTypes,
            WorkCenterScheduleSegments schedule,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            if (schedule != null && schedule.Period == null)
                yield break;

            from = schedule?.Period?.Start ?? from;
            to = schedule?.Period?.End ?? to;

            var jobTimeSegments =
                GetJobTimeSegmentsAsync(workCenterId, from, to, showJobTypes, cancellationToken);

            // The intersection selector copies ProductionType from the job side, so a job piece
            // split by breaks in the schedule keeps its type in every fragment.
            if (schedule != null)
                jobTimeSegments =
                    jobTimeSegments.IntersectAsync(
                        schedule.ScheduleSegments,
                        (a, b, start, end) => new JobTimeSegment
                        {
                            Start = start,
                            End = end,
                            ProductionType = a.ProductionType,
                        },
                        cancellationToken);

            await foreach (var item in jobTimeSegments)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Returns non-overlapping typed segments for the job kinds listed in showJobTypes. Kinds
        /// not requested contribute empty arrays and are never queried.
        /// </summary>
        public async IAsyncEnumerable<JobTimeSegment> GetJobTimeSegmentsAsync(
            long workCenterId,
            DateTimeOffset from,
            DateTimeOffset to,
            IReadOnlyCollection<StateCoverType> showJobTypes,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // An empty type filter yields nothing without touching the database.
            if (showJobTypes.Count == 0)
                yield break;

            // Each source is fully buffered into an array because OverlayBy works on in-memory
            // sequences; all three queries run before anything is yielded.
            var innovation = showJobTypes.Contains(StateCoverType.Innovation)
                ? await GetInnovationTimeSegmentsAsync(workCenterId, from, to, cancellationToken)
                    .ToArrayAsync()
                : Array.Empty<TimeSegment>();
            // The queries are awaited one after another, not concurrently, so a cancellation
            // during one stops the later ones from starting.
            var adjustment = showJobTypes.Contains(StateCoverType.Adjustment)
                ? await GetAdjustmentTimeSegmentsAsync(workCenterId, from, to, cancellationToken)
                    .ToArrayAsync()
                : Array.Empty<TimeSegment>();
            // When maintenance is not requested, the second overlay receives an empty array, and
            // the types from the first overlay pass through.
            var maintenance = showJobTypes.Contains(StateCoverType.Maintenance)
                ? await GetMaintenanceTimeSegmentsAsync(workCenterId, from, to, cancellationToken)
                    .ToArrayAsync()
                : Array.Empty<TimeSegment>();

            // Overlay order sets priority: setup replaces innovation where they overlap, then
            // maintenance replaces both, so each instant carries one type.
            var jobs = innovation
                    .OverlayBy(
                        adjustment,
                        (innovation, adjustment, start, end) => new JobTimeSegment
                        {
                            Start = start,
                            End = end,
                            ProductionType = adjustment is null
                                ? Contracts.ProductionType.Innovation
                                : Contracts.ProductionType.Adjustment,
                        })
                    .OverlayBy(
                        maintenance,
                        (left, maintenance, start, end) => new JobTimeSegment
                        {
                            Start = start,
                            End = end,
                            ProductionType = maintenance is null
                                ? left.Value.ProductionType
                                : Contracts.ProductionType.Maintenance,
                        });

            // Types are decided in the selectors above. In the first overlay, a null adjustment
            // side marks a piece covered only by innovation. In the second, a null maintenance
            // side takes its type from the first overlay's piece through left.Value.
            foreach (var item in jobs)
            {
                // The overlay runs synchronously in memory, so cancellation is checked per item
                // here.
                cancellationToken.ThrowIfCancellationRequested();

                yield return item;
            }
        }

        #endregion

    }
}
