/*
 * Exposes analytics reports as authenticated POST endpoints, each taking a filter from the request
 * body and returning the result of one injected analytic service. Most actions follow the same
 * path: the body filter calls ConvertSelf with the schedule analytic service, its fields are
 * copied into a report-specific filter with null collections replaced by empty ones and null
 * shifts by ShiftsFilter.Empty, and the analytic is awaited with the request's cancellation token.
 * Services arrive per action through FromServices, so the controller keeps no state between
 * requests. The dynamics-of-downtime-reasons action skips the conversion and passes its body
 * filter straight through.
 */
using DORSANEX.Core.DO.Context;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Controllers
{
    /// <summary>
    /// The class attributes apply to every action, and the [controller] token resolves to
    /// "Analytics", so each route below is appended to api/Analytics.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    [ReaderPreloading(ReaderPreloadingPolicy.NoLazyLoading)]
    public class AnalyticsController : ControllerBase
    {
        /// <summary>
        /// Returns frequency and duration data for a single work center and channel, restricted by
        /// program names, event types, period type and shifts.
        /// </summary>
        [HttpPost("frequencyDuration")]
        public async Task<IReadOnlyList<FrequencyDurationEventInfo>> GetFrequencyDurationData([FromBody] EventLogWithProgramNameFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] IFrequencyDurationAnalytic analytic,
            CancellationToken cancellationToken)
        {
            // Runs before the mapping below, so the analytic receives the filter's values as they
            // stand after this call rather than the raw request values; moving it after the
            // initializer would change what is copied.
            filter.ConvertSelf(scheduleAnalyticService);

            // Only the first entry of ItemIds is used, so a null or empty ItemIds makes this
            // initializer throw, and any ids after the first are ignored. A missing channel
            // becomes 0, and event types are reduced to their ids, for example types with ids 3
            // and 7 become [3, 7].
            var analyticsFilter = new FrequencyDurationAnalyticFilter
            {
                WorkCenterId = filter.ItemIds[0],
                ChannelNumber = filter.Channel ?? 0,
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                MainProgramNames = filter.ControlPrograms ?? [],
                EventTypes = filter.SelectedEventTypes?.Select(x => x.Id).ToArray() ?? [],
                PeriodType = filter.PeriodType?.Id,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty
            };

            // The returned list is passed to the client unchanged.
            return await analytic.GetDataAsync(analyticsFilter, cancellationToken);
        }

        /// <summary>
        /// The IWorkloadAnalytic is bound to a parameter named statesBarCharAnalytic; the name has
        /// no effect on which service is resolved.
        /// </summary>
        [HttpPost("workload")]
        public async Task<IReadOnlyList<WorkloadAnalyticsResult>> GetWorkloadData([FromBody] DepartmentEventFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] IWorkloadAnalytic statesBarCharAnalytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // Unlike the frequency endpoint, several work centers and departments are accepted,
            // and missing lists become empty ones, so the analytic never receives null; what an
            // empty list selects is decided by the analytic.
            var analyticsFilter = new WorkloadAnalyticsFilter
            {
                DepartmentIds = filter.Departments ?? [],
                WorkCenterIds = filter.ItemIds ?? [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                PeriodType = filter.PeriodType?.Id,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty,
                ShowJobTypes = filter.ShowJobTypes ?? [],
            };
            return await statesBarCharAnalytic.GetDataAsync(analyticsFilter, cancellationToken);
        }

        /// <summary>
        /// This action and the next two share one analytic and one filter type and differ only in
        /// the analytic method called, which sets the shape of the result.
        /// </summary>
        [HttpPost("downtimeClassification/complex")]
        public async Task<DowntimeClassificationAnalyticResult> GetDowntimeClassificationComplex([FromBody] StateTypeEventDepartmentFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] IDowntimeClassificationAnalytic analytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // GroupBy is carried over as GroupByDowntimeCategory, and ShowUnclassified is copied
            // without a default because it is not a nullable collection here.
            var analyticsFilter = new DowntimeClassificationAnalyticFilter
            {
                WorkCenterIds = filter.ItemIds ?? [],
                DepartmentIds = filter.Departments ?? [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty,
                PeriodType = filter.PeriodType?.Id,
                GroupByDowntimeCategory = filter.GroupBy,
                StateTypes = filter.StateTypes ?? [],
                ShowJobTypes = filter.ShowJobTypes ?? [],
                ShowUnclassified = filter.ShowUnclassified
            };

            return await analytic.GetComplexDataAsync(analyticsFilter, cancellationToken);
        }

        [HttpPost("downtimeClassification/total")]
        public async Task<IReadOnlyList<DowntimeClassificationInfo>> GetDowntimeClassificationTotal([FromBody] StateTypeEventDepartmentFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] IDowntimeClassificationAnalytic analytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // This mapping matches the complex endpoint field for field; a change to one should be
            // made in both so the total agrees with the detailed breakdown.
            var analyticsFilter = new DowntimeClassificationAnalyticFilter
            {
                WorkCenterIds = filter.ItemIds ?? [],
                DepartmentIds = filter.Departments ?? [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty,
                PeriodType = filter.PeriodType?.Id,
                GroupByDowntimeCategory = filter.GroupBy,
                StateTypes = filter.StateTypes ?? [],
                ShowJobTypes = filter.ShowJobTypes ?? [],
                ShowUnclassified = filter.ShowUnclassified
            };

            return await analytic.GetDataTotalAsync(analyticsFilter, cancellationToken);
        }

        [HttpPost("downtimeClassification/byWorkCenter")]
        public async Task<IReadOnlyList<WorkCenterDowntimeClassificationInfo>> GetDowntimeClassificationByWorkCenter([FromBody] StateTypeEventFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] IDowntimeClassificationAnalytic analytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // DepartmentIds is always set to an empty list here, whatever the request holds,
            // because the result is grouped by the work centers listed in ItemIds.
            var analyticsFilter = new DowntimeClassificationAnalyticFilter
            {
                WorkCenterIds = filter.ItemIds ?? [],
                DepartmentIds = [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty,
                PeriodType = filter.PeriodType?.Id,
                GroupByDowntimeCategory = filter.GroupBy,
                StateTypes = filter.StateTypes ?? [],
                ShowJobTypes = filter.ShowJobTypes ?? [],
                ShowUnclassified = filter.ShowUnclassified
            };

            return await analytic.GetDataByWorkCenterAsync(analyticsFilter, cancellationToken);
        }

        /// <summary>
        /// No schedule conversion or field mapping happens here: the body filter goes to the
        /// analytic as received, so any normalization the other actions get from ConvertSelf does
        /// not apply.
        /// </summary>
        [HttpPost("dynamicsOfDowntimeReasons")]
        public async Task<IReadOnlyCollection<DynamicsOfDowntimeReasonsDataResult>> GetDynamicsOfDowntimeReasons([FromBody] DynamicsOfDowntimeReasonsFilter filter,
            [FromServices] IDynamicsOfDowntimeReasonsAnalytic dynamicsOfDowntimeAnalytic, CancellationToken cancellationToken)
        {
            return await dynamicsOfDowntimeAnalytic.GetDataAsync(filter, cancellationToken);
        }

        [HttpPost("workloadWithDowntimeReasons")]
        public async Task<WorkloadWithDowntimeReasonsAnalyticResult> GetWorkloadWithDowntimeReasonsData([FromBody] DepartmentEventFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] IWorkloadWithDowntimeReasonsAnalytic analytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // Builds the same fields as the workload endpoint, but the analytic returns one
            // combined result object instead of a list.
            var analyticsFilter = new WorkloadWithDowntimeReasonsAnalyticFilter()
            {
                WorkCenterIds = filter.ItemIds ?? [],
                DepartmentIds = filter.Departments ?? [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                PeriodType = filter.PeriodType?.Id,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty,
                ShowJobTypes = filter.ShowJobTypes ?? [],
            };

            return await analytic.GetDataAsync(analyticsFilter, cancellationToken);
        }

        [HttpPost("workloadWithProduction")]
        public async Task<IReadOnlyCollection<WorkloadWithProductionAnalyticItem>> GetWorkloadWithProductionData([FromBody] SummaryTableFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] IWorkloadWithProductionAnalytic analytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // Several fields are renamed on the way: PeriodType becomes FilterPeriodType,
            // ShowRelease becomes ShowOutput, BuildPrevPeriodData becomes BuildPreviousPeriod and
            // RecordIds becomes ProductIds. DetailPeriodType is copied as is rather than through
            // an Id.
            var analyticsFilter = new WorkloadWithProductionAnalyticFilter()
            {
                WorkCenterIds = filter.ItemIds ?? [],
                DepartmentIds = filter.Departments ?? [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                FilterPeriodType = filter.PeriodType?.Id,
                DetailPeriodType = filter.DetailPeriodType,
                ShowOutput = filter.ShowRelease,
                ShowJobTypes = filter.ShowJobTypes ?? [],
                BuildPreviousPeriod = filter.BuildPrevPeriodData,
                ProductIds = filter.RecordIds ?? [],
                Shifts = filter.Shifts ?? ShiftsFilter.Empty
            };

            return await analytic.GetDataAsync(analyticsFilter, cancellationToken);
        }

        /// <summary>
        /// Shares its filter type and its mapping with summaryTimeFund; the two differ only in the
        /// analytic method and the result shape.
        /// </summary>
        [HttpPost("timeFund")]
        public async Task<IReadOnlyList<TimeFundInfo>> GetTimeFund([FromBody] DepartmentEventFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] ITimeFundAnalytic analytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // Time fund filters carry no job types or state types, only the department and work
            // center scope, the period and the shifts.
            var analyticsFilter = new TimeFundAnalyticFilter
            {
                DepartmentIds = filter.Departments ?? [],
                WorkCenterIds = filter.ItemIds ?? [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                PeriodType = filter.PeriodType?.Id,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty
            };

            return await analytic.GetTimeFundAsync(analyticsFilter, cancellationToken);
        }

        [HttpPost("summaryTimeFund")]
        public async Task<DepartmentComplexDashboardSummaryModel> GetSummaryTimeFund([FromBody] DepartmentEventFilter filter,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            [FromServices] ITimeFundAnalytic analytic,
            CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // This is the same filter the timeFund endpoint builds, so for the same request both
            // endpoints compute over the same scope and period.
            var analyticsFilter = new TimeFundAnalyticFilter
            {
                DepartmentIds = filter.Departments ?? [],
                WorkCenterIds = filter.ItemIds ?? [],
                From = filter.DateTimeOffsetFrom,
                To = filter.DateTimeOffsetUntil,
                PeriodType = filter.PeriodType?.Id,
                Shifts = filter.Shifts ?? ShiftsFilter.Empty,
            };

            // Returns a single summary model for the whole scope rather than one entry per item.
            return await analytic.GetSummaryTimeFundAsync(analyticsFilter, cancellationToken);
        }
    }
}
