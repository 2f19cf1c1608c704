/*
 * Serves authenticated HTTP endpoints under api/Gantt that feed a Gantt chart with timeline
 * segments for a piece of equipment, an indicator or a job. Most POST actions follow one pattern.
 * They check the route id with the equipment service and return an empty array if that check
 * fails. Otherwise they call a data source bound for that action once per requested time period,
 * awaiting each call in turn and concatenating the results in period order. Batch summary actions
 * hand their whole request to the Gantt service, detail actions delegate a single id lookup, and
 * the schedule and threshold actions read the database context directly.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Immutable;
using Swashbuckle.AspNetCore.Annotations;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Orm.Model;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.DORSANEX.Exceptions;
using Lanlafen.Aldelin.Host.DORSANEX.Services;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Interfaces;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Microsoft.Extensions.Logging;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.DORSANEX.Localization;
using Microsoft.Extensions.Options;
using AutoMapper;
using DORSANEX.Core.Services;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using DORSANEX.Core.Cleaning;
using Microsoft.AspNetCore.Http;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics;
using Stateless;
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers.Analytics
{
    /// <summary>
    /// Контроллер для работы с диаграммой Ганта
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GanttController : Controller
    {

        /// <summary>
        /// Database session; in the code shown it is read only by the schedule and
        /// threshold-indicator actions, while every other action goes through a service or data
        /// source.
        /// </summary>
        readonly IDatabaseContext dbContext;
        /// <summary>
        /// Resolves a route id to an available equipment model. Most equipment-scoped actions call
        /// it first and answer with an empty array when it returns false, so unknown or unavailable
        /// equipment never reaches a data source through those actions.
        /// </summary>
        readonly IEquipmentDataService equipmentService;
        /// <summary>
        /// Target of the three batch summary actions, which forward their whole request body in a
        /// single call.
        /// </summary>
        readonly IGanttService ganttService;

        /// <summary>
        /// Source of the current time handed to the technology data source as the reference "now"
        /// for orders, cycles, operations and their detail lookups.
        /// </summary>
        readonly IDateTimeOffsetProvider timeProvider;
        readonly EventLogDiagramManager manager;


        /// <summary>
        /// Dependencies used by several actions arrive through the constructor. Data sources used
        /// by only one or a few actions are bound per action with [FromServices], so a request
        /// resolves just the data source its own action needs.
        /// </summary>
        public GanttController(
            IDatabaseContext dbContext,
            IEquipmentDataService equipmentService,
            IGanttService ganttService,
            IDateTimeOffsetProvider timeProvider,
            EventLogDiagramManager manager)
        {
            this.dbContext = dbContext;
            this.equipmentService = equipmentService;
            this.ganttService = ganttService;
            this.timeProvider = timeProvider;
            this.manager = manager;
        }


        /// <summary>
        /// Возвращает сводку состояний оборудования на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getEquipmentSummary/{equipmentId}")]
        public async Task<IReadOnlyList<EquipmentSummaryGanttSegment>> GetEquipmentSummary(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] EquipmentStatesWithDowntimeInfoGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Here the out value is an EquipmentIdent, and only its Id is used below. If the
            // equipment is unknown or unavailable, the caller gets an empty list rather than an
            // error status.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent workCenter))
            {
                return Array.Empty<EquipmentSummaryGanttSegment>();
            }
            var result = new List<EquipmentSummaryGanttSegment>();
            // Periods are queried one after another in request order. Results are appended without
            // sorting or merging, so the output keeps period order and any overlap between periods
            // is not removed here. An empty periods array yields an empty list without touching
            // the data source.
            foreach (var period in periods)
            {
                // The data source takes a set of equipment ids; the single-element array limits
                // each query to this one piece of equipment.
                var segments = await dataSource.GetEquipmentStatesAsync(
                new[] { workCenter.Id },
                period.Start,
                period.End,
                cancellationToken
                );
                result.AddRange(segments);
            }
            return result;
        }


        /// <summary>
        /// Возвращает состояния канала на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="channel"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getChannelStates/{equipmentId}/{channel}")]
        public async Task<IReadOnlyList<ChannelStateGanttSegment>> GetChannelStates(
            long equipmentId,
            int channel,
            [FromBody] TimePeriod[] periods,
            [FromServices] ChannelStatesGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Channel data is keyed by the equipment's driver identifier rather than its database
            // id, which is why an EquipmentThinModel is taken here instead of an EquipmentIdent.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentThinModel workCenter))
            {
                return Array.Empty<ChannelStateGanttSegment>();
            }
            var result = new List<ChannelStateGanttSegment>();
            foreach (var period in periods)
            {
                // The channel number from the route is forwarded unchanged for every period; the
                // controller applies no range check, so how an unknown channel behaves is up to
                // the data source.
                var segments = await dataSource.GetChannelStatesAsync(
                    workCenter.DriverIdentifier,
                    channel,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }
            return result;
        }


        /// <summary>
        /// Сводка по станкам с сегментами смен
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getExtendedWorkCenterSummary")]
        public async Task<GanttBatchExtendedSummaryDto[]> GetExtendedWorkCenterSummary(
            [FromBody] GanttBatchSummaryRequest request,
            CancellationToken cancellationToken
            )
        {
            // A null request short-circuits to an empty array without calling the service, so a
            // missing body produces an empty chart instead of a service-side failure.
            if (request == null)
            {
                return Array.Empty<GanttBatchExtendedSummaryDto>();
            }
            // Unlike the per-period actions, the whole batch request goes to the service in one
            // call and the array it returns is passed back as is.
            return await ganttService.GetExtendedWorkCenterSummaryAsync(request, cancellationToken);
        }

        /// <summary>
        /// Сводка по станкам с и типами покрытия
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getEquipmentGanttSummaryWithStateCoverTypes")]
        public async Task<GanttBatchSummaryDto[]> GetEquipmentGanttSummaryWithStateCoverTypes(
            [FromBody] GanttBatchSummaryRequest request,
            CancellationToken cancellationToken)
        {
            // Same null guard as the other batch actions: no request, no service call, empty
            // array.
            if (request == null)
            {
                return Array.Empty<GanttBatchSummaryDto>();
            }

            // Shares its request type with GetEquipmentStateCoverTypes but calls a different
            // service method; the route name, not the summary text, tells the two actions apart.
            return await ganttService.GetEquipmentSummaryWithStateCoverTypesAsync(request, cancellationToken);
        }

        /// <summary>
        /// Сводка по станкам с и типами покрытия
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getEquipmentStateCoverTypes")]
        public async Task<GanttBatchSummaryDto[]> GetEquipmentStateCoverTypes(
            [FromBody] GanttBatchSummaryRequest request,
            CancellationToken cancellationToken)
        {
            // Null guard identical to the action above.
            if (request == null)
            {
                return Array.Empty<GanttBatchSummaryDto>();
            }

            // Uses the same request type as the action above, but this is a separate service
            // method, so its results need not match.
            return await ganttService.GetEquipmentStateCoverTypesAsync(request, cancellationToken);
        }

        /// <summary>
        /// Возвращает сообщения об ошибках на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getErrorMessages/{equipmentId}")]
        public async Task<IReadOnlyList<ErrorMessageGanttSegment>> GetErrorMessages(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] ErrorMessagesGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Error messages, like channel states, are looked up by driver identifier, so the thin
            // model is requested rather than the id-only one.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentThinModel workCenter))
            {
                return Array.Empty<ErrorMessageGanttSegment>();
            }
            var result = new List<ErrorMessageGanttSegment>();
            foreach (var period in periods)
            {
                // No channel parameter here; each call covers the driver as a whole for one
                // period.
                var segments = await dataSource.GetErrorMessagesAsync(
                    workCenter.DriverIdentifier,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }
            return result;
        }


        /// <summary>
        /// Возвращает программы обработки на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="channel"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getProcessingPrograms/{equipmentId}/{channel}")]
        public async Task<IReadOnlyList<ProcessingProgramGanttSegment>> GetProcessingPrograms(
            long equipmentId,
            int channel,
            [FromBody] TimePeriod[] periods,
            [FromServices] ProcessingProgramGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Same availability gate as the other channel actions; failure yields an empty array.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentThinModel workCenter))
            {
                return Array.Empty<ProcessingProgramGanttSegment>();
            }

            var result = new List<ProcessingProgramGanttSegment>();
            foreach (var period in periods)
            {
                // Unlike the other channel actions, the whole thin model is passed rather than
                // only its driver identifier, so the data source can use any of its fields.
                var segments = await dataSource.GetProcessingProgramsAsync(
                    workCenter,
                    channel,
                    period.Start,
                    period.End,
                    cancellationToken
                    );

                result.AddRange(segments);
            }

            return result;
        }


        /// <summary>
        /// Возвращает использование режимов работы станка на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="channel"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getMachineModes/{equipmentId}/{channel}")]
        public async Task<IReadOnlyList<MachineModeGanttSegment>> GetMachineModes(
            long equipmentId,
            int channel,
            [FromBody] TimePeriod[] periods,
            [FromServices] MachineModesGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Machine modes are channel-specific and keyed by driver identifier, so the thin model
            // is resolved first.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentThinModel workCenter))
            {
                return Array.Empty<MachineModeGanttSegment>();
            }
            var result = new List<MachineModeGanttSegment>();
            foreach (var period in periods)
            {
                // One call per period with the route channel; segments are appended in period
                // order without merging across period borders.
                var segments = await dataSource.GetMachineModesAsync(
                    workCenter.DriverIdentifier,
                    channel,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }
            return result;
        }


        /// <summary>
        /// Возвращает подпрограммы на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="channel"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getSubprograms/{equipmentId}/{channel}")]
        public async Task<IReadOnlyList<SubprogramGanttSegment>> GetSubprograms(
            long equipmentId,
            int channel,
            [FromBody] TimePeriod[] periods,
            [FromServices] SubProgramsGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Same gate and same per-period loop as GetMachineModes, but against the subprogram
            // data source.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentThinModel workCenter))
            {
                return Array.Empty<SubprogramGanttSegment>();
            }
            var result = new List<SubprogramGanttSegment>();
            foreach (var period in periods)
            {
                // Each period is queried independently; a subprogram that spans two requested
                // periods may come back once for each.
                var segments = await dataSource.GetSubprogramsAsync(
                workCenter.DriverIdentifier,
                channel,
                period.Start,
                period.End,
                cancellationToken
                );
                result.AddRange(segments);
            }
            return result;
        }


        /// <summary>
        /// Возвращает заказы на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getOrders/{equipmentId}")]
        public async Task<IReadOnlyList<OrderGanttSegment>> GetOrders(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] ITechnologyGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Orders, cycles and operations all come from one ITechnologyGanttDataSource. Each of
            // them also needs the current time in addition to the period bounds.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<OrderGanttSegment>();
            }

            var result = new List<OrderGanttSegment>();
            foreach (var period in periods)
            {
                // timeProvider.Now is read again on each iteration, so with several periods each
                // call may receive a slightly later reference time than the one before.
                var segments = await dataSource.GetOrdersAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    timeProvider.Now,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }


        /// <summary>
        /// Возвращает жизненные циклы инструментов на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getCycles/{equipmentId}")]
        public async Task<IReadOnlyList<CycleGanttSegment>> GetCycles(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] ITechnologyGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Cycles use the equipment database id, not a driver identifier, so the id-only model
            // is enough.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<CycleGanttSegment>();
            }

            var result = new List<CycleGanttSegment>();
            foreach (var period in periods)
            {
                // Same data source and same per-iteration reference time as GetOrders; only the
                // segment kind differs.
                var segments = await dataSource.GetCyclesAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    timeProvider.Now,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }


        /// <summary>
        /// Возвращает операции на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getOperations/{equipmentId}")]
        public async Task<IReadOnlyList<OperationGanttSegment>> GetOperations(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] ITechnologyGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Operations follow the same gate as orders and cycles.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<OperationGanttSegment>();
            }

            var result = new List<OperationGanttSegment>();
            foreach (var period in periods)
            {
                // The current time is passed alongside the period bounds, as in the order and
                // cycle queries.
                var segments = await dataSource.GetOperationsAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    timeProvider.Now,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }



        /// <summary>
        /// Возвращает сегменты статусов сервера
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getServerStatuses/{equipmentId}")]
        public async Task<IReadOnlyList<ServerStatusGanttSegment>> GetServerStatuses(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] IServerStatusDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Server statuses are looked up per equipment id after the usual availability check.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<ServerStatusGanttSegment>();
            }

            var result = new List<ServerStatusGanttSegment>();
            foreach (var period in periods)
            {
                // No channel and no reference time; each call depends only on the equipment id and
                // the period bounds.
                var segments = await dataSource.GetServerStatusesAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    cancellationToken
                );
                result.AddRange(segments);
            }

            return result;
        }

        /// <summary>
        /// Returns schedule shift and break segments for each period. Unlike its neighbours, it
        /// does no equipment availability check and passes the route id straight to the schedule
        /// service.
        /// </summary>
        [HttpPost("getScheduleSegments/{equipmentId}")]
        public async Task<IReadOnlyList<ScheduleGanttSegment>> GetScheduleSegments(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] IScheduleAnalyticService scheduleAnalyticService,
            CancellationToken cancellationToken)
        {
            // All shift name ids are loaded once before the loop, so every period's filter asks
            // for every shift name and this query is not repeated per period. An empty ShiftName
            // table leaves each filter with an empty id array.
            var shiftNameIds = await dbContext.Session
                .Query
                .All<ShiftName>()
                .Select(x => x.Id)
                .ToArrayAsync(cancellationToken);

            // Local function closing over shiftNameIds that builds one filter per period. Its
            // flags request breaks inside shifts but not breaks between shifts, keep shifts that
            // merely overlap the period, and ask for no cutting at the current time or at shift
            // start and end.
            ScheduleFilter Filter(TimePeriod period)
            {
                return new ScheduleFilter
                {
                    Period = period,
                    ShiftNameIds = shiftNameIds,
                    IncludeBreaksBetweenShifts = false,
                    IncludeShiftBreaks = true,
                    IncludeOnlyShiftsThatStartOnPeriod = false,
                    CutByNow = false,
                    CutShiftsStart = false,
                    CutShiftsEnd = false
                };
            }

            var result = new List<ScheduleGanttSegment>();
            foreach (var period in periods)
            {
                var filter = Filter(period);
                // The schedule service gets the raw route id and the filter; each returned item
                // becomes exactly one Gantt segment.
                var items = await scheduleAnalyticService.GetScheduleSegmentsAsync(equipmentId, filter, cancellationToken);
                foreach (var item in items)
                {
                    // Id is the segment start expressed in ticks of 100 ns, so two items starting
                    // at the same instant share an Id; a start one second past the zero point
                    // gives Id 10,000,000. ShiftNameId and BreakNameId stay null when the item
                    // carries no shift or no break.
                    result.Add(new ScheduleGanttSegment
                    {
                        Id = item.Start.Ticks,
                        Start = item.Start,
                        End = item.End,
                        ShiftNameId = item.Shift?.ShiftNameId,
                        BreakNameId = item.Break?.BreakNameId
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Возвращает сегменты пороговых индикаторов 
        /// </summary>
        /// <param name="indicatorId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpGet("getThresholdIndicators/{indicatorId}")]
        public  Task<ThresholdIndicatorInfo[]> GetThresholdIndicators(
            long indicatorId,
            CancellationToken cancellationToken
            )
        {
            // Not async: the query task is returned directly. Lists the threshold indicators whose
            // parent is the given indicator and projects each to its id plus the descriptor's
            // colour and name. An unknown indicator, or one without thresholds, yields an empty
            // array.
            return dbContext
                .Session
                .Query
                .All<ThresholdIndicator>()
                .Where(x => x.Parent.Id == indicatorId)
                .Select(x => new ThresholdIndicatorInfo()
                {
                    Id = x.Id,
                    Color = x.ThresholdDescriptor.Color,
                    Name = x.ThresholdDescriptor.Name,
                })
                .ToArrayAsync(cancellationToken);
        }




        /// <summary>
        /// Возвращает записи проверки индикатора на участке
        /// </summary>
        /// <param name="indicatorId"></param>
        /// <param name="periods"></param>
        /// <param name="indicatorGanttDataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getIndicatorValidationRecords/{indicatorId}")]
        public async Task<IReadOnlyList<IndicatorValidationRecordGanttSegment>> GetIndicatorValidationRecords(
            long indicatorId,
            [FromBody] TimePeriod[] periods,
            [FromServices] IIndicatorGanttDataSource indicatorGanttDataSource,
            CancellationToken cancellationToken
         )
        {
            // No availability check: the indicator id goes straight to the data source for every
            // period, and records are appended in period order.
            var result = new List<IndicatorValidationRecordGanttSegment>();
            foreach (var period in periods)
            {

                // Awaited per period; an empty periods array returns an empty list without any
                // query.
                var indicatorValidationRecords = await indicatorGanttDataSource.GetValidationRecordsAsync(
                    indicatorId,
                    period.Start,
                    period.End,
                    cancellationToken
                );
                result.AddRange(indicatorValidationRecords);
            }
            return result;
        }


        /// <summary>
        /// Returns raw indicator points for each period. The indicator is resolved once through the
        /// data service, and that same object is handed to every period's call.
        /// </summary>
        [HttpPost("getIndicatorData/{indicatorId}")]
        public async Task<IReadOnlyList<IndicatorPoint>> GetIndicatorData(
            long indicatorId,
            [FromBody] TimePeriod[] periods,
            [FromServices] IIndicatorDataService indicatorDataService,
            [FromServices] IIndicatorGanttDataSource indicatorGanttDataSource,
            CancellationToken cancellationToken
            )
        {
            var indicator = indicatorDataService.Get(indicatorId);
            var result = new List<IndicatorPoint>();
            // Each TimePeriod is deconstructed into its start and end bounds.
            foreach (var (start, end) in periods)
            {
                // GetIndicatorData is called synchronously, so nothing is awaited between periods.
                // This check lets a cancelled request stop before the next period's query starts
                // instead of running through every period.
                cancellationToken.ThrowIfCancellationRequested();
                var points = indicatorGanttDataSource.GetIndicatorData(
                     indicator,
                     start,
                     end,
                     cancellationToken
                );
                // Points from all periods are concatenated in request order; nothing here sorts or
                // merges them.
                result.AddRange(points);
            }
            return result;
        }


        /// <summary>
        /// Detail for one order, looked up by order id with no equipment check. The current time is
        /// passed as the reference, as it is for the order segments.
        /// </summary>
        [HttpGet("getOrderDetails/{orderId}")]
        public Task<OrderGanttSegmentDetails> GetOrderDetails(
            long orderId,
            [FromServices] ITechnologyGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            return dataSource.GetOrderDetailsAsync(orderId, timeProvider.Now, cancellationToken);
        }


        /// <summary>
        /// Operation counterpart of GetOrderDetails: same data source, same reference time, no
        /// equipment check.
        /// </summary>
        [HttpGet("getOperationDetails/{operationId}")]
        public Task<OperationGanttSegmentDetails> GetOperationDetails(
            long operationId,
            [FromServices] ITechnologyGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            return dataSource.GetOperationDetailsAsync(operationId, timeProvider.Now, cancellationToken);
        }


        /// <summary>
        /// Возвращает талоны на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getTickets/{equipmentId}")]
        public async Task<IReadOnlyList<TicketGanttSegment>> GetTickets(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] TicketsGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Tickets follow the common pattern: availability gate, then one awaited query per
            // period.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<TicketGanttSegment>();
            }

            var result = new List<TicketGanttSegment>();
            foreach (var period in periods)
            {
                var segments = await dataSource.GetTicketsAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }

        /// <summary>
        /// Возвращает разметку мастеров на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getForemen/{equipmentId}")]
        public async Task<IReadOnlyList<ForemanGanttSegment>> GetForemen(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] ForemenGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Foremen are resolved per equipment id; failure of the availability check yields an
            // empty array.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<ForemanGanttSegment>();
            }

            var result = new List<ForemanGanttSegment>();
            foreach (var period in periods)
            {
                var segments = await dataSource.GetForemenAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }

        /// <summary>
        /// Возвращает разметку операторов на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getOperators/{equipmentId}")]
        public async Task<IReadOnlyList<OperatorGanttSegment>> GetOperators(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] OperatorsGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Operator segments use the same gate and loop; the data source method name is
            // singular, but it returns a list of segments per period.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<OperatorGanttSegment>();
            }

            var result = new List<OperatorGanttSegment>();
            foreach (var period in periods)
            {
                var segments = await dataSource.GetOperatorAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }

        /// <summary>
        /// Возвращает разметку заданий на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getJobs/{equipmentId}")]
        public async Task<IReadOnlyList<JobGanttSegment>> GetJobs(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] JobGantDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Job segments come from JobGantDataSource, the same data source GetOutput uses for
            // the output of a single job.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<JobGanttSegment>();
            }

            var result = new List<JobGanttSegment>();
            foreach (var period in periods)
            {
                // One query per period; jobs that cross a period border may appear in both
                // periods' results.
                var segments = await dataSource.GetJobSegmentsAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }


        /// <summary>
        /// Возвращает персональные смены на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getPersonalShifts/{equipmentId}")]
        public async Task<IReadOnlyList<PersonalShiftGanttSegment>> GetPersonalShifts(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] PersonalShiftsGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Personal shifts are fetched per equipment id after the availability check.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent equipment))
            {
                return Array.Empty<PersonalShiftGanttSegment>();
            }

            var result = new List<PersonalShiftGanttSegment>();
            foreach (var period in periods)
            {
                var segments = await dataSource.GetPersonalShiftsAsync(
                    equipment.Id,
                    period.Start,
                    period.End,
                    cancellationToken
                    );
                result.AddRange(segments);
            }

            return result;
        }



        /// <summary>
        /// Возвращает выгрузку по заданию
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getJobOutput/{jobId}")]
        public Task<OutputGanttSegment[]> GetOutput(
            long jobId,
            [FromServices] JobGantDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // POST route with no body. Output for one job comes straight from the data source with
            // no equipment check, and the task is returned without awaiting.
            return dataSource.GetOutputForJobAsync(jobId, cancellationToken);
        }

        /// <summary>
        /// Возвращает детали о задании
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getJobDetail/{jobId}")]
        public Task<JobDetailGanttSegment> GetJobDetail(
            long jobId,
            [FromServices] JobDetailGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Job detail comes from a separate data source from the job segments; the id is not
            // checked against any equipment.
            return dataSource.GetJobDetailAsync(jobId, cancellationToken);
        }


        /// <summary>
        /// Возвращает загрузки управляющих программ на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="channel"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getProgramUploads/{equipmentId}/{channel}")]
        public async Task<IReadOnlyList<UploadProgramGanttSegment>> GetProgramUploads(
            long equipmentId,
            int channel,
            [FromBody] TimePeriod[] periods,
            [FromServices] ProgramUploadsGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // The availability check only gates the call. The data source then receives the raw
            // route equipmentId, not a field of workCenter.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentThinModel workCenter))
            {
                return Array.Empty<UploadProgramGanttSegment>();
            }


            var result = new List<UploadProgramGanttSegment>();
            foreach (var period in periods)
            {
                // Returns raw control-program event records. AddRange enumerates the Select at
                // once, so each record is wrapped in an UploadProgramGanttSegment before the next
                // period is queried.
                var records = await dataSource.GetControlProgramEventRecordsAsync(equipmentId, channel, period.Start, period.End, cancellationToken);
                result.AddRange(records.Select(r =>
                {
                    return new UploadProgramGanttSegment(r);
                }));
            }

            return result;
        }

        /// <summary>
        /// Возвращает сигналы на участке
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getSignals/{equipmentId}")]
        public async Task<IReadOnlyList<SignalGanttSegment>> GetSignals(
            long equipmentId,
            [FromBody] TimePeriod[] periods,
            [FromServices] SignalRecordsGanttDataSource dataSource,
            CancellationToken cancellationToken
            )
        {
            // Gate only: the resolved workCenter is not used afterwards, and the route id is what
            // reaches the data source.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent workCenter))
            {
                return Array.Empty<SignalGanttSegment>();
            }

            var result = new List<SignalGanttSegment>();
            foreach (var period in periods)
            {
                // Signal records are converted one by one into SignalGanttSegment instances as
                // AddRange enumerates them.
                var records = await dataSource.GetSignalRecordsAsync(equipmentId, period.Start, period.End, cancellationToken);
                result.AddRange(records.Select(r =>
                {
                    return new SignalGanttSegment(r);
                }));
            }

            return result;
        }

        /// <summary>
        /// Возвращает выгрузки по оборудованию
        /// </summary>
        /// <param name="workCenterId"></param>
        /// <param name="periods"></param>
        /// <param name="jobTimelineDataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getJobOutputs/{workCenterId}")]
        public async Task<IReadOnlyList<JobOutputGanttSegment>> GetJobOutputs(
            long workCenterId,
            [FromBody] TimePeriod[] periods,
            [FromServices] JobTimelineDataSource jobTimelineDataSource,
            CancellationToken cancellationToken
            )
        {
            // The route parameter here is named workCenterId but goes through the same equipment
            // availability check as equipmentId elsewhere.
            if (!equipmentService.TryGetAvailableEquipment(workCenterId, out EquipmentIdent workCenter))
            {
                return Array.Empty<JobOutputGanttSegment>();
            }

            var result = new List<JobOutputGanttSegment>();
            foreach (var period in periods)
            {
                // Passes the raw route id and appends the output segments for each period in
                // request order.
                var outputs = await jobTimelineDataSource.GetOutputForEquipmentAsync(workCenterId, period.Start, period.End, cancellationToken);
                result.AddRange(outputs);
            }

            return result;
        }

        /// <summary>
        /// Возвращает сегменты нарядов
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="channel"></param>
        /// <param name="periods"></param>
        /// <param name="dataSource"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("getProductRelease/{equipmentId}/{channel}")]
        public async Task<IReadOnlyList<OutputGanttSegment>> GetProductRelease(
            long equipmentId,
            int channel,
            [FromBody] TimePeriod[] periods,
            [FromServices] ProductReleaseGanttDataSource dataSource,
            CancellationToken cancellationToken
        )
        {
            // Product release returns OutputGanttSegment, the same segment type as GetOutput, but
            // is queried per equipment, channel and period rather than per job.
            if (!equipmentService.TryGetAvailableEquipment(equipmentId, out EquipmentIdent workCenter))
            {
                return Array.Empty<OutputGanttSegment>();
            }

            var result = new List<OutputGanttSegment>();
            foreach (var period in periods)
            {
                // The route equipmentId and channel are forwarded as given; the resolved
                // workCenter only decides whether the call happens at all.
                var segments = await dataSource.GetProductReleaseAsync(
                    equipmentId,
                    channel,
                    period.Start,
                    period.End,
                    cancellationToken
                );
                result.AddRange(segments);
            }
            return result;
        }
    }
}
