/*
 * Each instance is one dashboard subscription for a single equipment and connection, pushing
 * equipment events to the client. The constructor first reads the equipment's driver identifier
 * and server id inside a system session. Then, for each flag set in the requested subscription
 * types, it attaches a handler to the general event source, the job notification service or the
 * server status service. Handlers filter events to this equipment by driver id and channel number,
 * indicator id, equipment id or server id, shape them into models and send them through a hub
 * client bound to the connection id. All handlers except the server status one catch exceptions
 * and pass them to OnError. Dispose releases whichever subscriptions were created.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reactive.Linq;
  using global::DORSANEX.Adapter.Contracts;
  using Microsoft.AspNetCore.SignalR;
  using Lanlafen.Core;
  using Lanlafen.DORSANEX.EventManager;
  using Lanlafen.DORSANEX.Host.Contracts;
  using Lanlafen.Orm;
  using Lanlafen.Aldelin.Host.Base;
  using Lanlafen.Aldelin.Host.DORSANEX.Adapter;
  using Lanlafen.Aldelin.Host.Security;

  [Obsolete("Remove when javascript part will be rewritten to new signalR subscriptions")]
  public class DashboardServiceSubscription: IDisposable
  {
    /// <summary>
    /// Bound to the connection id given to the constructor; assigning ConnectionId later does not
    /// change where this client sends.
    /// </summary>
    private readonly DashboardHubClientAsyncBehaviour client;
    private readonly long equipmentId;
    /// <summary>
    /// Channel number that the state, mode, program and message handlers compare with each event's
    /// Number; events for other numbers are dropped.
    /// </summary>
    private readonly int number;
    /// <summary>
    /// Only read by the indicator handler, which is attached only when this is non-null, so its
    /// .Value there cannot fail on null.
    /// </summary>
    private readonly long ? indicatorId;
    private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly ControlProgramDataService controlProgramDataService;
    public Guid TokenId { get; private set; }

    public Guid DriverIdentifier { get; private set; }

    public string ClientId { get; private set; }

    public string ConnectionId { get; set; }

    public long? ServerId { get; set; }

    private readonly IDisposable maintenanceSubscription;
    private readonly IDisposable jobTypeSubscription;
    private readonly IDisposable equipmentSummarySubscription;
    private readonly IDisposable serverStatusSubscription;
    /// <summary>
    /// Holds only event-source streams gated by a subscription flag; the equipment summary stream
    /// is kept in its own field even though it also comes from the event source.
    /// </summary>
    private IReadOnlyCollection<IDisposable> eventSourceSubscriptions;

    public DashboardServiceSubscription(IJobNotificationService jobNotificationService, string clientId,
      long equipmentId, string connectionId,
      DashboardSubscriptionTypes subscriptionTypes,
      int number, long? indicatorId, IServerStatusService serverStatusDataService,
      IHubContext<DorsanexHub> hubContext, SuitableProductProgramTechnologyCache processingProgramEventUtil, ISystemSessionExecutor systemSessionExecutor, IEventSource generalEventSource, ControlProgramDataService controlProgramDataService)
    {
      client = new DashboardHubClientAsyncBehaviour(connectionId, hubContext);
      this.equipmentId = equipmentId;
      this.number = number;
      this.indicatorId = indicatorId;
      this.processingProgramEventUtil = processingProgramEventUtil;
      this.systemSessionExecutor = systemSessionExecutor;
      this.controlProgramDataService = controlProgramDataService;

      ClientId = clientId;
      ConnectionId = connectionId;
      // A fresh token per subscription, which the service's Subscribe returns to the caller.
      TokenId = Guid.NewGuid();
      
      // DriverIdentifier and ServerId are set here, before the streams below read them in
      // WithDriverId and in the server status check.
      systemSessionExecutor.Execute(() =>
      {
        var equipment = Query.Single<Equipment>(equipmentId);
        DriverIdentifier = equipment.DriverIdentifier;

        // Stays null when the equipment has no server, which later suppresses the server status
        // subscription.
        ServerId = equipment.Server?.Id;
      }, TransactionMode.Normal, null);

      // The local list and the field refer to the same instance, so the Adds below fill the field
      // that Dispose walks.
      var eventSourceSubscriptions = new List<IDisposable>();
      this.eventSourceSubscriptions = eventSourceSubscriptions;

      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.State)) {
        // Handlers receive only the NewValue of each change notification; the handler then checks
        // the concrete type and the channel number.
        eventSourceSubscriptions.Add(generalEventSource
          .EventsIncludingPreviousOf<ObjectChanged<MachineStateEventInfo>>()
          .WithDriverId(DriverIdentifier)
          .Subscribe(x => HandleMachineStateEvent(x.NewValue)));
      }

      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.Mode)) {
        eventSourceSubscriptions.Add(generalEventSource
          .EventsIncludingPreviousOf<ObjectChanged<MachineModeEventInfo>>()
          .WithDriverId(DriverIdentifier)
          .Subscribe(x => HandleMachineModeEvent(x.NewValue)));
      }

      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.ProcessingProgram)) {
        eventSourceSubscriptions.Add(generalEventSource
          .EventsIncludingPreviousOf<ObjectChanged<NCProgramEventInfo>>()
          .WithDriverId(DriverIdentifier)
          .Subscribe(x => HandleProcessingProgramEvent(x.NewValue)));
      }

      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.Messages)) {
        eventSourceSubscriptions.Add(generalEventSource
          .EventsIncludingPreviousOf<ObjectChanged<MessageEventInfo>>()
          .WithDriverId(DriverIdentifier)
          .Subscribe(x => HandleMessagesEvent(x.NewValue)));
      }

      // Both the flag and an indicator id are needed; the flag without an id subscribes nothing.
      // The stream is filtered by indicator id, not by driver.
      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.Indicator) && indicatorId != null) {
        var indicatorEventSubscription = generalEventSource
          .EventsIncludingPreviousOf<IndicatorValueInfo>()
          .Where(x => x.IndicatorId == indicatorId)
          .Subscribe(HandleIndicatorEvent);
        eventSourceSubscriptions.Add(indicatorEventSubscription);
      }

      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.Maintenance)) {
				// Reports true only when the maintenance job's status is Started; any other status
				// of a matching job reports false.
				maintenanceSubscription = jobNotificationService.Subscribe<JobActionBaseDto>(
					x => x.Job != null && x.Job.EquipmentId == equipmentId && x.Job?.JobType == OperatorEquipmentJobDtoType.Maintenance,
					dto => HandleOnMaintenanceChanged(dto.Job.Id, equipmentId, dto.Job.Status == JobStatus.Started));
			}

      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.ServerStatus)) {
        // With no server found for the equipment, the ServerStatus flag has no effect.
        if (ServerId != null) {
          serverStatusSubscription = serverStatusDataService.Subscribe(ServerId.Value, HandleServerStatusEvent);
        }
      }

      if(subscriptionTypes.HasFlag(DashboardSubscriptionTypes.EquipmentSummaryState))
      {
				// Uses EventsOf rather than EventsIncludingPreviousOf, filtered by equipment id;
				// the handler's sender argument is passed as null.
				equipmentSummarySubscription = generalEventSource
	        .EventsOf<EquipmentStateRecordModel>()
	        .Where(x => x.EquipmentId == equipmentId)
	        .Subscribe(x => HandleEquipmentSummaryStateChanged(null, x));
			}

      if (subscriptionTypes.HasFlag(DashboardSubscriptionTypes.JobType)) {
        // Nullable element type so a job with a null ProductionType simply fails Contains.
        var jobTypesFilter = new List<ProductionType?> {
          ProductionType.Production,
          ProductionType.ProductionWithAdjustment,
          ProductionType.Maintenance
        };
        // Passes only jobs on this equipment that are Started or Completed and have a listed
        // production type; for example a Completed Maintenance job passes, while a Started job of
        // any unlisted type is rejected.
        jobTypeSubscription = jobNotificationService.Subscribe<JobActionBaseDto>(
          x => (x.Job?.EquipmentId == equipmentId && (x.Job.Status == JobStatus.Started || x.Job.Status == JobStatus.Completed)) ? jobTypesFilter.Contains(x.Job?.ProductionType) : false,
          dto => HandleOnJobTypeChanged(dto.Job.Id, equipmentId, (dto.Job.Status, dto.Job.ProductionType)));
      }
    }
    
    public void Dispose()
    {
      // Null-conditional calls because the optional subscriptions exist only when their flag (and,
      // for server status, a server) was present.
      eventSourceSubscriptions?.ForEach(x => x.Dispose());
      maintenanceSubscription?.Dispose();
      jobTypeSubscription?.Dispose();
      equipmentSummarySubscription?.Dispose();
      serverStatusSubscription?.Dispose();
    }

    /// <summary>
    /// workCenterId receives the equipment id, and the client gets the job's status and production
    /// type as a tuple.
    /// </summary>
    private void HandleOnJobTypeChanged(long jobId, long workCenterId, (JobStatus jobStatus, ProductionType productionType) job)
    {
      try
      {
        client.OnJobTypeChanged(ClientId, workCenterId, job);
      }
      catch (Exception e)
      {
        OnError(e);
      }
    }

    private void HandleOnMaintenanceChanged(long maintenancePeriodId, long equipmentId, bool maintenanceState)
    {
      try
      {
        client.OnMaintenanceStateChanged(ClientId, equipmentId, maintenanceState);
      }
      catch (Exception e)
      {
        OnError(e);
      }
    }

		private void HandleEquipmentSummaryStateChanged(object sender, EquipmentStateRecordModel equipmentStateRecordModel) {
			// Null records and records with an EndDate are ignored, so only records without an end
			// date reach the client.
			if (equipmentStateRecordModel == null) return;

			if (equipmentStateRecordModel.EndDate.HasValue) {
				return;
			}

			try {
				client.OnEquipmentSummaryStateChanged(ClientId, equipmentId, equipmentStateRecordModel);
			} catch (Exception ex) {
				OnError(ex);
			}
		}

    private void HandleMachineStateEvent(EventInfo eventInfo)
    {
      try
      {
        // Если запись связана с нашим станком, то вернём данные по подписке
        if (eventInfo is MachineStateEventInfo machineStateEventInfo && eventInfo.Number == number)
        {
        client.OnEquipmentStateChanged(ClientId, equipmentId, machineStateEventInfo);
        }
        }
      catch (Exception e)
      {
        OnError(e);
      }
    }

    private void HandleMachineModeEvent(EventInfo eventInfo)
    {
      try
      {
        if (eventInfo is MachineModeEventInfo machineModeEventInfo && eventInfo.Number == number)
        {
          client.OnMachineModeChanged(ClientId, equipmentId, machineModeEventInfo.Mode);
        }
      }
      catch (Exception e)
      {
        OnError(e);
      }
    }

    private void HandleProcessingProgramEvent(EventInfo eventInfo)
    {
      try {
        // The whole handler runs in a system session because it queries equipment and program
        // data; the equipment is re-read on every event.
        systemSessionExecutor.Execute(() => {
          bool findMainProgByExecuting = false;
          var equipment = Query.All<Equipment>().FirstOrDefault(x => x.Id == equipmentId);
          if (equipment != null) {
            // With ExecutingOnly, the main program name may be taken from the processing record's
            // tag instead of the event's program.
            findMainProgByExecuting = equipment.ParseNcDataType == ParseNcDataType.ExecutingOnly;
          }

          if (eventInfo is NCProgramEventInfo ncProgramEventInfo &&
              eventInfo.Number == number) {
            var programs = controlProgramDataService.GetProgramByNcProgramEvent(ncProgramEventInfo);
            // Only metatags with NcProgram or Technology behaviour are sent, reduced to code and
            // value.
            var programMetaTags = controlProgramDataService.GetProgramMetatags(programs)
              .Where(x => x.Behaviour == MetatagBehaviour.NcProgram || x.Behaviour == MetatagBehaviour.Technology)
              .Select(x => new MetatagModel() {
                Code = x.Code,
                Value = x.Value
              })
              .ToArray();
            var model = new ProcessingProgramModel {
              MainProgram =
                findMainProgByExecuting && !string.IsNullOrWhiteSpace(programs.ProcessingProgramRecord?.ControlProgramTag)
                  ? programs.ProcessingProgramRecord?.ControlProgramTag
                  : controlProgramDataService.GetProgramName(ncProgramEventInfo.MainProgram),
              Status = ncProgramEventInfo.Status,
              Timestamp = ncProgramEventInfo.TimeStamp,
              Number = eventInfo.Number,
              Metatags = programMetaTags
            };
            var productVersionsInfo = processingProgramEventUtil.GetSuitableProductAndControlProgramInfos(
              equipmentId,
              eventInfo.Number,
              ncProgramEventInfo.MainProgram);
            
            var controlVersion = productVersionsInfo.Main.VersionOfControlProgram;
            var productVersion = productVersionsInfo.Main.ProductVersion;
            
            // Program and product fields are filled only when a control program version is found,
            // and product fields only when a product version is also found; otherwise they keep
            // their defaults.
            if (controlVersion != null) {
              model.ProgramName = controlVersion.ControlProgramName;
              model.ProgramVersionNumber = controlVersion.VersionNumber;
              if (productVersion != null) {
                model.ProductCode = productVersion.Code;
                model.ProductName = productVersion.ProductName;
                model.TechnologyVersionName = productVersionsInfo.Main.TechnologyVersion?.Name;
                model.ProductVersionNumber = productVersion.VersionNumber;
                model.ProductVersionId = productVersion.Id;
              }
            }

            // Sent from inside the session callback, after the model is complete.
            client.OnProcessingProgramChanged(ClientId, equipmentId, model);
          }
        }, TransactionMode.Normal, null);
      } catch (Exception e) {
        OnError(e);
      }
    }

    private void HandleMessagesEvent(EventInfo eventInfo)
    {
      try
      {

        // Only events that are MessageEventInfo and carry this channel number are forwarded; the
        // model combines base event fields with message-specific ones.
        if (eventInfo is MessageEventInfo machineStateEventInfo && eventInfo.Number == number)
        {
          client.OnMessagesChanged(ClientId, equipmentId,
            new MessageEventModel(
              1,
              eventInfo.DriverIdentifier,
              eventInfo.DriverStateIdentifier,
              eventInfo.Number,
              eventInfo.TimeStamp,
              machineStateEventInfo.EventEndTime,
              machineStateEventInfo.Type,
              machineStateEventInfo.Code,
              machineStateEventInfo.Category,
              machineStateEventInfo.Text,
              eventInfo.Class)
            );
        }
      }
      catch (Exception e)
      {
        OnError(e);
      }

    }

    private void HandleIndicatorEvent(IndicatorValueInfo indicatorValue) 
    {
      try 
      {
        // The raw reading, which may be null; a null value yields a null type passed to
        // GetIndicatorValueType.
        object value = indicatorValue.Value.Value;

				// Rounding applies only to values whose type supports math operations; others are
				// sent unchanged.
				if (IndicatorHelper.SupportMathOperations(IndicatorHelper.GetIndicatorValueType(value?.GetType())))
        {
          value = IndicatorSimpleModel.RoundIndicatorValue(value);
        }

        // Sends the reading's timestamp paired with the possibly rounded value.
        client.OnIndicatorChanged(ClientId, indicatorId.Value, 
          new KeyValuePair<DateTimeOffset, object>(indicatorValue.Value.TimeStamp, value));
      }
      catch (Exception e)
      {
        OnError(e);
      }
    }

    /// <summary>
    /// Unlike the other handlers there is no try/catch here, so exceptions thrown here are not
    /// passed to OnError.
    /// </summary>
    private void HandleServerStatusEvent(object sender, ServerStatusEventArgs args)
    {
      // The server status service may raise events for other servers; those are ignored.
      if (args.ServerId != ServerId)
      {
        return;
      }

      client.OnServerStatusChanged(ClientId, equipmentId, args.Type);
    }
    
    /// <summary>
    /// Forwards the error to the client and swallows any failure doing so, so a handler's catch
    /// block never throws.
    /// </summary>
    public void OnError(Exception error)
    {
      try
      {
        client.OnException(error);
      }
      catch
      {
        // ignored
      }
    }
  }
}
