/*
 * Serves the dashboard widgets under api/Dashboard with equipment, downtime, indicator,
 * control-program, output, production-line, job and saved-dashboard data. Most POST actions take a
 * filter and call ConvertSelf with the schedule analytic service before anything reads the
 * filter's dates. They then either hand off to an injected service or query the ORM session
 * directly. Grid endpoints page, sort and filter through ToGridRequestResult, often mapping client
 * field names to entity property paths. Client-supplied equipment ids are usually first passed
 * through the equipment data service's availability methods, and only the equipment returned is
 * used. GET lookup endpoints turn fixed enum members into SelectItem lists, and the controller
 * keeps no state of its own beyond the injected services.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using NJsonSchema.Annotations;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics;
using Lanlafen.Aldelin.Host.DORSANEX.JobEquipmentMonitoring;
using Lanlafen.Aldelin.Host.DORSANEX.Model.ViewModel;
using Lanlafen.Aldelin.Host.DORSANEX.WorkCenterMonitoring;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every action needs an authenticated caller; the route prefix comes from the class name
    /// without its Controller suffix, giving api/Dashboard. Some actions add a Demand attribute or
    /// an explicit permission check on top of this.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class DashboardController : Controller
    {
        /// <summary>
        /// ORM context used for the direct queries in GetProductItemsByEquipments and
        /// GetErrorLoggingData. GetCurrentDowntimesByWorkCenter takes a parameter of the same name,
        /// which hides this field inside that method.
        /// </summary>
        private readonly IDatabaseContext dbContext;
        /// <summary>
        /// Event-log manager behind the downtime grid, the total productive maintenance list, the
        /// machine-state and current-state queries, and the program and error logging queries.
        /// </summary>
        private readonly EventLogDiagramManager manager;
        private readonly ICurrentUserProvider userProvider;
        private readonly DiagramCacheService diagramCacheService;
        /// <summary>
        /// Supplies the translated texts used in exception messages, channel labels and the
        /// production-lot column names.
        /// </summary>
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly ProductLineStatisticDataService productLineStatisticService;
        private readonly AssessmentTimeAnalytics assessmentService;
        private readonly ProcessingProgramAnalyticService processingProgramDataService;
        /// <summary>
        /// Passed to every ConvertSelf call, so any filter converted in this class relies on it.
        /// </summary>
        private readonly IScheduleAnalyticService scheduleAnalyticService;
        private readonly IIndicatorContext indicatorContext;
        private readonly IDashboardDataService dashboardDataService;
        /// <summary>
        /// Despite its name, this holds the equipment data service. It is the source of every
        /// availability check: GetAvailableEquipments narrows id lists, and
        /// TryGetAvailableEquipment gates single-id lookups.
        /// </summary>
        private readonly IEquipmentDataService workCenterDataService;
        /// <summary>
        /// Serves the equipment loading, reference-book updating, processing-program monitoring and
        /// monitoring-quality endpoints.
        /// </summary>
        private readonly AnalyticMetricsManager analyticMetricsManager;
        private readonly IIndicatorDataService indicatorDataService;
        private readonly IDeviceDataService deviceDataService;
        /// <summary>
        /// Checks the caller's permissions from the current HttpContext; used by the
        /// global-dashboard permission query and by RemoveDashboard.
        /// </summary>
        private readonly ISecurityPermissionService securityPermissionService;
        private readonly OutputAnalyticsService outputAnalytics;
        private readonly OutputProductService outputProductService;
        private readonly OutputProductByIntervalsService outputProductByIntervalsService;

        /// <summary>
        /// Returns one grid page of downtime reason records for the chosen equipment. Each row
        /// combines the record with its equipment model and a fresh message event context. Sorting
        /// by the two duration columns is done here because neither is a stored field; every other
        /// sort, filter and page step goes through ToGridRequestResult with the field map below.
        /// </summary>
        [HttpPost("getEquipmentDowntimeData")]
        public GridRequestResult<DowntimeReasonReportModel> GetEquipmentDowntimeData([FromBody] EquipmentDowntimeDataFilter filter, CancellationToken cancellationToken, [FromServices] IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            // A null list and an empty list are both rejected before any query runs, and both
            // report ItemIds as the offending argument.
            if (filter.ItemIds == null || !filter.ItemIds.Any())
                throw new ArgumentNullException(nameof(filter.ItemIds));
            // Keyed by equipment id for the row projection below. Only equipment the service
            // reports as available ends up here, so every row's equipment must be among them, or
            // the dictionary indexer throws KeyNotFoundException for that row.
            var workCenters = workCenterDataService.GetAvailableEquipments<EquipmentModel>(filter.ItemIds.ToArray()).ToDictionary(c => c.Id, c => c);
            // Runs before the manager builds the query, so the query is built from the converted
            // filter.
            filter.ConvertSelf(scheduleAnalyticService);
            var downtimeReasonQuery = manager.GetEquipmentDowntimeReasonQuery(filter, cancellationToken);

            // Sort can be null; both lookups then give null, and the default start-date order
            // below is used.
            var durationSortFirst = filter.GridOptions.Sort?.FirstOrDefault(i => i.Selector == "reasonDurationTime");
            var durationSortSecond = filter.GridOptions.Sort?.FirstOrDefault(i => i.Selector == "eventDurationTime");
            // When either duration sort is requested, the default start-date order is not applied
            // at all.
            if (durationSortFirst is not null || durationSortSecond is not null)
            {
                if (durationSortFirst is not null)
                {
                    // The reason duration is its end minus its start, and a record that is still
                    // open is measured up to now. For example, a reason that started at 09:00 with
                    // no end, queried at 09:30, sorts as 30 minutes.
                    downtimeReasonQuery = durationSortFirst.Desc ? downtimeReasonQuery.OrderByDescending(c => (c.EndDate ?? DateTimeOffset.Now) - c.StartDate) : downtimeReasonQuery.OrderBy(c => (c.EndDate ?? DateTimeOffset.Now) - c.StartDate);
                }
                // Gives a cancelled request a chance to stop between building the two orderings.
                cancellationToken.ThrowIfCancellationRequested();
                if (durationSortSecond is not null)
                {
                    // The event duration uses the parent downtime record's start and end rather
                    // than the reason's own dates, with the same measure-to-now rule for open
                    // records.
                    downtimeReasonQuery = durationSortSecond.Desc ? downtimeReasonQuery.OrderByDescending(c => (c.DowntimeInfo.Record.EndDate ?? DateTimeOffset.Now) - c.DowntimeInfo.Record.StartDate) : downtimeReasonQuery.OrderBy(c => (c.DowntimeInfo.Record.EndDate ?? DateTimeOffset.Now) - c.DowntimeInfo.Record.StartDate);
                }
            }
            else
                downtimeReasonQuery = downtimeReasonQuery.OrderBy(c => c.StartDate);

            // The last argument maps a client column name to the entity property path the query
            // understands. A name missing from the table passes through unchanged through the ??
            // fieldName fallback; for example, reason.name becomes Reason.Name, while any other
            // name is used as it arrives.
            var grid = downtimeReasonQuery.ToGridRequestResult(
                filter.GridOptions,
                downtime =>
                {
                    // Checked once per projected row, so a cancelled request stops partway through
                    // building the page.
                    cancellationToken.ThrowIfCancellationRequested();
                    // A new MessageEventContext is created for each row, built from the shared
                    // diagram cache and the injected time provider.
                    return new DowntimeReasonReportModel(downtime, workCenters[downtime.DowntimeInfo.Record.Equipment.Id], new MessageEventContext(diagramCacheService, dateTimeOffsetProvider));
                },
                fieldName => new Dictionary<string, string>
                {
                    { "reason.state", "Reason.State" },
                    { "reason.name", "Reason.Name" },
                    { "reason.category", "Reason.ReasonCategory" },
                    { "reason.type.name", "Reason.ReasonType.Name" },
                    { "stopClass", "DowntimeInfo.StopClass" },
                    { "eventTypeId", "DowntimeInfo.Record.Type" },
                    { "equipmentModel.departmentName", "DowntimeInfo.Record.Equipment.Department.Name" },
                    { "equipmentModel.model", "DowntimeInfo.Record.Equipment.Model" },
                    { "equipmentModel.name", "DowntimeInfo.Record.Equipment.Name" },
                    { "equipmentModel.inventoryNumber", "DowntimeInfo.Record.Equipment.InventoryNumber" },
                    { "eventStartDate", "DowntimeInfo.Record.StartDate" },
                    { "eventEndDate", "DowntimeInfo.Record.EndDate" }
                }.GetValueOrDefault(fieldName) ?? fieldName);

            return grid;
        }

        /// <summary>
        /// Lists at most one open downtime per available work center, giving the downtime reason's
        /// id and name. The database context comes from the request's services through the
        /// parameter, not from the field.
        /// </summary>
        [HttpPost("getCurrentDowntimesByWorkCenter")]
        public async Task<IReadOnlyList<WorkCenterDowntimeModel>> GetCurrentDowntimesByWorkCenter([FromBody] long[] workCenterIds, [FromServices] IDatabaseContext dbContext, CancellationToken cancellationToken)
        {
            // The requested ids are cut down to those the equipment service reports as available;
            // ids it does not return are dropped without an error.
            var availableWorkCenterIds = workCenterDataService.GetAvailableEquipments<EquipmentIdent>(workCenterIds).Select(x => x.Id).ToArray();

            // Returns early so no query runs when none of the requested work centers is available.
            if (availableWorkCenterIds.Length == 0)
                return Array.Empty<WorkCenterDowntimeModel>();

            // A downtime counts as current only while its EndDate is null. Only the three fields
            // needed later are projected, so whole entities are not loaded.
            var result = await dbContext.Session.Query.All<DowntimeReason>()
                .Where(downtime => availableWorkCenterIds.Contains(downtime.Equipment.Id))
                .Where(downtime => downtime.EndDate == null)
                .Select(downtime => new
                {
                    WorkCenterId = downtime.Equipment.Id,
                    ReasonId = downtime.Reason.Id,
                    ReasonName = downtime.Reason.Name
                })
                .ToArrayAsync(cancellationToken);

            // Checked after the awaited query, so a request cancelled during the fetch does not go
            // on to build the result.
            cancellationToken.ThrowIfCancellationRequested();

            // Keeps one entry per work center: the first row of its group, in the order the rows
            // arrived. For example, rows (5,A), (5,B), (7,C) give 5→A and 7→C.
            var currentDowntimes = result.GroupBy(downtime => downtime.WorkCenterId)
                .Select(downtime => downtime.First())
                .Select(downtime => new WorkCenterDowntimeModel { WorkCenterId = downtime.WorkCenterId, Downtime = new IdNameModel { Id = downtime.ReasonId, Name = downtime.ReasonName } })
                .ToArray();

            return currentDowntimes;
        }

        /// <summary>
        /// Returns, for each available work center, those of its indicators whose names appear in
        /// the request. The result has one entry per matching pair of work center and indicator.
        /// </summary>
        [HttpPost("getWorkCenterIndicatorsByNames")]
        public async Task<IReadOnlyList<WorkCenterIndicatorModel>> GetWorkCenterIndicatorsByNames([FromBody] WorkCenterIndicatorsByNameRequest request, CancellationToken cancellationToken)
        {
            // A null request, or an id or name array that is present but has zero length, gives an
            // empty result. A null array does not have length zero, so it passes this check.
            if (request == null || request.WorkCenterIds?.Length == 0 || request.IndicatorNames?.Length == 0)
                return Array.Empty<WorkCenterIndicatorModel>();

            // Indicators are looked up only for work centers the equipment service returns.
            var availableWorkCenterIds = workCenterDataService.GetAvailableEquipments<EquipmentIdent>(request.WorkCenterIds).Select(c => c.Id).ToArray();

            if (availableWorkCenterIds.Length == 0)
                return Array.Empty<WorkCenterIndicatorModel>();

            var result = new List<WorkCenterIndicatorModel>();
            // The comparison is ordinal and ignores case, so Temp and TEMP match the same
            // indicator, and repeated names in the request collapse into one entry. The HashSet
            // constructor throws ArgumentNullException when given a null collection.
            var indicatorNames = new HashSet<string>(request.IndicatorNames, StringComparer.OrdinalIgnoreCase);

            // The cancellation check runs between work centers, so the one being processed always
            // finishes before a cancellation takes effect.
            foreach (var workCenterId in availableWorkCenterIds)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // The indicator list is fetched separately for each work center, with the flag set
                // to true, and then filtered by name in memory.
                result.AddRange(indicatorDataService.GetIndicatorItems(workCenterId, true)
                    .Where(indicator => indicatorNames.Contains(indicator.Name))
                    .Select(indicator => new WorkCenterIndicatorModel
                    {
                        WorkCenterId = workCenterId,
                        Indicator = new IdNameModel { Id = indicator.Id, Name = indicator.Name }
                    }));
            }

            return result;
        }


        /// <summary>
        /// The ids go straight to the service, so the result holds only the equipment it treats as
        /// available; unknown or unavailable ids are left out without an error.
        /// </summary>
        [HttpPost("getEquipmentInfos")]
        public IEnumerable<EquipmentShortModel> GetEquipmentInfos([FromBody] long[] workCenterIds)
        {
            return workCenterDataService.GetAvailableEquipments<EquipmentShortModel>(workCenterIds);
        }

        /// <summary>
        /// A null equipment-id list together with department ids asks the service for all available
        /// equipment in those departments; only the ids are returned.
        /// </summary>
        [HttpPost("getEquipmentsByDepartments")]
        public long[] GetEquipmentsByDepartments([FromBody] long[] departmentIds)
        {
            return workCenterDataService
                .GetAvailableEquipments<EquipmentIdent>(null, departmentIds)
                .Select(wc => wc.Id)
                .ToArray();
        }

        /// <summary>
        /// Returns only the ids of the storage zones the service reports as available for the given
        /// departments.
        /// </summary>
        [HttpPost("getStorageZonesByDepartments")]
        public long[] GetStorageZonesByDepartments([FromBody] long[] departmentIds)
        {
            var zones = workCenterDataService
                .GetAvailableStorageZones(departmentIds)
                .Select(x => x.Id);

            return zones.ToArray();
        }

        /// <summary>
        /// Builds the event-state lookup list from fixed members. Id is the member's numeric value,
        /// Name is the display text from GetName, and Enum is the member name, so a client can
        /// match by either. The array order is the order the client receives.
        /// </summary>
        [HttpGet("getEventStateTypes")]
        public IEnumerable<SelectItem<long>> GetEventStateTypes()
        {
            return new[]
            {
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.WorkCenterStates), Name = EventStateType.WorkCenterStates.GetName(), Enum = nameof(EventStateType.WorkCenterStates) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.ErrorMessages), Name = EventStateType.ErrorMessages.GetName(), Enum = nameof(EventStateType.ErrorMessages) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.ControlProgramExecution), Name = EventStateType.ControlProgramExecution.GetName(), Enum = nameof(EventStateType.ControlProgramExecution) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.MachineModes), Name = EventStateType.MachineModes.GetName(), Enum = nameof(EventStateType.MachineModes) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.SubprogramExecution), Name = EventStateType.SubprogramExecution.GetName(), Enum = nameof(EventStateType.SubprogramExecution) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.Maintenance), Name = EventStateType.Maintenance.GetName(), Enum = nameof(EventStateType.Maintenance) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.Jobs), Name = EventStateType.Jobs.GetName(), Enum = nameof(EventStateType.Jobs) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.JobCycles), Name = EventStateType.JobCycles.GetName(), Enum = nameof(EventStateType.JobCycles) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.JobOperations), Name = EventStateType.JobOperations.GetName(), Enum = nameof(EventStateType.JobOperations) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.ServerStatus), Name = EventStateType.ServerStatus.GetName(), Enum = nameof(EventStateType.ServerStatus) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.ChannelStates), Name = EventStateType.ChannelStates.GetName(), Enum = nameof(EventStateType.ChannelStates) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.Tickets), Name = EventStateType.Tickets.GetName(), Enum = nameof(EventStateType.Tickets) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.Foremen), Name = EventStateType.Foremen.GetName(), Enum = nameof(EventStateType.Foremen) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.PersonalShifts), Name = EventStateType.PersonalShifts.GetName(), Enum = nameof(EventStateType.PersonalShifts) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.Tools), Name = EventStateType.Tools.GetName(), Enum = nameof(EventStateType.Tools) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.Signals), Name = EventStateType.Signals.GetName(), Enum = nameof(EventStateType.Signals) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.ProductRelease), Name = EventStateType.ProductRelease.GetName(), Enum = nameof(EventStateType.ProductRelease) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.ProgramUpload), Name = EventStateType.ProgramUpload.GetName(), Enum = nameof(EventStateType.ProgramUpload) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.StateCoverTypes), Name = EventStateType.StateCoverTypes.GetName(), Enum = nameof(EventStateType.StateCoverTypes) },
                new SelectItem<long> { Id = Convert.ToInt64(EventStateType.JobOutputs), Name = EventStateType.JobOutputs.GetName(), Enum = nameof(EventStateType.JobOutputs) }
            };
        }

        /// <summary>
        /// Lookup list of downtime categories, built the same way as the event-state list: numeric
        /// value, display name and member name.
        /// </summary>
        [HttpGet("getDowntimeCategories")]
        public IEnumerable<SelectItem<long>> GetDowntimeCategories()
        {
            return new[]
            {
                new SelectItem<long> { Id = Convert.ToInt64(DowntimeCategory.Undefined), Name = DowntimeCategory.Undefined.GetName(), Enum = nameof(DowntimeCategory.Undefined) },
                new SelectItem<long> { Id = Convert.ToInt64(DowntimeCategory.Scheduled), Name = DowntimeCategory.Scheduled.GetName(), Enum = nameof(DowntimeCategory.Scheduled) },
                new SelectItem<long> { Id = Convert.ToInt64(DowntimeCategory.Unscheduled), Name = DowntimeCategory.Unscheduled.GetName(), Enum = nameof(DowntimeCategory.Unscheduled) },
                new SelectItem<long> { Id = Convert.ToInt64(DowntimeCategory.Maintenance), Name = DowntimeCategory.Maintenance.GetName(), Enum = nameof(DowntimeCategory.Maintenance) }
            };
        }

        /// <summary>
        /// Returns a grid page of raw values for exactly one indicator over the converted period.
        /// </summary>
        [HttpPost("getIndicatorData")]
        public GridRequestResult<IndicatorValue> GetIndicatorData([FromBody] IndicatorsEventGridFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);

            // Both the zero and the more-than-one case throw a plain Exception carrying a
            // translated message, after ConvertSelf has already run.
            if (filter.Indicators.Count == 0)
                throw new Exception(localizer.Translate("indicatorNotFound"));
            if (filter.Indicators.Count > 1)
                throw new Exception(localizer.Translate("moreThanOneIndicatorsFound"));

            // The single indicator's id is resolved to its definition, which is then passed to the
            // indicator context together with the period.
            var indicator = indicatorDataService.Get(filter.Indicators.First());
            var result = indicatorContext.GetIndicatorData(indicator, filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, cancellationToken);

            // The whole period's values are loaded first; AsQueryable then pages and sorts that
            // in-memory list.
            return result.AsQueryable().ToGridRequestResult(filter.GridOptions);
        }

        /// <summary>
        /// Resolves each indicator id to an id-and-name pair, keeping the request order. A repeated
        /// id gives a repeated entry, and a null request body returns null.
        /// </summary>
        [HttpPost("getIndicatorInfos")]
        public IEnumerable<SelectItem> GetIndicatorInfos([FromBody] long[] indicatorIds)
        {
            if (indicatorIds == null)
                return null;

            var list = new List<SelectItem>();
            foreach (var indicatorId in indicatorIds)
            {
                var result = indicatorDataService.Get(indicatorId);
                // A single unknown id aborts the whole request with IndicatorNotFoundException; no
                // partial list is returned.
                if (result == null)
                    throw new IndicatorNotFoundException();

                list.Add(new SelectItem { Id = result.Id, Name = result.Name });
            }

            return list;
        }

        /// <summary>
        /// Lookup list of machine modes, built the same way as the other enum lists, in the order
        /// the client receives them.
        /// </summary>
        [HttpGet("getMachineModes")]
        public IEnumerable<SelectItem<long>> GetMachineModes()
        {
            return new[]
            {
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Undefined), Name = MachineMode.Undefined.GetName(), Enum = nameof(MachineMode.Undefined) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Manual), Name = MachineMode.Manual.GetName(), Enum = nameof(MachineMode.Manual) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.MDI), Name = MachineMode.MDI.GetName(), Enum = nameof(MachineMode.MDI) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Reference), Name = MachineMode.Reference.GetName(), Enum = nameof(MachineMode.Reference) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Single), Name = MachineMode.Single.GetName(), Enum = nameof(MachineMode.Single) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Automatic), Name = MachineMode.Automatic.GetName(), Enum = nameof(MachineMode.Automatic) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Handle), Name = MachineMode.Handle.GetName(), Enum = nameof(MachineMode.Handle) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Memory), Name = MachineMode.Memory.GetName(), Enum = nameof(MachineMode.Memory) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Remote), Name = MachineMode.Remote.GetName(), Enum = nameof(MachineMode.Remote) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Incremental), Name = MachineMode.Incremental.GetName(), Enum = nameof(MachineMode.Incremental) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Jog), Name = MachineMode.Jog.GetName(), Enum = nameof(MachineMode.Jog) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.DryRun), Name = MachineMode.DryRun.GetName(), Enum = nameof(MachineMode.DryRun) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.MachineLock), Name = MachineMode.MachineLock.GetName(), Enum = nameof(MachineMode.MachineLock) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.TeachIn), Name = MachineMode.TeachIn.GetName(), Enum = nameof(MachineMode.TeachIn) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Edit), Name = MachineMode.Edit.GetName(), Enum = nameof(MachineMode.Edit) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.TeachInJog), Name = MachineMode.TeachInJog.GetName(), Enum = nameof(MachineMode.TeachInJog) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.TeachInHandle), Name = MachineMode.TeachInHandle.GetName(), Enum = nameof(MachineMode.TeachInHandle) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.RefToZero), Name = MachineMode.RefToZero.GetName(), Enum = nameof(MachineMode.RefToZero) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.RefToPoint), Name = MachineMode.RefToPoint.GetName(), Enum = nameof(MachineMode.RefToPoint) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.SkipFrameAutomatic), Name = MachineMode.SkipFrameAutomatic.GetName(), Enum = nameof(MachineMode.SkipFrameAutomatic) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.RapidAutomatic), Name = MachineMode.RapidAutomatic.GetName(), Enum = nameof(MachineMode.RapidAutomatic) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.AutomaticWithM1), Name = MachineMode.AutomaticWithM1.GetName(), Enum = nameof(MachineMode.AutomaticWithM1) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Diagnostic), Name = MachineMode.Diagnostic.GetName(), Enum = nameof(MachineMode.Diagnostic) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineMode.Idle), Name = MachineMode.Idle.GetName(), Enum = nameof(MachineMode.Idle) }
            };
        }

        /// <summary>
        /// Lookup list of machine program statuses: numeric value, display name and member name.
        /// </summary>
        [HttpGet("getMachineProgramStatuses")]
        public IEnumerable<SelectItem<long>> GetMachineProgramStatuses()
        {
            return new[]
            {
                new SelectItem<long> { Id = Convert.ToInt64(MachineProgramStatus.Undefined), Name = MachineProgramStatus.Undefined.GetName(), Enum = nameof(MachineProgramStatus.Undefined) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineProgramStatus.Complete), Name = MachineProgramStatus.Complete.GetName(), Enum = nameof(MachineProgramStatus.Complete) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineProgramStatus.Cancel), Name = MachineProgramStatus.Cancel.GetName(), Enum = nameof(MachineProgramStatus.Cancel) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineProgramStatus.Running), Name = MachineProgramStatus.Running.GetName(), Enum = nameof(MachineProgramStatus.Running) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineProgramStatus.Idle), Name = MachineProgramStatus.Idle.GetName(), Enum = nameof(MachineProgramStatus.Idle) },
                new SelectItem<long> { Id = Convert.ToInt64(MachineProgramStatus.Waiting), Name = MachineProgramStatus.Waiting.GetName(), Enum = nameof(MachineProgramStatus.Waiting) }
            };
        }

        /// <summary>
        /// Lookup list of machine state types, built the same way as the other enum lists.
        /// </summary>
        [HttpGet("getMachineStateTypes")]
        public IEnumerable<SelectItem<long>> GetMachineStateTypes()
        {
            return new[]
            {
                new SelectItem<long> {Id = Convert.ToInt64(MachineStateType.Undefined), Name = MachineStateType.Undefined.GetName(), Enum = nameof(MachineStateType.Undefined)},
                new SelectItem<long> {Id = Convert.ToInt64(MachineStateType.Production), Name = MachineStateType.Production.GetName(), Enum = nameof(MachineStateType.Production)},
                new SelectItem<long> {Id = Convert.ToInt64(MachineStateType.EmergencyStop), Name = MachineStateType.EmergencyStop.GetName(), Enum = nameof(MachineStateType.EmergencyStop)},
                new SelectItem<long> {Id = Convert.ToInt64(MachineStateType.Adjustment), Name = MachineStateType.Adjustment.GetName(), Enum = nameof(MachineStateType.Adjustment)},
                new SelectItem<long> {Id = Convert.ToInt64(MachineStateType.SwitchedOn), Name = MachineStateType.SwitchedOn.GetName(), Enum = nameof(MachineStateType.SwitchedOn)},
                new SelectItem<long> {Id = Convert.ToInt64(MachineStateType.SwitchedOff), Name = MachineStateType.SwitchedOff.GetName(), Enum = nameof(MachineStateType.SwitchedOff)}
            };
        }

        /// <summary>
        /// Unlike the other lookup lists, these names come from resource keys through
        /// ResourceManager.GetString rather than from GetName.
        /// </summary>
        [HttpGet("getOutputAnalyticsFilterTypes")]
        public IEnumerable<SelectItem<long>> GetOutputAnalyticsFilterTypes()
        {
            return new[]
            {
                new SelectItem<long> { Id = Convert.ToInt64(OutputAnalyticsFilterType.ShowStarts), Name = ResourceManager.GetString("showStarts"), Enum = nameof(OutputAnalyticsFilterType.ShowStarts) },
                new SelectItem<long> { Id = Convert.ToInt64(OutputAnalyticsFilterType.ShowCompletion), Name = ResourceManager.GetString("showCompletion"), Enum = nameof(OutputAnalyticsFilterType.ShowCompletion) },
                new SelectItem<long> { Id = Convert.ToInt64(OutputAnalyticsFilterType.ShowSubgroups), Name = ResourceManager.GetString("showSubgroups"), Enum = nameof(OutputAnalyticsFilterType.ShowSubgroups) }
            };
        }

        /// <summary>
        /// Returns every item at once; totalCount is simply the number of items returned. The work
        /// runs synchronously, and the result is wrapped in a completed Task.
        /// </summary>
        [HttpPost("getTotalProductiveMaintenanceData")]
        public Task<ActionResult> GetTotalProductiveMaintenanceData([FromBody] EventLogBaseGridFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var items = manager.GetTotalProductiveMaintenanceData(filter, cancellationToken);
            return Task.FromResult<ActionResult>(Ok(new { items, totalCount = items.Count }));
        }

        /// <summary>
        /// This and the following event-log actions all follow one pattern: convert the filter,
        /// then return the manager's result for it unchanged.
        /// </summary>
        [HttpPost("getEquipmentMachineStateEvents")]
        public IEnumerable<EquipmentMachineStateInfo> GetEquipmentMachineStateEvents([FromBody] EventLogBaseFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return manager.GetEquipmentMachineStateEvents(filter);
        }

        /// <summary>
        /// Current summary state per equipment, as the manager computes it for the converted
        /// filter.
        /// </summary>
        [HttpPost("getEquipmentCurrentSummaryStates")]
        public IEnumerable<EquipmentWithNameStateRecordModel> GetEquipmentCurrentSummaryStates([FromBody] EventLogBaseFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return manager.GetEquipmentCurrentSummaryStates(filter);
        }

        /// <summary>
        /// Program-processing information from the manager for the converted filter.
        /// </summary>
        [HttpPost("getEquipmentProgramProcessingInfo")]
        public IEnumerable<EquipmentProgramProcessingInfo> GetEquipmentProgramProcessingInfo([FromBody] EventLogBaseFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return manager.GetEquipmentProgramProcessingInfo(filter);
        }

        /// <summary>
        /// Program-logging information from the manager, with no extra shaping here.
        /// </summary>
        [HttpPost("getEquipmentProgramLoggingInfo")]
        public IEnumerable<EquipmentProgramLoggingInfo> GetEquipmentProgramLoggingInfo([FromBody] EventLogBaseFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return manager.GetEquipmentProgramLoggingInfo(filter);
        }

        /// <summary>
        /// Error-logging information from the manager for the converted filter.
        /// </summary>
        [HttpPost("getEquipmentErrorLoggingInfo")]
        public IEnumerable<EquipmentErrorLoggingInfo> GetEquipmentErrorLoggingInfo([FromBody] EventLogBaseFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return manager.GetEquipmentErrorLoggingInfo(filter);
        }

        /// <summary>
        /// Metatag information for processing programs, passed straight through from the manager.
        /// </summary>
        [HttpPost("getProcessingProgramMetatagInfo")]
        public IEnumerable<MetatagModel> GetProcessingProgramMetatagInfo([FromBody] EventLogBaseFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return manager.GetProcessingProgramMetatagInfo(filter);
        }

        /// <summary>
        /// Finds the channel device of an available work center whose identifier equals the channel
        /// number, then returns the devices the service lists for that channel. For example,
        /// channel 2 selects the Channel-class device with Identifier 2.
        /// </summary>
        [HttpGet("getListOfDevices/{workCenterId}/{channel}")]
        public IEnumerable<DeviceModel> GetListOfDevices(long workCenterId, int channel)
        {
            if (workCenterDataService.TryGetAvailableEquipment<EquipmentMainChannelModel>(workCenterId, out var equipment))
            {
                var device = deviceDataService.GetEquipmentDevices(equipment.Id)
                    .FirstOrDefault(d => d.Class == DriverDeviceClass.Channel && d.Identifier == channel);
                if (device == null)
                    throw new DeviceNotFoundException();

                return deviceDataService.GetDevices(device);
            }

            // An unavailable or unknown work center gives an empty list instead of an error.
            return Array.Empty<DeviceModel>();
        }

        [HttpPost("getIndicatorInfo")]
        public IndicatorStateInfo[] GetIndicatorInfo([FromBody] IndicatorsEventFilter filter, [FromServices] IndicatorStateInfoService indicatorStateInfoService, CancellationToken cancellationToken)
        {
            // The converted filter and the request's cancellation token go to the state-info
            // service, which is injected per request.
            filter.ConvertSelf(scheduleAnalyticService);
            return indicatorStateInfoService.Get(filter, cancellationToken);
        }

        /// <summary>
        /// The output analytics service runs synchronously, and its result is wrapped in a
        /// completed Task.
        /// </summary>
        [HttpPost("getOutputAnalyticsData")]
        public Task<IEnumerable<OutputAnalyticsDataResult>> GetOutputAnalyticsData([FromBody] OutputAnalyticsFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var result = outputAnalytics.GetData(filter, cancellationToken);
            return Task.FromResult(result);
        }

        /// <summary>
        /// Same pattern for the product output data, using the product output service.
        /// </summary>
        [HttpPost("getOutputProductData")]
        public Task<IEnumerable<OutputAnalyticsDataResult>> GetOutputProductData([FromBody] OutputProductionFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var result = outputProductService.GetData(filter, cancellationToken);
            return Task.FromResult(result);
        }

        /// <summary>
        /// Same pattern for output split into intervals, using the interval service.
        /// </summary>
        [HttpPost("getOutputProductIntervalData")]
        public Task<IEnumerable<OutputAnalyticsDataResult>> GetOutputProductIntervalData([FromBody] OutputProductionFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var result = outputProductByIntervalsService.GetData(filter, cancellationToken);
            return Task.FromResult(result);
        }

        /// <summary>
        /// Lists the distinct products whose technology stages are tied to the given work centers,
        /// either directly or through a work-center group. There are three cases: an empty array
        /// returns an empty list, a null array returns products for every stage that has any
        /// equipment or group, and a non-empty array filters by those ids.
        /// </summary>
        [HttpPost("getProductItemsByEquipments")]
        public ActionResult GetProductItemsByEquipments([FromBody] long[] workCenterIds)
        {
            if (workCenterIds != null && !workCenterIds.Any())
            {
                return new ObjectResult(Enumerable.Empty<SelectItem>());
            }

            IQueryable<ReferenceBookOfProducts> result;
            if (workCenterIds != null)
            {
                result = dbContext.Session.Query.All<TechnologyStageEquipment>()
                    .Where(ts => ts.Equipment != null && workCenterIds.Contains(ts.Equipment.Id) || ts.Group != null && ts.Group.WorkCentres.Any(wc => workCenterIds.Contains(wc.Id)))
                    .Select(ts => ts.Stage.TechnologyVersion.Technology.ProductVersion.Product)
                    .Distinct();
            }
            else
            {
                result = dbContext.Session.Query.All<TechnologyStageEquipment>()
                    .Where(ts => ts.Equipment != null || ts.Group != null)
                    .Select(ts => ts.Stage.TechnologyVersion.Technology.ProductVersion.Product)
                    .Distinct();
            }

            // The query is still deferred here; it runs when the response is serialized and yields
            // objects with only Id, Name and Code.
            return new ObjectResult(result.Select(p => new { p.Id, p.Name, p.Code }));
        }

        /// <summary>
        /// Lists the channels of an available work center, marking the one equal to its MainChannel
        /// as IsMain. An unavailable work center gives an empty list. The lookup uses the equipment
        /// service injected through the parameter.
        /// </summary>
        [HttpGet("getChannelsByEquipment/{workCenterId}")]
        public IEnumerable<ChannelModel> GetChannelsByEquipment(long workCenterId, [FromServices] IEquipmentDataService equipmentDataService)
        {
            var result = Enumerable.Empty<ChannelModel>();
            if (equipmentDataService.TryGetAvailableEquipment<EquipmentMainChannelModel>(workCenterId, out var equipment))
                result = deviceDataService.GetChannelsWithNames(equipment.Id)
                    .Select(ch => new ChannelModel { Id = ch.Key, Name = ch.Value, IsMain = equipment.MainChannel == ch.Key });
            return result;
        }

        /// <summary>
        /// Merges the channel numbers of several work centers into one list labeled with the
        /// translated word for channel and the number. The intersection is applied only when it is
        /// requested and more than one id is given; otherwise a channel found on any work center is
        /// kept.
        /// </summary>
        [HttpPost("getChannelsByEquipmentIds/{needIntersection}")]
        public IEnumerable<SelectItem> GetChannelsByEquipmentIds([FromBody] long[] workCenterIds, bool needIntersection)
        {
            // & on two bools evaluates both operands, and the result is the same as with &&.
            var useIntersection = workCenterIds.Length > 1 & needIntersection;
            // Maps a channel number to the number of work centers that reported it.
            var items = new Dictionary<int, int>();
            foreach (var workCenterId in workCenterIds)
            {
                foreach (var channelId in deviceDataService.GetChannelsWithNames(workCenterId).Select(d => d.Key))
                {
                    if (items.ContainsKey(channelId))
                    {
                        items[channelId]++;
                    }
                    else
                    {
                        items[channelId] = 1;
                    }
                }
            }
            // With the intersection on, a channel survives only if its count equals the number of
            // ids. For example, ids [1,2] with channels {1,2} and {1} give counts {1:2, 2:1}, so
            // only channel 1 is kept; without the intersection, both are kept.
            return items
                .Where(x => !useIntersection || x.Value == workCenterIds.Length)
                .Select(d => new SelectItem { Id = d.Key, Name = $"{localizer.Translate("channel")} {d.Key}" });
        }

        /// <summary>
        /// Lists the spindle devices of an available work center as SelectItems, using the device
        /// identifier as Id; an unavailable work center gives an empty list.
        /// </summary>
        [HttpGet("getSpindlesByEquipment/{workCenterId}")]
        public IEnumerable<SelectItem> GetSpindlesByEquipment(long workCenterId)
        {
            var result = Enumerable.Empty<SelectItem>();
            if (workCenterDataService.TryGetAvailableEquipment<EquipmentMainChannelModel>(workCenterId, out var equipment))
                result = deviceDataService.GetEquipmentDevices(equipment.Id)
                    .Where(d => d.Class == DriverDeviceClass.Spindle)
                    .Select(d => new SelectItem { Id = d.Identifier, Name = d.Name });
            return result;
        }

        /// <summary>
        /// The only action here that awaits the manager asynchronously, after converting the
        /// filter.
        /// </summary>
        [HttpPost("getControlProgramStatisticsData")]
        public async Task<GridRequestResult<ControlProgramStatisticInfo>> GetControlProgramStatisticsData([FromBody] EventLogBaseGridFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return await manager.GetControlProgramStatisticsDataAsync(filter, cancellationToken);
        }

        /// <summary>
        /// Chart data for the given equipment and control programs over the converted period; a
        /// null ItemIds is passed on as null.
        /// </summary>
        [HttpPost("getAssessmentTimeChartData")]
        public Task<ActionResult<IEnumerable<AssessmentTimeGroupItem>>> GetAssessmentTimeChartData([FromBody] EventLogWithProgramNameFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var programFilter = filter ?? throw new ArgumentNullException("programFilter");
            var chartData = assessmentService.GetChartData(filter.ItemIds?.ToArray(), programFilter.ControlPrograms, filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, cancellationToken);
            return Task.FromResult<ActionResult<IEnumerable<AssessmentTimeGroupItem>>>(Ok(chartData));
        }

        /// <summary>
        /// The interval segment is optional; when absent it defaults to 0.95. The table is built in
        /// full and then paged in memory.
        /// </summary>
        [HttpPost("getAssessmentTimeTableData/{interval}")]
        public Task<ActionResult<GridRequestResult<AssessmentTimeTableGroup>>> GetAssessmentTimeTableData(double? interval, [FromBody] EventLogGridWithProgramNameFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = assessmentService.GetTableData(filter.ItemIds?.ToArray(), filter.ControlPrograms, interval.GetValueOrDefault(0.95), filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, cancellationToken);
            var gridRequestResult = tableData.AsQueryable().ToGridRequestResult(filter.GridOptions);
            return Task.FromResult<ActionResult<GridRequestResult<AssessmentTimeTableGroup>>>(Ok(gridRequestResult));
        }

        /// <summary>
        /// Chart data for operation assessment time over the converted period.
        /// </summary>
        [HttpPost("getOperationAssessmentTimeChartData")]
        public TimeChart GetOperationAssessmentTimeChartData([FromBody] EventLogBaseFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            return assessmentService.GetOperationAssessmentTimeChartData(filter.ItemIds?.ToArray(), filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil);
        }

        /// <summary>
        /// Same 0.95 default for the interval. The service returns a query, which
        /// ToGridRequestResult pages before it is wrapped in an ObjectResult.
        /// </summary>
        [HttpPost("getOperationAssessmentTimeTableData/{interval}")]
        public ActionResult GetOperationAssessmentTimeTableData(double? interval, [FromBody] EventLogGridWithProgramFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var result = assessmentService.GetOperationAssessmentTimeTableQuery(filter.ItemIds?.ToArray(), filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, interval.GetValueOrDefault(0.95)).ToGridRequestResult(filter.GridOptions);
            return new ObjectResult(result);
        }

        /// <summary>
        /// Tells the client whether the caller holds the ManageGlobalDashboards permission.
        /// </summary>
        [HttpGet("isUserHasGlobalDashboardsPermission")]
        public bool IsUserHasGlobalDashboardsPermission()
        {
            return securityPermissionService.IsSubjectHasPermission(HttpContext, DORSANEXPermission.ManageGlobalDashboards);
        }

        /// <summary>
        /// Grid page over the dashboards the service returns for the caller's SID.
        /// </summary>
        [HttpPost("getDashboardRecords")]
        public GridRequestResult<DashboardThinModel> GetDashboardRecords([FromBody] GridRequestOptions gridOptions)
        {
            var username = userProvider.GetCurrentUserSid();

            var result = dashboardDataService.GetUserDashboards<DashboardThinModel>(username);

            return result.ToGridRequestResult(gridOptions);
        }

        /// <summary>
        /// Applies the grid options' count to the collection from the parameterless Get, which
        /// takes no user argument.
        /// </summary>
        [HttpPost("getDashboardRecordsCount")]
        public int GetDashboardRecordsCount([FromBody] GridRequestOptions gridOptions)
        {
            var result = dashboardDataService.Get<DashboardThinModel>().GetCount(gridOptions);
            return result;
        }

        /// <summary>
        /// Returns a single dashboard by id in its thin form; the Demand attribute names
        /// ManageGlobalDashboards, with ManageDashboards as the alternative.
        /// </summary>
        [HttpGet("getDashboardRecordInfo/{id}")]
        [Demand(DORSANEXPermission.ManageGlobalDashboards, new[] { DORSANEXPermission.ManageDashboards })]
        public DashboardThinModel GetDashboardRecordInfo(long id)
        {
            var result = dashboardDataService.Get<DashboardThinModel>(id);
            return result;
        }

        /// <summary>
        /// Lists the caller's dashboards, with no grid paging applied.
        /// </summary>
        [HttpGet("getDashboards")]
        [Demand(DORSANEXPermission.ManageGlobalDashboards, new[] { DORSANEXPermission.ManageDashboards })]
        public IEnumerable<DashboardThinModel> GetDashboards()
        {
            var username = userProvider.GetCurrentUserSid();
            var result = dashboardDataService.GetUserDashboards<DashboardThinModel>(username);
            return result;
        }

        /// <summary>
        /// Lists the caller's dashboards together with the widget type each one stores in its
        /// Options JSON.
        /// </summary>
        [HttpGet("getDashboardsWithType")]
        [Demand(DORSANEXPermission.ManageGlobalDashboards, new[] { DORSANEXPermission.ManageDashboards })]
        public IEnumerable<DasboardWithTypeModel> GetDashboardsWithType()
        {
            var username = userProvider.GetCurrentUserSid();
            var result = dashboardDataService.GetUserDashboards<DashboardOptionsModel>(username).ToArray();
            // The anonymous object only serves as a shape template for DeserializeAnonymousType;
            // its empty value is never used.
            var anonymousType = new { widget = string.Empty };
            var dashboardWithWidget = new List<DasboardWithTypeModel>();

            foreach (var dashboard in result)
            {
                // Only a top-level widget string is read. For example, {"widget":"chart","x":1}
                // yields "chart", and a missing property leaves widget null.
                var data = JsonConvert.DeserializeAnonymousType(dashboard.Options, anonymousType);

                // data can be null when Options holds the JSON literal null, so ?. passes a null
                // widget instead of throwing.
                dashboardWithWidget.Add(new DasboardWithTypeModel(dashboard, data?.widget));
            }

            return dashboardWithWidget;
        }

        /// <summary>
        /// Returns the full dashboard model; a missing id yields an ObjectResult wrapping null.
        /// </summary>
        [HttpGet("getDashboard/{id}")]
        [Demand(DORSANEXPermission.ManageGlobalDashboards, new[] { DORSANEXPermission.ManageDashboards })]
        public ActionResult GetDashboard(long id)
        {
            var result = dashboardDataService.Get<DashboardModel>(id);
            return new ObjectResult(result);
        }

        /// <summary>
        /// The caller's SID is passed along with the model, so the service saves it under the
        /// current user.
        /// </summary>
        [HttpPost("saveDashboard")]
        public DashboardModel SaveDashboard([FromBody] DashboardModel dashboard)
        {
            var result = dashboardDataService.Save(dashboard, userProvider.GetCurrentUserSid());
            return result;
        }

        /// <summary>
        /// Deletes a dashboard and returns its id. A missing id gives 404. Only global dashboards
        /// get the extra permission check here.
        /// </summary>
        [HttpPost("removeDashboard")]
        public ActionResult RemoveDashboard([FromBody] long id)
        {
            var dashboard = dashboardDataService.Get<DashboardModel>(id);

            if (dashboard == null)
            {
                return new NotFoundResult();
            }

            // The global flag is read from the stored dashboard, not from the request body, so a
            // client cannot avoid the check by changing it.
            if (dashboard.IsGlobal && !securityPermissionService.IsSubjectHasPermission(HttpContext, DORSANEXPermission.ManageGlobalDashboards))
            {
                // SecurityException with a translated message; nothing has been removed at this
                // point.
                throw new SecurityException(localizer.Translate("accessDeny"));
            }


            dashboardDataService.Remove(id);
            return new ObjectResult(id);
        }

        /// <summary>
        /// Grid page of logged messages for the available equipment that overlap the converted
        /// period, each paired with its equipment name and inventory number.
        /// </summary>
        [HttpPost("getErrorLoggingData")]
        public GridRequestResult<MessageLoggingEventModel> GetErrorLoggingData([FromBody] EventLogBaseGridFilter filter)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            // Message events are linked to equipment through the driver identifier, so the
            // available equipment is first reduced to its identifiers.
            var driverIdentifiers = workCenterDataService
                .GetAvailableEquipments<EquipmentThinModel>(filter.ItemIds?.ToArray())
                .Select(wc => wc.DriverIdentifier)
                .ToArray();

            // An event overlaps the period when it starts before Until and is either still open or
            // ends after From. For a 10:00–11:00 period, an event from 09:50 to 10:05 and an open
            // event from 09:00 are included, but one from 09:00 to 09:55 is not.
            var result = dbContext.Session.Query.All<MessageEvent>()
                .Where(messageEvent => messageEvent.TimeStamp < filter.DateTimeOffsetUntil &&
                    (messageEvent.EndTimeStamp == null || messageEvent.EndTimeStamp > filter.DateTimeOffsetFrom) &&
                    driverIdentifiers.Contains(messageEvent.DriverIdentifier))
                .Join(dbContext.Session.Query.All<Equipment>(),
                    left => left.DriverIdentifier,
                    right => right.DriverIdentifier,
                    (left, right) => new { MessageEvent = left, EquipmentName = right.Name, EquipmentInventoryNumber = right.InventoryNumber });

            // Four columns are mapped explicitly; any other name is upper-cased at its first
            // letter and prefixed, so a name such as text becomes MessageEvent.Text.
            var gridResult = result.ToGridRequestResult(filter.GridOptions,
                item => new MessageLoggingEventModel(item.MessageEvent, item.EquipmentName, item.EquipmentInventoryNumber),
                fieldName => fieldName switch
                {
                    "equipmentName" => "EquipmentName",
                    "equipmentInventoryNumber" => "EquipmentInventoryNumber",
                    "startDate" => "MessageEvent.TimeStamp",
                    "endDate" => "MessageEvent.EndTimeStamp",
                    _ => "MessageEvent." + fieldName[0].ToString().ToUpper() + fieldName[1..]
                });

            return gridResult;
        }

        /// <summary>
        /// The service returns a total count and the page's models, which are copied into a grid
        /// result.
        /// </summary>
        [HttpPost("getProgramProcessingEventLoggingData")]
        public GridRequestResult<ProcessingProgramRecordModel> GetProgramProcessingEventLoggingData([FromBody] EventLogBaseGridFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var result = processingProgramDataService.GetProgramProcessingEventLoggingData(filter.ItemIds?.ToArray(), filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, filter.Channel, filter?.GridOptions, cancellationToken);
            return new GridRequestResult<ProcessingProgramRecordModel>
            {
                TotalCount = result.TotalCount,
                Data = result.LoggingModels.ToArray()
            };
        }

        /// <summary>
        /// Fits a regression to the values of the first indicator that has data of a numeric type,
        /// and returns fitted values over the original span plus an equal span after it. If no
        /// indicator qualifies, it throws NotSupportedException.
        /// </summary>
        [HttpPost("getTrendLine/{regressionType}/{order}")]
        public ActionResult GetTrendLine(FitType regressionType, int order, [FromBody] IndicatorsEventFilter filter, CancellationToken cancellationToken)
        {
            foreach (var indicatorId in filter.Indicators)
            {
                var indicator = indicatorDataService.Get(indicatorId);
                var data = indicatorContext.GetIndicatorData(indicator, filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, cancellationToken);
                // Only the first value's type is checked; an indicator with no data or a
                // non-numeric type is skipped, and the loop moves on to the next one.
                if (data.Count > 0 && IndicatorHelper.SupportMathOperations(data[0].ValueType))
                {
                    var first = data.First();
                    // x is the tick offset from the first sample times 0.00001. For example, one
                    // second later, 10,000,000 ticks, gives x = 100.
                    var xs = data.Select(t => (t.TimeStamp - first.TimeStamp).Ticks * 0.00001).ToArray();
                    var ys = data.Select(t => IndicatorSimpleModel.RoundIndicatorValue(t.Value)).ToArray();

                    // order is used only by the polynomial fit; any other type value throws
                    // NotSupportedException.
                    Func<double, double> fit = regressionType switch
                    {
                        FitType.Linear => FitFunction.LineFunc(xs, ys),
                        FitType.Exponential => FitFunction.ExponentialFunc(xs, ys),
                        FitType.Logarithmic => FitFunction.LogarithmFunc(xs, ys),
                        FitType.Polynomial => FitFunction.PolynomialFunc(xs, ys, order),
                        FitType.Power => FitFunction.PowerFunc(xs, ys),
                        FitType.ChooseBest => FitFunction.BestFit(xs, ys),
                        _ => throw new NotSupportedException()
                    };

                    // Appends a second run of points, shifted by the last x. For example, xs
                    // [0,100,300] gain [300,400,600], which extends the fitted line forward over
                    // the same length of time.
                    var addition = new double[xs.Length];
                    for (var i = 0; i < addition.Length; i++)
                    {
                        addition[i] = xs[i] + xs[^1];
                    }
                    xs = xs.Concat(addition).ToArray();
                    // The fit is evaluated at every x, original and appended.
                    var fx = FitFunction.Map(xs, fit);
                    var result = new List<Tuple<object, object, object>>();
                    var minDate = first.TimeStamp.Ticks;
                    for (var i = 0; i < xs.Length; i++)
                    {
                        // Reverses the scaling: x / 0.00001 plus the first sample's ticks, so x =
                        // 100 maps back to one second after the first sample.
                        var dateTicks = (long)(xs[i] / 0.00001 + minDate);
                        var date = new DateTime(dateTicks);
                        // Appended points have no measured value, so their third element is null;
                        // original points carry their rounded actual value.
                        if (i >= ys.Length)
                            result.Add(new Tuple<object, object, object>(date, fx[i], null));
                        else
                            result.Add(new Tuple<object, object, object>(date, fx[i], ys[i]));
                    }
                    return Ok(result);
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// The selected type numbers are cast to ProductLineLotStatus values, and null is passed
        /// for the fourth argument.
        /// </summary>
        [HttpPost("getProductionLineStatistic")]
        public Task<ActionResult<ProductLineStatisticModel[]>> GetProductionLineStatistic([FromBody] EventLogBaseFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = productLineStatisticService.GetLineStatistic(filter.ItemIds?.ToArray(),
                filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil,
                filter.SelectedTypes.Select(t => (ProductLineLotStatus)t).ToArray(),
                null,
                cancellationToken);
            return Task.FromResult<ActionResult<ProductLineStatisticModel[]>>(Ok(tableData));
        }

        /// <summary>
        /// Returns production-lot information with ten extra columns, each read from a field of the
        /// ScannedData state and shown under a translated name. The list order sets the column
        /// order given to the service.
        /// </summary>
        [HttpPost("getProductionLineLotInfo")]
        public Task<ActionResult<ProductLineStatisticModel[]>> GetProductionLineLotInfo([FromBody] ProductionLotFilter filter, CancellationToken cancellationToken)
        {
            var indicatorNames = new[]
            {
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "EngineSerial",
                    Name = localizer.Translate("engineSerial")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "EnginePart",
                    Name = localizer.Translate("enginePart")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "ClutchSerial",
                    Name = localizer.Translate("clutchSerial")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "ClutchPart",
                    Name = localizer.Translate("clutchPart")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "ClutchPrSerial",
                    Name = localizer.Translate("clutchPrSerial")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "ClutchPrPart",
                    Name = localizer.Translate("clutchPrPart")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "GearboxSerial",
                    Name = localizer.Translate("gearboxSerial")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "GearboxPart",
                    Name = localizer.Translate("gearboxPart")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "StarterSerial",
                    Name = localizer.Translate("starterSerial")
                },
                new IndicatorNamesInfo
                {
                    StateName = "ScannedData",
                    StateFieldName = "StarterPart",
                    Name = localizer.Translate("starterPart")
                }
            };
            // The filter is passed without ConvertSelf, together with the fixed column
            // descriptors.
            var tableData = productLineStatisticService.GetProductionLotInfo(filter, indicatorNames, cancellationToken);
            return Task.FromResult<ActionResult<ProductLineStatisticModel[]>>(Ok(tableData));
        }

        /// <summary>
        /// Passes DateTimeFrom and DateTimeUntil rather than the offset variants that most other
        /// actions use.
        /// </summary>
        [HttpPost("getProductionLineTotalStatistic")]
        public Task<ActionResult<ProductLineTotalStatisticModel[]>> GetProductionLineTotalStatistic([FromBody] EventLogBaseFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = productLineStatisticService.GetLineTotalStatistic(filter.ItemIds.ToArray(), filter.DateTimeFrom, filter.DateTimeUntil, cancellationToken);
            return Task.FromResult<ActionResult<ProductLineTotalStatisticModel[]>>(Ok(tableData));
        }

        /// <summary>
        /// Totals per product over the converted period, with null for the fourth argument.
        /// </summary>
        [HttpPost("getProductionLineTotalStatisticByProducts")]
        public Task<ActionResult<ProductLineTotalStatisticByProductModel[]>> GetProductionLineTotalStatisticByProducts([FromBody] EventLogBaseFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = productLineStatisticService.GetLineTotalStatisticByProducts(filter.ItemIds.ToArray(), filter.DateTimeFrom, filter.DateTimeUntil, null, cancellationToken);
            return Task.FromResult<ActionResult<ProductLineTotalStatisticByProductModel[]>>(Ok(tableData));
        }

        /// <summary>
        /// Time assessment for the given equipment, using the DateTime period fields.
        /// </summary>
        [HttpPost("getTimeAssessment")]
        public Task<ActionResult<TimeAssessmentModel[]>> GetTimeAssessment([FromBody] EventLogBaseFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = productLineStatisticService.GetTimeAssessment(filter.ItemIds.ToArray(), filter.DateTimeFrom, filter.DateTimeUntil, cancellationToken);
            return Task.FromResult<ActionResult<TimeAssessmentModel[]>>(Ok(tableData));
        }

        /// <summary>
        /// Forwards the equipment ids, the period, the shift selection and the period type to the
        /// per-request plan/actual service.
        /// </summary>
        [HttpPost("getPlanAndActualData")]
        public IReadOnlyList<PlanActualData> GetPlanAndActualData([FromBody] EventLogBaseFilter filter, [FromServices] PlanActualAnalyzeDataService planActualAnalyzeDataService)
        {
            return planActualAnalyzeDataService.GetPlanAndActualData(
                filter.ItemIds?.ToArray(),
                filter.DateTimeOffsetFrom,
                filter.DateTimeOffsetUntil,
                filter.Shifts,
                filter.PeriodType);
        }

        /// <summary>
        /// All services come from dependency injection and are stored as given; some actions also
        /// take further services per request through FromServices.
        /// </summary>
        public DashboardController(IDatabaseContext dbContext, EventLogDiagramManager manager, ICurrentUserProvider userProvider, DiagramCacheService diagramCacheService,
            ILocalizationService<LocalizationResources> localizer, ProductLineStatisticDataService productLineStatisticService, AssessmentTimeAnalytics assessmentService,
            ProcessingProgramAnalyticService processingProgramDataService, IScheduleAnalyticService scheduleAnalyticService, IIndicatorContext indicatorContext,
            IDashboardDataService dashboardDataService, IEquipmentDataService workCenterDataService, AnalyticMetricsManager analyticMetricsManager, IIndicatorDataService indicatorDataService,
            IDeviceDataService deviceDataService, ISecurityPermissionService securityPermissionService, OutputAnalyticsService outputAnalytics, OutputProductService outputProductService,
            OutputProductByIntervalsService outputProductByIntervalsService)
        {
            this.dbContext = dbContext;
            this.manager = manager;
            this.userProvider = userProvider;
            this.diagramCacheService = diagramCacheService;
            this.localizer = localizer;
            this.productLineStatisticService = productLineStatisticService;
            this.assessmentService = assessmentService;
            this.processingProgramDataService = processingProgramDataService;
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.indicatorContext = indicatorContext;
            this.dashboardDataService = dashboardDataService;
            this.workCenterDataService = workCenterDataService;
            this.analyticMetricsManager = analyticMetricsManager;
            this.indicatorDataService = indicatorDataService;
            this.deviceDataService = deviceDataService;
            this.securityPermissionService = securityPermissionService;
            this.outputAnalytics = outputAnalytics;
            this.outputProductService = outputProductService;
            this.outputProductByIntervalsService = outputProductByIntervalsService;
        }

        /// <summary>
        /// Monitoring data for the given equipment ids, from a per-request service.
        /// </summary>
        [HttpPost("getJobEquipmentMonitoringData")]
        public JobEquipmentMonitoringModel[] GetJobEquipmentMonitoringData([FromBody] long[] equipmentIds, [FromServices] JobEquipmentMonitoringService jobEquipmentMonitoringService)
        {
            return jobEquipmentMonitoringService.GetJobEquipmentMonitoringData(equipmentIds);
        }

        /// <summary>
        /// The equipment-based reason queries read EquipmentIds, and the department-based ones read
        /// DepartmentIds, both over the filter's start and end dates.
        /// </summary>
        [HttpPost("getJobSuspendReasonsByEquipments")]
        public ReasonData GetJobSuspendReasonsByEquipments([FromBody] EquipmentsWithPeriod filter, [FromServices] JobReasonsDataService jobReasonsDataService)
        {
            return jobReasonsDataService
                .GetJobSuspendReasonsByEquipments(filter.EquipmentIds, filter.StartDate, filter.EndDate);
        }

        /// <summary>
        /// Suspend reasons grouped by department for the filter's period.
        /// </summary>
        [HttpPost("getJobSuspendReasonsByDepartments")]
        public ReasonData GetJobSuspendReasonsByDepartments([FromBody] EquipmentsWithPeriod filter, [FromServices] JobReasonsDataService jobReasonsDataService)
        {
            return jobReasonsDataService
                .GetJobSuspendReasonsByDepartments(filter.DepartmentIds, filter.StartDate, filter.EndDate);
        }

        /// <summary>
        /// Overtime reasons for the given equipment over the period.
        /// </summary>
        [HttpPost("getJobOvertimeReasonsByEquipments")]
        public ReasonData GetJobOvertimeReasonsByEquipments([FromBody] EquipmentsWithPeriod filter, [FromServices] JobReasonsDataService jobReasonsDataService)
        {
            return jobReasonsDataService
                .GetJobOvertimeReasonsByEquipments(filter.EquipmentIds, filter.StartDate, filter.EndDate);
        }

        /// <summary>
        /// Overtime reasons by department, reading DepartmentIds.
        /// </summary>
        [HttpPost("getJobOvertimeReasonsByDepartments")]
        public ReasonData GetJobOvertimeReasonsByDepartments([FromBody] EquipmentsWithPeriod filter, [FromServices] JobReasonsDataService jobReasonsDataService)
        {
            return jobReasonsDataService
                .GetJobOvertimeReasonsByDepartments(filter.DepartmentIds, filter.StartDate, filter.EndDate);
        }

        /// <summary>
        /// Underproduction reasons for the given equipment over the period.
        /// </summary>
        [HttpPost("getJobUnderproductionReasonsByEquipments")]
        public ReasonData GetJobUnderproductionReasonsByEquipments([FromBody] EquipmentsWithPeriod filter, [FromServices] JobReasonsDataService jobReasonsDataService)
        {
            return jobReasonsDataService
                .GetJobUnderproductionReasonsByEquipments(filter.EquipmentIds, filter.StartDate, filter.EndDate);
        }

        /// <summary>
        /// Underproduction reasons by department for the period.
        /// </summary>
        [HttpPost("getJobUnderproductionReasonsByDepartments")]
        public ReasonData GetJobUnderproductionReasonsByDepartments([FromBody] EquipmentsWithPeriod filter, [FromServices] JobReasonsDataService jobReasonsDataService)
        {
            return jobReasonsDataService
                .GetJobUnderproductionReasonsByDepartments(filter.DepartmentIds, filter.StartDate, filter.EndDate);
        }

        /// <summary>
        /// Equipment loading totals for the converted period and the available ids.
        /// </summary>
        [HttpPost("getEquipmentLoadingData")]
        public Task<ActionResult<TotalEquipmentLoadingData>> GetEquipmentLoadingData([FromBody] EventLogBaseFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = analyticMetricsManager.GetEquipmentLoadingData(filter.ItemIds?.ToArray(), filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, cancellationToken);
            return Task.FromResult<ActionResult<TotalEquipmentLoadingData>>(Ok(tableData));
        }

        /// <summary>
        /// periodCount comes from the route; LastNPeriods defaults to 1 when the client sends none.
        /// </summary>
        [HttpPost("getReferenceBookUpdatingData/{periodCount}")]
        public Task<ActionResult<ReferenceBookUpdatingData>> GetReferenceBookUpdatingData(int periodCount, [FromBody] AnalyticFilter filter, CancellationToken cancellationToken)
        {
            var tableData = analyticMetricsManager.GetReferenceBookUpdatingData(filter.PeriodType, filter.LastNPeriods.GetValueOrDefault(1), filter.DateTimeFrom, filter.DateTimeUntil, periodCount);
            return Task.FromResult<ActionResult<ReferenceBookUpdatingData>>(Ok(tableData));
        }

        /// <summary>
        /// Served at getProcessingProgramMonitoringData; this C# name overloads the reference-book
        /// action and is told apart by its parameters.
        /// </summary>
        [HttpPost("getProcessingProgramMonitoringData")]
        public Task<ActionResult<ProcessingProgramMonitoringData>> GetReferenceBookUpdatingData([FromBody] EventLogBaseFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = analyticMetricsManager.GetProcessingProgramMonitoringData(filter.ItemIds?.ToArray(), filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil);
            return Task.FromResult<ActionResult<ProcessingProgramMonitoringData>>(Ok(tableData));
        }

        /// <summary>
        /// Monitoring-quality data for the converted period.
        /// </summary>
        [HttpPost("getMonitoringQualityData")]
        public Task<ActionResult<MonitoringQualityData>> GetMonitoringQualityData([FromBody] EventLogBaseFilter filter, CancellationToken cancellationToken)
        {
            filter.ConvertSelf(scheduleAnalyticService);
            var tableData = analyticMetricsManager.GetMonitoringQualityData(filter.ItemIds?.ToArray(), filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil);
            return Task.FromResult<ActionResult<MonitoringQualityData>>(Ok(tableData));
        }

        /// <summary>
        /// The time provider's current value is passed as the reference time for the monitoring
        /// snapshot.
        /// </summary>
        [HttpPost("getWorkCenterMonitoringInfo")]
        public WorkCenterMonitoringInfo[] GetWorkCenterMonitoringInfo([FromBody] long[] workCenterIds, [FromServices] WorkCenterMonitoringService workCenterMonitoringService, [FromServices] IDateTimeOffsetProvider timeProvider)
        {
            return workCenterMonitoringService.GetWorkCenterMonitoringInfo(workCenterIds, timeProvider.Now);}

        /// <summary>
        /// Same reference-time rule for the jobs view, using the filter given by the client.
        /// </summary>
        [HttpPost("getJobsMonitoringInfo")]
        public JobsMonitoringInfo[] GetJobsMonitoringInfo([FromBody] JobsMonitoringInfoFilter filter, [FromServices] WorkCenterMonitoringService workCenterMonitoringService, [FromServices] IDateTimeOffsetProvider timeProvider)
        {
            return workCenterMonitoringService.GetJobsMonitoringInfo(filter, timeProvider.Now);
        }
    }
}
