/*
 * Serves equipment event-log reports: output, control program statistics, downtime reasons,
 * messages, machine states, NC program events, indicator values, and a per-channel maintenance
 * summary. Most public methods first ask the equipment data service which of the filter's
 * equipment ids are available, then read data for each one. Data comes from ORM queries through
 * Query.All, from the event source, or from the record contexts. The five record contexts are
 * built once in the constructor on one diagram cache service and time provider, and every method
 * that needs them shares them. The maintenance summary chains segment lists, the grouping helper
 * and the duration formatter into one result row per equipment channel.
 */
using System.Linq.Expressions;
using System.Reactive.Linq;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Services;
using Newtonsoft.Json;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.EventManager;
using ProductionConfirmRecordModel = Lanlafen.Aldelin.Host.DORSANEX.ProductionConfirmRecordModel;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class EventLogDiagramManager
    {
        private readonly ControlProgramDataService controlProgramDataService;
        /// <summary>
        /// Supplies the running maintenance periods that the maintenance summary cuts out of
        /// machine state and program time.
        /// </summary>
        private readonly IJobService operatorEquipmentJobService;
        private readonly IProductionConfirmDataService productionConfirmService;
        /// <summary>
        /// Looked up by FillProductInfo to attach product name, product code and technology version
        /// to NC program event models.
        /// </summary>
        private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;
        private readonly MachineStateDataService machineStateService;
        private readonly IEquipmentDataService equipmentDataService;
        private readonly IProcessingProgramRecordService processingProgramService;
        private readonly IEventSource eventSource;
        private readonly IIndicatorDataService indicatorDataService;
        private readonly IDeviceDataService deviceDataService;
        private readonly IIndicatorContext indicatorContext;
        /// <summary>
        /// Source of "now" for open-ended records; the methods read it instead of the system clock.
        /// </summary>
        private readonly IDateTimeOffsetProvider timeProvider;

        /// <summary>
        /// Every record context is created by the constructor, but each stays settable, so a caller
        /// can swap one after construction.
        /// </summary>
        public EquipmentStateRecordContext EquipmentStateRecordContext { get; set; }

        public MachineStateRecordContext MachineStateRecordContext { get; set; }

        public ProcessingProgramRecordContext ProcessingProgramRecordContext { get; set; }

        public MessageEventContext MessageEventContext { get; set; }

        public MachineModeRecordContext MachineModeRecordContext { get; set; }

        /// <summary>
        /// Collects production confirmations for the main channel of each available equipment
        /// within the filter window. Each confirmation is tagged with the equipment name and its
        /// enterprise path.
        /// </summary>
        public IEnumerable<AnalysisOfOutputRecord> GetAnalysisOfOutputRecords(EventLogBaseFilter filter)
        {
            var records = new List<AnalysisOfOutputRecord>();
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentWithPath>(filter
                .ItemIds?.ToArray()).ToArray();
            foreach (var equipment in equipments)
            {
                // Equipment that cannot be resolved as a main-channel model is skipped silently,
                // so it adds no rows.
                if (equipmentDataService.TryGetAvailableEquipment<EquipmentMainChannelModel>(equipment.Id,
                    out var equipmentMainChannel))
                {
                    var channel = equipmentMainChannel.MainChannel;
                    // Only confirmations with a positive quantity become output records, so zero
                    // or negative confirmations never reach the report.
                    records.AddRange(productionConfirmService
                        .Get(equipment.Id, channel, filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil)
                        .Where(r => r.Quantity > 0)
                        .Select(m => new AnalysisOfOutputRecord(equipment.Name, equipment.EnterprisePath, m)));
                }
            }
            
            return records;
        }

        /// <summary>
        /// Builds one grid page of control program statistics for a single equipment channel. Work
        /// runs synchronously and the finished result is wrapped in a completed task. When the
        /// equipment is missing or unavailable, or has no matching channel device, the page is
        /// empty with a total count of zero.
        /// </summary>
        public Task<GridRequestResult<ControlProgramStatisticInfo>> GetControlProgramStatisticsDataAsync(EventLogBaseFilter filter, CancellationToken cancellationToken = default)
        {
            var gridFilter = filter as EventLogBaseGridFilter;
            if (gridFilter == null) throw new ArgumentException(nameof(gridFilter));
            var list = new List<ControlProgramStatisticInfo>();
            int count = 0;
            if (filter.EquipmentId.HasValue && equipmentDataService.IsAvailableEquipment(filter.EquipmentId.Value))
            {
                // Single is reached only after IsAvailableEquipment has passed, so this expects
                // exactly one equipment row with that id.
                var workCenterData = Query.All<Equipment>()
                    .Where(x => x.Id == filter.EquipmentId.Value)
                    .Select(x => new{
                        x.Id,
                        x.DriverIdentifier,
                        x.MainChannel,
                        x.ParseNcDataType
                    }).Single();
                
                // With no channel in the filter, the equipment's main channel is used for both the
                // device lookup and the program record query.
                int channel = filter.Channel ?? workCenterData.MainChannel;
                    
                var device = deviceDataService.GetEquipmentDevices(workCenterData.Id)
                    .FirstOrDefault(d => d.Class == DriverDeviceClass.Channel && d.Identifier == channel);
                if (device != null)
                {
                   cancellationToken.ThrowIfCancellationRequested();
                    // Selects program records that overlap the window at all, not only those that
                    // fall inside it. A record from 07:00 to 09:00 against a window of 08:00 to
                    // 16:00 is included, and so is a record that is still open.
                    var result = Query.All<ProcessingProgramRecord>()
                        .Where(r => r.DriverIdentifier == workCenterData.DriverIdentifier)
                        .Where(r => r.Number == channel)
                        .Where(r => r.StartDate < gridFilter.DateTimeOffsetUntil &&
                                    (r.EndDate == null || r.EndDate > gridFilter.DateTimeOffsetFrom));
                   
                    var options = gridFilter.GridOptions.ToFilterOptions(typeof(ProcessingProgramRecord));
                    // The total is counted before the grid options are applied, so it reflects
                    // every matching record, while the loop below only sees the requested page.
                    count = result.Count();
                    // When no such indicator exists for the channel device, no feed statistics are
                    // computed and the feed fields stay unset.
                    var feedRateOverrideIndicator = indicatorDataService.GetFor(workCenterData.Id,
                        "Feedrate override", "Feedrate override, %", device);
                    foreach (var programRecord in result.Options(options).ToArray())
                    {
                        // Feed override statistics are computed only over the program's working
                        // segments, not over its whole start-to-end span.
                        var segments = processingProgramService.GetWorkingSegments(programRecord);
                        var feedRateStat = feedRateOverrideIndicator != null
                            ? indicatorContext.GetIndicatorStatisticInfo(feedRateOverrideIndicator, segments,
                                cancellationToken)
                            : null;
                        var controlProgram = new ControlProgramStatisticInfo()
                        {
                            Id = programRecord.Id,
                            MainProgram = workCenterData.ParseNcDataType == ParseNcDataType.SinumerikRead &&
                                          !string.IsNullOrWhiteSpace(programRecord.ControlProgramTag)
                                ? programRecord.ControlProgramTag
                                : programRecord.MainProgram,
                            StartDate = programRecord.StartDate,
                            EndDate = programRecord.EndDate,
                            FinalStatus = programRecord.FinalStatus,
                            TotalTime = programRecord.TotalTime,
                            MachineTime = programRecord.MachineTime,
                            AssessmentTime = programRecord.AssessmentTime,
                            DownTime = programRecord.TotalTime.HasValue && programRecord.MachineTime.HasValue &&
                                       programRecord.TotalTime >= programRecord.MachineTime
                                ? programRecord.TotalTime - programRecord.MachineTime
                                : null,
                        };
                        if (feedRateStat != null)
                        {
                            controlProgram.MaxFeedRate = feedRateStat.MaxValue;
                            controlProgram.MinFeedRate = feedRateStat.MinValue;
                            controlProgram.AvgFeedRate = feedRateStat.AvgValue;
                            // A stored assessment time wins. Only a missing one is estimated from
                            // machine time scaled by the average feed override percentage.
                            if (controlProgram.AssessmentTime == null && controlProgram.MachineTime != null)
                            {
                                // Example: machine time 2 h and average override 80 give 2 h × 80
                                // / 100 = 1 h 36 min. The tick product is cast back to long.
                                var ticks = (long)(controlProgram.MachineTime.Value.Ticks * feedRateStat.AvgValue / 100);
                                controlProgram.AssessmentTime = new TimeSpan(ticks);
                            }
                        }
                        list.Add(controlProgram);
                    }
                }
            }
            return Task.FromResult(new GridRequestResult<ControlProgramStatisticInfo>
            {
                TotalCount = count,
                Data = list.ToArray()
            });
        }

        /// <summary>
        /// Builds a deferred query of downtime reasons for the available equipment, narrowed by the
        /// filter's window, categories, statuses, stop classes and minimum duration. All conditions
        /// combine with AND. An empty or null list means no restriction on that field.
        /// </summary>
        public IQueryable<DowntimeReason> GetEquipmentDowntimeReasonQuery(EventLogBaseFilter filter, CancellationToken cancellationToken = default)
        {
            // Read once, so every open reason in the minimum-duration test is measured up to the
            // same instant.
            var utcNow = timeProvider.Now;
            var downtimeFilter = filter as EquipmentDowntimeDataFilter;
            if (downtimeFilter == null)
                throw new ArgumentNullException(nameof(downtimeFilter));
            // The overlap test keeps reasons that start before the window ends and are either open
            // or end after it starts. Only reasons that match the downtime-state predicate from
            // DowntimeReasonService are kept.
            var query = Query.All<DowntimeReason>()
                .Where(c => c.StartDate < downtimeFilter.DateTimeOffsetUntil && (c.EndDate == null || c.EndDate > downtimeFilter.DateTimeOffsetFrom))
                .Where(DowntimeReasonService.IsReasonInDowntimeStatePredicate).AsQueryable();
            // Cancellation is only checked between query-building steps. The query itself runs
            // later, when the caller enumerates it.
            cancellationToken.ThrowIfCancellationRequested();
            
            var equipmentIdList = equipmentDataService.GetAvailableEquipments<EquipmentIdent>(filter.ItemIds?.ToArray()).Select(eq => eq.Id).ToArray();
            // When no equipment is available, no reason is left.
            query = query.Where(c => equipmentIdList.Contains(c.DowntimeInfo.Record.Equipment.Id));
            
            cancellationToken.ThrowIfCancellationRequested();
            
            if (downtimeFilter.DowntimeTypes != null && downtimeFilter.DowntimeTypes.Any())
            {
                // The categories are copied into a concrete list that the query predicate then
                // closes over.
                var categories = new List<DowntimeCategory>();
                foreach (var item in downtimeFilter.DowntimeTypes)
                {
                    categories.Add(item);
                }
                query = query.Where(c => categories.Contains(c.Reason.ReasonCategory));
            }
            
            if (downtimeFilter.DowntimeStatuses != null && downtimeFilter.DowntimeStatuses.Any())
            {
                query = query.Where(c => downtimeFilter.DowntimeStatuses.Contains(c.Status));
            }
            cancellationToken.ThrowIfCancellationRequested();
            
            if (downtimeFilter.DowntimeStopClasses != null && downtimeFilter.DowntimeStopClasses.Any())
            {
                query = query.Where(c => downtimeFilter.DowntimeStopClasses.Contains(c.DowntimeInfo.StopClass));
            }

            // Open reasons count their duration up to the captured now. For example, a reason that
            // started at 10:00, with now at 10:20 and a minimum of 15 min, passes.
            if (downtimeFilter.MinDuration.HasValue)
            {
                query = query.Where(r => (r.EndDate ?? utcNow) - r.StartDate >=
                                         downtimeFilter.MinDuration.Value);
            }
            return query;
        }

        /// <summary>
        /// For each requested equipment, returns the metatags of the program download tied to the
        /// newest NC program event on the chosen channel. Any unavailable or missing equipment id
        /// throws EquipmentNotFoundException, which aborts the whole call.
        /// </summary>
        public IEnumerable<MetatagModel> GetProcessingProgramMetatagInfo(EventLogBaseFilter filter)
        {
            var list = new List<MetatagModel>();
            foreach (var equipmentId in filter.ItemIds)
            {
                if (!equipmentDataService.IsAvailableEquipment(equipmentId))
                    throw new EquipmentNotFoundException();
                var equipment = Query.SingleOrDefault<Equipment>(equipmentId);
                if (equipment is null)
                    throw new EquipmentNotFoundException();
                
                var channel = filter.Channel ?? equipment.MainChannel;
                
                // Takes the newest program event by timestamp. Its driver state identifier is the
                // link to the download record.
                var programEvent = Query.All<NCProgramEvent>()
                    .Where(e => e.DriverIdentifier == equipment.DriverIdentifier)
                    .Where(e => e.Number == channel)
                    .OrderByDescending(e => e.TimeStamp)
                    .FirstOrDefault();

                if (programEvent is not null)
                {
                    // The newest download record for that driver state supplies the metatags. When
                    // there is no such record, this equipment contributes nothing.
                    var programRecord = Query.All<DownloadProgramRecord>()
                        .Where(x => x.DriverStateIdentifier == programEvent.DriverStateIdentifier)
                        .OrderByDescending(x => x.Timestamp)
                        .FirstOrDefault();

                    if (programRecord is not null)
                    {
                        var query = Query.All<ProgramMetatagRecord>()
                            .Where(x => x.Record.Id == programRecord.Id);
                                                
                        // A count of zero means no limit; any other value caps how many metatags
                        // this equipment contributes.
                        if (filter.Count != 0)
                        {
                            query = query.Take(filter.Count);
                        }
                        
                        list.AddRange(query.Select(x => new MetatagModel
                        {
                            Code = x.Code,
                            Value = x.Value,
                        }));
                    }
                }
            }

            return list;
        }
        
        /// <summary>
        /// Returns one entry per available equipment, each holding its message events newest first,
        /// optionally narrowed to the devices of one channel and capped by the filter count. An
        /// equipment with no messages still gets an entry with an empty event list.
        /// </summary>
        public IEnumerable<EquipmentErrorLoggingInfo> GetEquipmentErrorLoggingInfo(EventLogBaseFilter filter)
        {
            var list = new List<EquipmentErrorLoggingInfo>();
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentMainChannelModel>(filter
                .ItemIds?.ToArray()).ToArray();
            foreach (var equipment in equipments)
            {
                var data = new EquipmentErrorLoggingInfo
                {
                    Id = equipment.Id,
                    Name = equipment.Name,
                };
                // The entry is added before its events are filled, so it stays in the result even
                // if no messages match.
                list.Add(data);

                var query = Query.All<MessageEvent>()
                    .Where(e => e.DriverIdentifier == equipment.DriverIdentifier);
                    
                if (filter.Channel.HasValue)
                {
                    // Resolves the channel's device and its devices so that only messages raised
                    // by those devices are kept.
                    var channelDevice = deviceDataService.GetEquipmentDevices(equipment.Id)
                        .FirstOrDefault(d => d.Class == DriverDeviceClass.Channel && d.Identifier == filter.Channel.Value);
                    var deviceList = deviceDataService.GetDevices(channelDevice);
                    // The main channel also takes the equipment's parent devices that sit outside
                    // any channel. Messages from equipment-level devices therefore show up only
                    // under the main channel.
                    if (equipment.MainChannel == filter.Channel.Value)
                    {
                        deviceList =
                            deviceList.Concat(
                                deviceDataService.GetAllParentDevicesWithoutChannels(channelDevice)).ToArray();
                    }
                    // A null expression from the message context leaves the query unrestricted by
                    // device.
                    var exp = this.MessageEventContext.GetDeviceFilterExpression(deviceList);
                    if (exp != null)
                    {
                        query = query.Where(exp);
                    }
                }


                // Taking the newest events first keeps the limit on the most recent messages. For
                // example, a count of 5 yields the five latest.
                if (filter.Count != 0)
                {
                    query = query
                        .OrderByDescending(e => e.TimeStamp)
                        .Take(filter.Count);
                }
                
                // The order is applied again so that the unlimited case is also returned newest
                // first.
                query = query
                    .OrderByDescending(e => e.TimeStamp);
                foreach (var message in query)
                {
                    // The query only yields MessageEvent rows, which GetEventLogBaseModel maps to
                    // MessageEventModel, so the cast matches.
                    var eventModel = GetEventLogBaseModel(message);
                    data.LoggingEvents.Add((MessageEventModel) eventModel);
                }
            }

            return list;
        }

        /// <summary>
        /// Gives each available equipment its machine state event, taken as the last one the event
        /// source yields for its driver. When the source has none, the entry keeps a null event.
        /// </summary>
        public IEnumerable<EquipmentMachineStateInfo> GetEquipmentMachineStateEvents(EventLogBaseFilter filter)
        {
            var list = new List<EquipmentMachineStateInfo>();
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(filter
                .ItemIds?.ToArray()).ToArray();
            foreach (var equipment in equipments)
            {
                var data = new EquipmentMachineStateInfo()
                {
                    Id = equipment.Id,
                    Name = equipment.Name,
                };
                list.Add(data);
                var message = eventSource.PreviousEventsOf<MachineStateEventInfo>()
                    .WithDriverId(equipment.DriverIdentifier)
                    .LastOrDefault();
                if (message != null)
                {
                    // The event model is built from the message fields, with the equipment id from
                    // the loop and a null value in the sixth argument.
                    data.MachineStateEvent = new MachineStateEventModel(equipment.Id,
                        message.DriverIdentifier, message.DriverStateIdentifier, message.Number,
                        message.TimeStamp, null, message.Type);
                }
            }

            return list;
        }

        /// <summary>
        /// Reports each available equipment's current summary state, taken from state records
        /// covering the single instant now, together with its enterprise path.
        /// </summary>
        public IEnumerable<EquipmentWithNameStateRecordModel> GetEquipmentCurrentSummaryStates(
            EventLogBaseFilter filter)
        {
            var now = timeProvider.Now;
            var list = new List<EquipmentWithNameStateRecordModel>();
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentWithPath>(filter
                .ItemIds?.ToArray()).ToArray();
            foreach (var equipment in equipments)
            {
                var equipmentId = equipment.Id;
                var equipmentName = equipment.Name;
                // Passing now as both bounds asks the context for records active at that instant.
                // The one with the latest start date is used.
                var records = this.EquipmentStateRecordContext
                    .GetModelRecords(equipmentId, now, now)
                    .OrderByDescending(c => c.StartDate);
                var record = records.FirstOrDefault();
                // Equipment with no current record still appears, through the model built from
                // just its id and name.
                var data = record == null
                    ? new EquipmentWithNameStateRecordModel(equipmentId, equipmentName)
                    : new EquipmentWithNameStateRecordModel(record, equipmentName);
                data.AggregateDepartmentName = equipment.EnterprisePath;
                list.Add(data);
            }

            return list;
        }
        

        /// <summary>
        /// Lists NC program events per available equipment on the chosen or main channel, newest
        /// first and optionally capped by count, with product information attached to each event.
        /// </summary>
        public IEnumerable<EquipmentProgramLoggingInfo> GetEquipmentProgramLoggingInfo(EventLogBaseFilter filter)
        {
            var list = new List<EquipmentProgramLoggingInfo>();
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentMainChannelModel>(filter.ItemIds?.ToArray()).ToArray();
            foreach (var equipment in equipments)
            {
                var channel = filter.Channel ?? equipment.MainChannel;
                var data = new EquipmentProgramLoggingInfo
                {
                    Id = equipment.Id,
                    Name = equipment.Name,
                };
                list.Add(data);
                IQueryable<NCProgramEvent> query = Query.All<NCProgramEvent>()
                    .Where(e => e.DriverIdentifier == equipment.DriverIdentifier && e.Number == channel);

                // As with messages, the limit keeps the newest events, and the later ordering also
                // sorts the unlimited case.
                if (filter.Count != 0)
                {
                    query = query
                        .OrderByDescending(e => e.TimeStamp)
                        .Take(filter.Count);
                }
                
                query = query
                    .OrderByDescending(e => e.TimeStamp);
                
                foreach (var nCProgramEvent in query)
                {
                    var eventModel = new ProcessingProgramEventModel(nCProgramEvent);
                    // Product data is resolved for each event by equipment, channel number and
                    // main program.
                    FillProductInfo(eventModel, equipment.Id);
                    data.ProcessingProgramEvents.Add(eventModel);
                }
            }

            return list;
        }

        /// <summary>
        /// Like the program logging list, but keeps only the single newest NC program event per
        /// equipment. An equipment with no events keeps a null event.
        /// </summary>
        public IEnumerable<EquipmentProgramProcessingInfo> GetEquipmentProgramProcessingInfo(EventLogBaseFilter filter)
        {
            var list = new List<EquipmentProgramProcessingInfo>();
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentMainChannelModel>(filter
                .ItemIds?.ToArray()).ToArray();
            foreach (var equipment in equipments)
            {
                var channel = filter.Channel ?? equipment.MainChannel;
                var data = new EquipmentProgramProcessingInfo
                {
                    Id = equipment.Id,
                    Name = equipment.Name,
                };
                list.Add(data);
                var nCProgramEvent = Query.All<NCProgramEvent>()
                    .Where(e => e.DriverIdentifier == equipment.DriverIdentifier)
                    .Where(e => e.Number == channel)
                    .OrderByDescending(e => e.TimeStamp)
                    .FirstOrDefault();
                if (nCProgramEvent != null)
                {
                    data.ProcessingProgramEvent = new ProcessingProgramEventModel(nCProgramEvent);
                    FillProductInfo(data.ProcessingProgramEvent, equipment.Id);
                }
            }

            return list;
        }
        
        /// <summary>
        /// Collects message events within the window. A non-empty item id list selects all of its
        /// available equipment; a null or empty list falls back to the single EquipmentId.
        /// </summary>
        public List<MessageEventModel> GetErrorMessageEvents(EventLogBaseFilter filter)
        {
            var listByTimestamp = new List<MessageEventModel>();
            if (filter.ItemIds?.Count > 0)
            {
                var equipments = equipmentDataService.GetAvailableEquipments<EquipmentMainChannelModel>(filter
                    .ItemIds?.ToArray()).ToArray();
                foreach (var equipment in equipments)
                {
                    listByTimestamp.AddRange(this.MessageEventContext.GetModelRecords(equipment.DriverIdentifier,filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil));
                }
            }
            else
            {
                // An unavailable fallback equipment leaves the result empty instead of throwing.
                if (equipmentDataService.TryGetAvailableEquipment<EquipmentMainChannelModel>(filter.EquipmentId,
                    out var equipment))
                {
                    listByTimestamp.AddRange(this.MessageEventContext.GetModelRecords(equipment.DriverIdentifier,filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil));
                }
            }

            return listByTimestamp;
        }

        /// <summary>
        /// Same window query as GetErrorMessageEvents over the item ids, with each message tagged
        /// by equipment name and inventory number.
        /// </summary>
        public List<MessageLoggingEventModel> GetErrorMessageEventsByEquipments(EventLogBaseFilter filter)
        {
            var list = new List<MessageLoggingEventModel>();
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentInventoryNumberModel>(filter
                .ItemIds?.ToArray()).ToArray();
            foreach (var equipment in equipments)
            {
                list.AddRange(this.MessageEventContext.GetModelRecords(equipment.DriverIdentifier,filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil).Select(m => new MessageLoggingEventModel(m, equipment.Name, equipment.InventoryNumber)));
            }

            return list;
        }
        
        /// <summary>
        /// Flattens the values of each indicator listed in the filter over the window into rows
        /// tagged with the indicator id and name. The filter has to be an IndicatorsEventFilter.
        /// </summary>
        public List<IndicatorDataInfo> GetIndicatorListData(EventLogBaseFilter filter, CancellationToken cancellationToken = default)
        {
            var indicatorsFilter = filter as IndicatorsEventFilter;
            var result = new List<IndicatorDataInfo>();
            foreach (var id in indicatorsFilter.Indicators)
            {
                var indicator = indicatorDataService.Get(id);
                result.AddRange(
                    this.indicatorContext.GetIndicatorData(indicator, filter.DateTimeOffsetFrom,
                        filter.DateTimeOffsetUntil, cancellationToken)
                        .Select(i => new IndicatorDataInfo()
                        {
                            Id = id,
                            Name = indicator.Name,
                            DateTime = i.TimeStamp,
                            Value = i.Value
                        }));
            }

            return result;
        }

        /// <summary>
        /// Returns NC program events within the inclusive window for all available equipment, with
        /// optional channel and grid options, then sets each event's equipment id and product
        /// information.
        /// </summary>
        public IEnumerable<ProcessingProgramEventModel> GetProgramEventLoggingData(EventLogBaseFilter filter)
        {
            var gridFilter = filter as EventLogBaseGridFilter;
            
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(gridFilter
                .ItemIds?.ToArray()).ToArray();
            var driverIdentifiers = equipments.Select(eq => eq.DriverIdentifier).ToList();
            // The map turns each event's driver identifier back into its equipment id.
            // ToDictionary requires the available equipment to have distinct driver identifiers.
            var eqIdsByDriverIds = equipments.ToDictionary(eq => eq.DriverIdentifier, eq => eq.Id);

            // Both bounds are inclusive here, unlike the overlap tests used for records elsewhere.
            var query = Query.All<NCProgramEvent>()
                .Where(e => e.TimeStamp >= gridFilter.DateTimeOffsetFrom &&
                            e.TimeStamp <= gridFilter.DateTimeOffsetUntil)
                .Where(e => driverIdentifiers.Contains(e.DriverIdentifier));

            if (gridFilter.Channel.HasValue)
            {
                query = query.Where(d => d.Number == gridFilter.Channel.Value);
            }

            if (gridFilter.GridOptions != null)
            {
                var options = gridFilter.GridOptions.ToFilterOptions(typeof(ProcessingProgramEventModel));
                // The grid options are applied with enum localization, so filtering and sorting on
                // enum columns use their localized names.
                query = query.Options(options, EnumExtensions.GetLocalization);
            }
            
            var result = query.Select(e => new ProcessingProgramEventModel(e)).ToList();
            // Every event comes from one of the requested drivers, so each lookup finds its
            // equipment id.
            result.ForEach(e => { e.EquipmentId = eqIdsByDriverIds[e.DriverIdentifier]; });
            
            // With no available equipment the query cannot match anything, so product lookup is
            // skipped.
            if (equipments.Length != 0)
            {
                result.ForEach(x => { FillProductInfo(x, x.EquipmentId); });
            }

            return result;
        }

        /// <summary>
        /// Builds one maintenance summary row per available equipment channel. Each row holds
        /// machine state times with maintenance cut out, the count of completed programs, downtime
        /// totals and reason names by category, and distinct messages. When grid options are
        /// present, the in-memory rows are then filtered and sorted without paging.
        /// </summary>
        public IList<EquipmentProductiveMaintenanceInfo> GetTotalProductiveMaintenanceData(
            EventLogBaseFilter filter, CancellationToken cancellationToken = default)
        {
            var now = timeProvider.Now;
            var eventInfoList = new List<EquipmentProductiveMaintenanceInfo>();
            
            var equipments = equipmentDataService
                .GetAvailableEquipments<EquipmentModel>(filter
                .ItemIds?.ToArray()).ToArray();
            foreach (var equipmentModel in equipments)
            {
                new DateTimeSegments(new[]
                {
                    new DateTimeSegment(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil),
                });

                // With no channel in the filter, every channel of the equipment gets its own row.
                // With a channel set, only the matching one does.
                var channels = deviceDataService.GetChannels(equipmentModel.Id).Where(channel =>
                    !filter.Channel.HasValue || (channel == filter.Channel.Value));

                foreach (var channel in channels)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var workCenterData = Query.SingleOrDefault<Equipment>(equipmentModel.Id);
                    
                    var contextKey = new ContextKey(equipmentModel.DriverIdentifier, channel);
                    var device = new DeviceModel(workCenterData.GetDevice(DriverDeviceClass.Channel, channel));

                    var eventLogInfo = new EquipmentProductiveMaintenanceInfo(equipmentModel, device);

                    // Maintenance periods are clipped to the window, so both the exclusions and
                    // MaintenanceTime count only time inside it.
                    var maintenancePeriodDtos = operatorEquipmentJobService
                        .GetRunningMaintenancePeriods(equipmentModel.Id, filter.DateTimeOffsetFrom,
                            filter.DateTimeOffsetUntil).ToList()
                        .AsMutableSegmentList().Clip(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil);
                    var machineStateRecords = this.MachineStateRecordContext
                        .GetModelRecords(contextKey, filter
                            .DateTimeOffsetFrom, filter.DateTimeOffsetUntil);
                    // The four delegates tell the segment list how to read and set each record's
                    // bounds and how to copy a record. Open records end at the filter's end.
                    // Excluding maintenance removes that time from the state records.
                    var machineStateEvents = machineStateRecords
                        .AsMutableSegmentList((x => x.StartDate), x => x.EndDate ?? filter.DateTimeOffsetUntil,
                            (x, left) => x.StartDate = left,
                            (x, right) => x.EndDate = right,
                            x => (MachineStateEventModel) x.Clone())
                        .Exclude(maintenancePeriodDtos);
                    cancellationToken.ThrowIfCancellationRequested();
                    // Only records whose final status is Complete are kept; a null status counts
                    // as the enum default. Maintenance time is cut out in the same way as for
                    // machine states.
                    var processingProgramRecords = this.ProcessingProgramRecordContext
                        .GetModelRecords(contextKey,
                        filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil)
                        .Where(p => p.FinalStatus.GetValueOrDefault() == MachineProgramStatus.Complete)
                        .ToList().AsMutableSegmentList((x => x.StartDate), x => x.EndDate ?? filter.DateTimeOffsetUntil,
                            (x, left) => x.StartDate = left,
                            (x, right) => x.EndDate = right,
                            x => (ProcessingProgramRecordModel) x.Clone())
                        .Exclude(maintenancePeriodDtos);
                    // Groups the remaining state records by event log id and name and sums each
                    // group's duration. The window length is passed as the total duration.
                    var groupedMachineStateEvents = GetGroupedEventLogDuration(machineStateEvents, 
                        filter.DateTimeOffsetUntil - filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil);
                    
                    cancellationToken.ThrowIfCancellationRequested();
                    // Each state time adds up every group whose event shares the event log id of
                    // that state type. Several groups with the same id but different names are
                    // summed together.
                    var eventModel = machineStateService.Get(MachineStateType.Production);
                    eventLogInfo.ProductionTime = groupedMachineStateEvents.Items.Where(i =>
                        i.Event.EventLogId == eventModel.EventLogId)
                        .Aggregate(TimeSpan.Zero, (current, item) => current + item.Duration);
                    eventModel = machineStateService.Get(MachineStateType.Adjustment);
                    eventLogInfo.AdjustmentTime = groupedMachineStateEvents.Items.Where(i =>
                        i.Event.EventLogId == eventModel.EventLogId)
                        .Aggregate(TimeSpan.Zero, (current, item) => current + item.Duration);
                    eventModel = machineStateService.Get(MachineStateType.EmergencyStop);
                    eventLogInfo.EmergencyStopTime = groupedMachineStateEvents.Items.Where(i =>
                        i.Event.EventLogId == eventModel.EventLogId)
                        .Aggregate(TimeSpan.Zero, (current, item) => current + item.Duration);
                    eventModel = machineStateService.Get(MachineStateType.SwitchedOn);
                    eventLogInfo.SwitchedOnTime = groupedMachineStateEvents.Items.Where(i =>
                        i.Event.EventLogId == eventModel.EventLogId)
                        .Aggregate(TimeSpan.Zero, (current, item) => current + item.Duration);
                    eventModel = machineStateService.Get(MachineStateType.SwitchedOff);
                    eventLogInfo.SwitchedOffTime = groupedMachineStateEvents.Items.Where(i =>
                        i.Event.EventLogId == eventModel.EventLogId)
                        .Aggregate(TimeSpan.Zero, (current, item) => current + item.Duration);
                    eventLogInfo.MaintenanceTime = maintenancePeriodDtos.Aggregate(TimeSpan.Zero,
                        (sum, dto) => sum + (dto.EndTime - dto.StartTime));
                    // This is the number of completed program segments left after maintenance was
                    // excluded.
                    eventLogInfo.SuccessCompletedNCCount = processingProgramRecords.Count;
                    
                    // Downtime reasons are selected by equipment only, so every channel row of one
                    // equipment gets the same downtime totals and reason names.
                    var downtimeReasons = Query.All<DowntimeReason>()
                        .Where(e => e.StartDate < filter.DateTimeOffsetUntil &&
                                    (e.EndDate == null || e.EndDate > filter.DateTimeOffsetFrom))
                        .Where(e => e.DowntimeInfo.Record.Equipment.Id == equipmentModel.Id).ToList();

                    cancellationToken.ThrowIfCancellationRequested();
                    TimeSpan durationScheduledDowntime = TimeSpan.Zero;
                    var downtimeReasonNames = new HashSet<string>();
                    foreach (var r in downtimeReasons.Where(r => r.Reason.ReasonCategory == DowntimeCategory.Scheduled))
                    {
                        // Each reason is clipped to the window, with open reasons running to now.
                        // For example, with a window of 08:00 to 16:00, a reason open since 07:00,
                        // and now at 12:00, 08:00 to 12:00 gives 4 h.
                        DateTimeOffset min = DateTimeOffsetExtensions.Max(filter.DateTimeOffsetFrom, r.StartDate);
                        var max = filter.DateTimeOffsetUntil;
                        TimeSpan interval = DateTimeOffsetExtensions.Min(max, r.EndDate ?? now) - min;
                        // Reasons that start after now or end before the window leave an empty or
                        // negative interval. They add neither time nor a name.
                        if (interval <= TimeSpan.Zero)
                        {
                            continue;
                        }
                        durationScheduledDowntime += interval;
                        downtimeReasonNames.Add(r.Reason.Name);
                    }
                    // Produces the formatted total, a semicolon, then one reason name per line.
                    // The HashSet keeps each name only once.
                    eventLogInfo.TimeAndReasonsScheduledDowntime =
                        GetDurationString(durationScheduledDowntime) + (";") + Environment.NewLine +
                        string.Join(Environment.NewLine, downtimeReasonNames);

                    TimeSpan durationUnscheduledDowntime = TimeSpan.Zero;
                    // The same set is cleared and reused for the next category, so names never
                    // carry over between categories.
                    downtimeReasonNames.Clear();
                    foreach (var r in downtimeReasons.Where(r => r.Reason.ReasonCategory == DowntimeCategory.Unscheduled))
                    {
                        DateTimeOffset min = DateTimeOffsetExtensions.Max(filter.DateTimeOffsetFrom, r.StartDate);
                        var max = filter.DateTimeOffsetUntil;
                        TimeSpan interval = DateTimeOffsetExtensions.Min(max, r.EndDate ?? now) - min;
                        if (interval <= TimeSpan.Zero)
                        {
                            continue;
                        }
                        durationUnscheduledDowntime += interval;
                        downtimeReasonNames.Add(r.Reason.Name);
                    }
                    eventLogInfo.TimeAndReasonsUnscheduledDowntime =
                        GetDurationString(durationUnscheduledDowntime) + (";") + Environment.NewLine +
                        string.Join(Environment.NewLine, downtimeReasonNames);

                    TimeSpan durationUndefinedDowntime = TimeSpan.Zero;
                    downtimeReasonNames.Clear();
                    foreach (var r in downtimeReasons.Where(r => r.Reason.ReasonCategory == DowntimeCategory.Undefined))
                    {
                        DateTimeOffset min = DateTimeOffsetExtensions.Max(filter.DateTimeOffsetFrom, r.StartDate);
                        var max = filter.DateTimeOffsetUntil;
                        TimeSpan interval = DateTimeOffsetExtensions.Min(max, r.EndDate ?? now) - min;
                        if (interval <= TimeSpan.Zero)
                        {
                            continue;
                        }
                        durationUndefinedDowntime += interval;
                        downtimeReasonNames.Add(r.Reason.Name);
                    }
                    eventLogInfo.TimeAndReasonsUndefinedDowntime =
                        GetDurationString(durationUndefinedDowntime) + (";") + Environment.NewLine +
                        string.Join(Environment.NewLine, downtimeReasonNames);
                    
                    // Messages are also fetched by driver, not by channel. Identical texts are
                    // merged before they are joined one per line.
                    var messages = this.MessageEventContext
                        .GetModelRecords(equipmentModel.DriverIdentifier, filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil)
                        .Select(m => m.Text);
                    eventLogInfo.EquipmentMessages = string.Join(Environment.NewLine, messages.Distinct());

                    eventInfoList.Add(eventLogInfo);
                }
            }

            // Options
            if (filter is EventLogBaseGridFilter gridFilter)
            {
                var options = gridFilter.GridOptions;
                if (options != null)
                {
                    IQueryable<EquipmentProductiveMaintenanceInfo> query = eventInfoList.AsQueryable();
                    // Paging is switched off so the grid options only filter and sort the full
                    // list of computed rows.
                    options.Skip = null;
                    options.Take = null;
                    // Column names are capitalized segment by segment to match the property names.
                    // For example, "productionTime" becomes "ProductionTime" and "a.b" becomes
                    // "A.B".
                    var filterOptions = options.ToFilterOptions(null, name =>
                    {
                        var split = name.Split('.');
                        return string.Join(".",
                            split.Select(x => x.First().ToString().ToUpper() + x.Substring(1)));
                    });
                    eventInfoList = query.Options(filterOptions).ToList();
                }
            }

            return eventInfoList;
        }

        /// <summary>
        /// Hours are total hours, so durations over a day keep counting. For example, 1 day 2 h 5
        /// min 7 s becomes "26:05:07".
        /// </summary>
        private static string GetDurationString(TimeSpan duration)
        {
            return $"{(int) duration.TotalHours:00}:{duration.Minutes:00}:{duration.Seconds:00}";
        }

        /// <summary>
        /// Maps only message events to models; any other log type gives null.
        /// </summary>
        private static EventLogBaseAbstractModel GetEventLogBaseModel(EventLogBase logBase)
        {
            switch (logBase)
            {
                case MessageEvent messageEvent:
                    return new MessageEventModel(messageEvent);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Преобразует список моделей по диапазонам временных интервалов
        /// </summary>
        /// <param name="segments">Временные интервалы</param>
        /// <param name="alternativeEndDate">Альтернативное конечное время для моделей с незаданной датой конца интервала</param>
        /// <param name="excludePoints">Параметр, определяющий что точки в расчетах принимать как обычные моменты времени или как интервалы нулевой длины</param>
        public static List<T> GetEventLogFilteredByDateTimeSegments<T>(List<T> models, DateTimeSegments segments, DateTimeOffset alternativeEndDate, bool excludePoints = true)
            where T : IHasDatePeriod
        {
            // Each model is clipped against every union range of the segments, and one clone is
            // added per intersection. For example, a model from 10:00 to 12:00 with ranges
            // 09:00–10:30 and 11:00–13:00 yields 10:00–10:30 and 11:00–12:00.
            var result = new List<T>();
            if (models == null || !models.Any())
                return result;

            var timeRanges = segments.GetUnionRanges();
            foreach (var model in models)
            {
                var endDate = model.EndDate ?? alternativeEndDate;
                // A model whose start lies after its end, or after the alternative end when open,
                // is dropped.
                if (model.StartDate > endDate)
                    continue;
                var timeRange = new DateTimeSegment(model.StartDate, endDate);
                foreach (var segment in timeRanges)
                {
                    var intersect = timeRange.Intersect(segment, excludePoints);
                    if (intersect == null)
                        continue;

                    // Clones are adjusted so the caller's original models keep their own dates.
                    var newModel = (T)model.Clone();
                    newModel.StartDate = intersect.StartDate;
                    newModel.EndDate = intersect.EndDate;
                    result.Add(newModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Gives the display name used as the second grouping key, chosen by the runtime model
        /// type. Unknown types give null.
        /// </summary>
        private string GetEventName(EventLogBaseAbstractModel eventLog)
        {
            switch (eventLog)
            {
                case MachineStateEventModel eventModel:
                    return eventModel.Type.GetName();
                case MessageEventModel messageEventModel:
                    return messageEventModel.Text;
                case ProcessingProgramRecordModel programEventModel:
                    return controlProgramDataService.GetProgramName(programEventModel.MainProgram);// Unused in collection
                case MachineModeRecordModel operationalModeInformationModel:
                    return operationalModeInformationModel.Mode.GetName();// Unused in collection
                case SubProgramRecordModel subProgramInformationModel:
                    return subProgramInformationModel.SubProgram;// Unused in collection
                default:
                    return null;
            }
        }

        /// <summary>
        /// Groups models by event log id and display name. Durations within each group are summed,
        /// with open ends replaced by the alternative end date. Count is the number of distinct
        /// record ids. Groups whose total is zero or less are dropped.
        /// </summary>
        private EventLogGroupedDuration GetGroupedEventLogDuration<T>(
            IEnumerable<T> models, TimeSpan duration, DateTimeOffset alternativeEndDate)
            where T :EventLogBaseAbstractModel
        {
            var groupedEventLog = new EventLogGroupedDuration(duration);
            var eventLogGrouping = models
                .GroupBy(m => (m.EventLogId, EventName: GetEventName(m)))
                .ToList();
            foreach (var eventLog in eventLogGrouping)
            {
                // The first model stands for the whole group, for example in the state time sums
                // that match on its event log id.
                var firstEvent = eventLog.First();
                
                var eventGrouped = new EventLogGroupedDurationItem
                {
                    Event = firstEvent,
                    EventName = eventLog.Key.EventName,
                    Duration = eventLog.Select(x => x.EndDate.GetValueOrDefault(alternativeEndDate) - x.StartDate).Sum(),
                    Count = eventLog.Select(x => x.Id).Distinct().Count()
                };
                if (eventGrouped.Duration > TimeSpan.Zero)
                {
                    groupedEventLog.Items.Add(eventGrouped);
                }
            }

            return groupedEventLog;
        }

        /// <summary>
        /// The lookup returns a tuple whose first item is the product name, second the product code
        /// and third the technology version name.
        /// </summary>
        private void FillProductInfo(ProcessingProgramEventModel model, long equipmentId)
        {
            var info = processingProgramEventUtil.GetSuitableProductInfoTuple(equipmentId, model.Number, model.MainProgram);
            model.ProductCode = info.Item2;
            model.ProductName = info.Item1;
            model.TechnologyVersionName = info.Item3;
        }

        public EventLogDiagramManager(DiagramCacheService diagramCacheService,
            IJobService operatorEquipmentJobService,
            IDowntimeReasonService downtimeReasonService,
            ControlProgramDataService controlProgramDataService,
            IScheduleAnalyticService scheduleAnalyticService,
            IProductionConfirmDataService productionConfirmService,
            SuitableProductProgramTechnologyCache processingProgramEventUtil,
            MachineStateDataService machineStateService,
            IEquipmentDataService equipmentDataService,
            IIndicatorContext indicatorContext,
            IProcessingProgramRecordService processingProgramService,
            IEventSource eventSource,
            IIndicatorDataService indicatorDataService,
            IDeviceDataService deviceDataService,
            IDateTimeOffsetProvider timeProvider)
        {
            this.controlProgramDataService = controlProgramDataService;
            this.productionConfirmService = productionConfirmService;
            this.processingProgramEventUtil = processingProgramEventUtil;
            this.machineStateService = machineStateService;
            this.equipmentDataService = equipmentDataService;
            this.operatorEquipmentJobService = operatorEquipmentJobService;
            this.processingProgramService = processingProgramService;
            this.eventSource = eventSource;
            this.indicatorDataService = indicatorDataService;
            this.deviceDataService = deviceDataService;
            this.timeProvider = timeProvider;
            this.indicatorContext = indicatorContext;
            // All record contexts share the diagram cache service and time provider, so they read
            // from the same cache and agree on now.
            this.EquipmentStateRecordContext =
                new EquipmentStateRecordContext(downtimeReasonService, false, TimeSpan.Zero, timeProvider);
            this.MachineStateRecordContext = new MachineStateRecordContext(diagramCacheService, downtimeReasonService, timeProvider);
            this.MachineModeRecordContext = new MachineModeRecordContext(diagramCacheService, timeProvider);
            this.ProcessingProgramRecordContext =
                new ProcessingProgramRecordContext(diagramCacheService, timeProvider);
            this.MessageEventContext = new MessageEventContext(diagramCacheService, timeProvider);
        }
    }
}
