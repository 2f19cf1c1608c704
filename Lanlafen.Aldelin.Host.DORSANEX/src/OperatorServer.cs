/*
 * Serves one connected operator terminal. It pushes equipment states, job changes, program names,
 * shift and registration notices, tickets and settings to the IOperatorClient, filtering each to
 * the operator's equipment where a filter applies. GetOperatorInfo starts the equipment and
 * settings subscriptions for a known user. SetupSubscriptions adds the rest, which read the
 * equipments set and the driver map as they stand when it runs. Every subscription goes into one
 * shared list that Dispose releases when the connection ends, and work touching stored data runs
 * through commonSessionExecutor under the user's SID.
 */
using System.Reactive.Linq;
using AutoMapper;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Settings.Model;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed partial class OperatorServer : IDisposable
{
  private readonly IOperatorClient client;
  private readonly string userSid;
  private readonly EquipmentStateRecordContext equipmentStateRecordContext;
  private readonly IJobService jobService;
  private readonly IJobNotificationService jobNotificationService;
  private readonly DorsanexSettings dorsanexSettings;
  private readonly IStructuralUnitNotifier structuralUnitNotifier;
  private readonly JobMapper jobDtoProvider;
  private readonly ICommonSessionExecutor commonSessionExecutor;
  private readonly IEquipmentStaffService equipmentStaffService;
  private readonly IPersonalShiftService personalShiftService;
  private readonly IEventSource eventSource;
  private readonly ForemanShiftNotificationService masterRegistrationService;
  private readonly ISecurityPermissionService securityPermissionService;
  private readonly IUserStore userStore;
  private readonly ITicketService ticketService;
  /// <summary>
  /// Holds every disposable returned by the subscriptions below, including wrappers that detach
  /// plain event handlers; Dispose releases each one.
  /// </summary>
  private readonly List<IDisposable> subscriptions;
  /// <summary>
  /// Ids of the operator's equipment. Filter lambdas read this field when each event arrives, while
  /// the initial state push iterates it only once, at subscription time.
  /// </summary>
  private HashSet<long> equipments = new HashSet<long>();
  /// <summary>
  /// Maps a machine driver's Guid to its equipment id. Program-name events are matched to equipment
  /// through it, and only keys present at subscription time get a stream.
  /// </summary>
  private readonly Dictionary<Guid, long> equipmentIdsByDriverItentifier = new Dictionary<Guid, long>();

  /// <summary>
  /// Only stores the shared services and this connection's client and SID; no subscription exists
  /// until GetOperatorInfo or SetupSubscriptions runs.
  /// </summary>
  public OperatorServer(
    IOperatorClient client,
    string userSid,
    EquipmentStateRecordContext equipmentStateRecordContext,
    ITicketService ticketService,
    IJobService jobService,
    IJobNotificationService jobNotificationService,
    DorsanexSettings dorsanexSettings,
    IStructuralUnitNotifier structuralUnitNotifier,
    JobMapper jobDtoProvider,
    ICommonSessionExecutor commonSessionExecutor,
    IEquipmentStaffService equipmentStaffService,
    IPersonalShiftService personalShiftService,
    IEventSource eventSource,
    ForemanShiftNotificationService masterRegistrationService,
    ISecurityPermissionService securityPermissionService,
    IUserStore userStore)
  {
    this.client = client;
    this.userSid = userSid;
    this.equipmentStateRecordContext = equipmentStateRecordContext;
    this.ticketService = ticketService;
    this.jobService = jobService;
    this.jobNotificationService = jobNotificationService;
    this.dorsanexSettings = dorsanexSettings;
    this.structuralUnitNotifier = structuralUnitNotifier;
    this.jobDtoProvider = jobDtoProvider;
    this.commonSessionExecutor = commonSessionExecutor;
    this.equipmentStaffService = equipmentStaffService;
    this.personalShiftService = personalShiftService;
    this.eventSource = eventSource;
    this.masterRegistrationService = masterRegistrationService;
    this.securityPermissionService = securityPermissionService;
    this.userStore = userStore;

    subscriptions = new List<IDisposable>();
  }

  public Task<object> GetOperatorInfo()
  {
    return commonSessionExecutor.Execute(userSid, () =>
    {
      userStore.TryGetUserBySid(userSid, out DorsanexUser user, false);
      // When no user matches the SID, user stays null and a placeholder with id 0 and empty
      // strings is returned, with no subscriptions set up.
      if (user is null)
      {
        return Task.FromResult<object>(new {
          id = 0,
          personnelNumber = "0",
          name = "",
          surname = "",
          patronymic = "",
          displayName = "",
          language = ""
        });
      }

      // Only a known user gets the equipment and settings subscriptions, and each such call adds
      // another set of them to the list.
      SetupInitialSubscriptions();

      return Task.FromResult<object>(new
      {
        id = user.Id,
        personnelNumber = user.PersonnelNumber,
        name = user.Name,
        surname = user.Surname,
        patronymic = user.Patronymic,
        displayName = user.DisplayName,
        language = user.Language
      });
    });
  }

  private void SetupInitialSubscriptions()
  {
    SubscribeToEquipment();
    SubscribeToDorsanexSettings();
  }

  public Task SetupSubscriptions()
  {
    // Returns a completed task at once. The subscriptions are made later on a pool thread inside
    // the user's session, so the caller cannot wait for them or see their exceptions.
    Task.Run(() =>
    {
      commonSessionExecutor.Execute(userSid, () =>
      {
        SubscribeToJobs();
        SubscribeToEquipmentProgramName();
        SubscribeToEquipmentState();
        SubscribeToDowntimes();
        SubscribeToJobsUpdatingProgress();
        SubscribeToPersonalShifts();
        SubscribeToMasterRegistration();
      });
    });
    return Task.CompletedTask;
  }

  private void SubscribeToJobsUpdatingProgress()
  {
    Action<JobsUpdatingProgress> handler = progress => { client.JobsUpdatingProgressChanged(progress); };
    jobNotificationService.OnJobsUpdateProgressChanged += handler;
    // The same handler instance must be kept because -= only detaches a delegate equal to the one
    // added; Disposable.Create turns that removal into an entry Dispose can run.
    subscriptions.Add(System.Reactive.Disposables.Disposable.Create(() => jobNotificationService.OnJobsUpdateProgressChanged -= handler));
  }

  private void SubscribeToDowntimes()
  {
    var _ = equipments;
  }

  private void SubscribeToEquipmentProgramName()
  {
    // Each driver gets its own stream filtered by WithDriverId, and ChangeCurrentProgram maps
    // every event back to its equipment through the same dictionary.
    foreach (var driverItentifier in equipmentIdsByDriverItentifier.Keys)
    {
      var subscription = eventSource.EventsIncludingPreviousOf<ObjectChanged<NCProgramEventInfo>>()
        .WithDriverId(driverItentifier).Subscribe(x => ChangeCurrentProgram(Guid.Empty, x.NewValue));
      subscriptions.Add(subscription);
    }
  }

  private void SubscribeToEquipmentState()
  {
    foreach (var equipmentId in equipments)
    {
      // Reads records for the instant DateTime.Now and takes the one with the latest StartDate: if
      // records start at 08:00 and 10:30, the 10:30 one is sent.
      var lastState = equipmentStateRecordContext.GetModelRecords(equipmentId, DateTime.Now, DateTime.Now).OrderByDescending(c => c.StartDate)
        .FirstOrDefault();
      // With no record, the equipment is reported as SwitchedOff with the current time, so the
      // terminal gets one state for every id in the set.
      var state = new CurrentEquipmentStateDto
      {
        EquipmentId = lastState != null ? lastState.EquipmentId : equipmentId,
        State = lastState != null ? lastState.Type : MachineStateType.SwitchedOff,
        Timestamp = lastState != null ? lastState.StartDate : DateTimeOffset.Now
      };
      client.EquipmentStateChanged(state);
    }

    // Live records pass only for equipment that is in the set when the record arrives.
    var equipmentStates = eventSource.EventsOf<EquipmentStateRecordModel>().Where(x => equipments.Contains(x.EquipmentId)).Subscribe(HandleEquipmentStateRecordModel);
    subscriptions.Add(equipmentStates);
  }

  private void SubscribeToJobs()
  {
    var subscription = jobNotificationService.Subscribe<JobActionBaseDto>(dto =>
    {
      {
        // Removal actions pass before dto.Job is read, and jobs with no equipment also pass; any
        // other job passes only if its equipment is in the set.
        return dto is JobsRemovedActionDto
               || !dto.Job.EquipmentId.HasValue
               || equipments.Contains(dto.Job.EquipmentId.Value);
      }
    }, dto =>
    {
      {
        // While a bulk job update is in progress, single changes are dropped, not queued.
        if (jobService.GetJobsUpdatingProgress().IsUpdating)
          return;

        commonSessionExecutor.Execute(userSid, () =>
        {
          if (dto is JobsRemovedActionDto jobsRemovedActionDto)
          {
            client.JobsRemoved(jobsRemovedActionDto.Jobs.Select(j => j.Id).ToArray());
          }
          else if (dto is JobPostponedHiddenActionDto)
          {
            // A postponed and hidden job leaves the terminal's list, so it is sent as a removal of
            // one id.
            client.JobsRemoved(new[] { dto.Job.Id });
          }
          else
          {
            // Any other action reloads the job by id and maps it for this user; if the query finds
            // nothing, nothing is sent.
            var jobs = Query.All<Job>().Where(x => x.Id == dto.Job.Id);
            var job = jobDtoProvider.Map(jobs, userSid).FirstOrDefault();
            if (job != null)
            {
              client.JobChanged(job);
            }
          }
        });
      }
    });

    subscriptions.Add(subscription);
  }

  public void SubscribeToTickets()
  {
    // Every ticket change passes the filter. The ticket is read again by id inside the user's
    // session and the fresh copy is sent. SetupSubscriptions does not call this method.
    subscriptions.Add(ticketService.SubscribeToTicketChange(x => true, x =>
    {
      commonSessionExecutor.Execute(userSid, () =>
      {
        var ticket = ticketService.Get(x.TicketId);
        client.TicketChanged(ticket);
      });
    }));
  }

  public void SubscribeToPersonalShifts()
  {
    // Shifts opened, closed or changed on the operator's equipment come as one update; the terminal reloads them.
    subscriptions.Add(personalShiftService.Subscribe(x => x.WorkCenterIds.Any(equipments.Contains), x => { client.PersonalShiftUpdated(); }));
  }

  public void SubscribeToMasterRegistration()
  {
    // Has no filter, so every registration notice reaches this operator as an argument-free
    // signal.
    subscriptions.Add(masterRegistrationService.Subscribe(x => { client.MasterRegistrationUpdated(); }));
  }

  /// <summary>
  /// Turns a live record into the same DTO the initial push builds, with the record's StartDate as
  /// the timestamp.
  /// </summary>
  private void HandleEquipmentStateRecordModel(EquipmentStateRecordModel model)
  {
    client.EquipmentStateChanged(new CurrentEquipmentStateDto { EquipmentId = model.EquipmentId, State = model.Type, Timestamp = model.StartDate });
  }

  private void SubscribeToDorsanexSettings()
  {
    // Subscribes to each listed setting's observable and sends every value under the setting's SID
    // text in upper case. A setting left out of this array is never pushed to the terminal.
    subscriptions.AddRange(new ISetting[]
      {
        dorsanexSettings.OvertimeByOperator,
        dorsanexSettings.OvertimeDuration,
        dorsanexSettings.OvertimePercent,
        dorsanexSettings.AllowUnknownOutput,
        dorsanexSettings.OperatorMustSplitJobOvertime,
        dorsanexSettings.RequireCommentForAcceptedOutput,
        dorsanexSettings.RequireCommentForUnknownOutput,
        dorsanexSettings.RequireCommentForRejectedOutput,
        dorsanexSettings.RequireReasonWithUnderproduction,
        dorsanexSettings.OverproductionProhibition,
        dorsanexSettings.ShowSkippedJobsInOperator,
        dorsanexSettings.OperatorMustOpenPersonalShift,
        dorsanexSettings.OperatorCanMoveJobs,
        dorsanexSettings.UseComponentConsumption,
        dorsanexSettings.ShowOperatorDowntimesCountInBottomPanel,
        dorsanexSettings.SystemSettings.DorsanexUrl,
        dorsanexSettings.OperatorJobsLoadPeriodHoursBefore,
        dorsanexSettings.OperatorJobsLoadPeriodHoursAfter
      }
      .Select(setting => setting.BaseObservable().Subscribe(v => client.SettingChanged(setting.SID.ToString().ToUpper(), v))));
  }

  /// <summary>
  /// Disposes each stored subscription in insertion order, detaching event handlers and observable
  /// streams alike.
  /// </summary>
  public void Dispose()
  {
    foreach (var subscription in subscriptions)
    {
      subscription.Dispose();
    }
  }

  private void EquipmentChanged(EquipmentChangedActionDto action)
  {
    // Actions for equipment outside the set are ignored, and if the equipment row is no longer
    // found, nothing is sent.
    if (!equipments.Contains(action.Id))
      return;

    var equipment = Query.All<Equipment>().FirstOrDefault(eq => eq.Id == action.Id);

    if (equipment is null)
      return;

    client.EquipmentChanged(new OperatorEquipmentDto
    {
      Id = equipment.Id,
      Name = equipment.Name,
      ForemanMustConfirmIncompleteJobClose = equipment.ForemanMustConfirmIncompleteJobClose,
      ForemanMustConfirmDisorderedJobStart = equipment.ForemanMustConfirmDisorderedJobStart,
      AllowMultipleTasksSimultaneously = equipment.AllowMultipleTasksSimultaneously
    });
  }

  private void ChangeCurrentProgram(Guid subscriptionId, Lanlafen.DORSANEX.EventManager.EventInfo eventInfo)
  {
    // The event's driver Guid selects the equipment, and events from a driver not in the map are
    // dropped. The subscription id argument is not read.
    if (equipmentIdsByDriverItentifier.TryGetValue(eventInfo.DriverIdentifier, out var equipmentId))
    {
      SendCurrentProgram(equipmentId, (eventInfo as NCProgramEventInfo).MainProgram);
    }
  }

  private void SendCurrentProgram(long equipmentId, string programName)
  {
    client.EquipmentProgramNameChanged(new EquipmentProgramNameDto { EquipmentId = equipmentId, ProgramName = programName });
  }
}
