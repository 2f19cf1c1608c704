/*
 * Keeps an in-memory picture of every piece of equipment (current machine state, per-state
 * durations, custom values such as the running NC program) and answers state and statistics
 * queries from it. On start it loads all equipment, then subscribes to state-record, channel and
 * structural-unit events; channel events pass a main-channel filter and are queued for a
 * background thread, which applies them and recalculates summary durations on a roughly
 * five-second cadence. State-record events are applied directly and pushed to hub clients.
 * Department queries use a department-to-equipment map that also lists each equipment under every
 * ancestor department. Driver counters for all servers are summed on a one-minute timer and on
 * server or equipment changes.
 */
using System.Reactive.Linq;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Represents the service for getting statistics of work center device data channels' working and downtime states.
/// </summary>
public class EquipmentStatisticService : RuntimeBase
{
  /// <summary>
  /// Disposed and cleared in InnerStop; filled in InnerStart.
  /// </summary>
  private readonly List<IDisposable> subscriptions = [];
  /// <summary>
  /// Signaled while the event queue has no unprocessed items; starts signaled because the queue
  /// starts empty.
  /// </summary>
  internal readonly ManualResetEvent IsEmptyQueue = new(true);

  //default value of time interval to recalculate summary durations
  private readonly TimeSpan recalculateSummaryDurationsPeriod = new TimeSpan(0,0,5);
  
  /// <summary>
  /// Guarded by a lock on itself; filled by Callback and drained in one batch by StatThread.
  /// </summary>
  private readonly Queue<EventInfo> queue = new();
  /// <summary>
  /// Auto-reset, so each Set wakes StatThread once, however many events were queued since the last
  /// drain.
  /// </summary>
  private readonly AutoResetEvent queueEvent = new(false);

  /// <summary>
  /// Guards only mainChannelByDriverIdentifier.
  /// </summary>
  private readonly ReaderWriterLockSlim mainChannelCacheLock = new();
  /// <summary>
  /// Maps a driver identifier to the channel number that CheckMainChannel accepts for it.
  /// </summary>
  private readonly Dictionary<Guid, int> mainChannelByDriverIdentifier = new();
  /// <summary>
  /// Keyed by equipment id and guarded by a lock on the dictionary itself; public readers index it
  /// directly, so an unknown id throws KeyNotFoundException.
  /// </summary>
  private readonly Dictionary<long, EquipmentState> equipmentStates = new();
  /// <summary>
  /// Each department id maps to the equipment in it and in all its sub-departments, because
  /// AddInDepartment walks up the owner chain.
  /// </summary>
  private readonly Dictionary<long, HashSet<long>> equipmentIdsByDepartment = new();

  /// <summary>
  /// Replaced as a whole object by DriverCountThreadWithoutSession, never modified in place.
  /// </summary>
  public DriverCountersModel DriverCount { get; private set; }

  /// <summary>
  /// Builds rows for one level of the tree: the direct child departments first, then the equipment
  /// directly in that department, each group sorted by name.
  /// </summary>
  internal IEnumerable<DepartmentItemStat> GetDepartmentStateDetails(long departmentID, UserInfo user)
  {
    IList<DepartmentItemStat> itemStatCollection = new List<DepartmentItemStat>();
    var departments = Query.All<DORSANEXDepartment>().ToArray();
    var workCenters = Query.All<DORSANEX.Equipment>().ToArray();
    // An id that matches no department leaves rootDepartmentId null, which selects the top level
    // below.
    var rootDepartment = departments.FirstOrDefault(department => department.Id==departmentID);
    var rootDepartmentId = rootDepartment?.Id;

    // With a null root id the predicate keeps departments with no owner; otherwise it keeps those
    // whose owner is the root. For example, id 0 with no matching department lists all top-level
    // departments.
    foreach(var department in departments.Where(department => (department.OwnerDepartment == null && !rootDepartmentId.HasValue) || department.OwnerDepartment?.Id == rootDepartmentId).OrderBy(department => department.Name).ToArray())
    {
      // A department row appears when the department itself or anything inside it is available to
      // the user.
      if(availabilitySettingsService.AvailableForUser(department, user.SID)
         || availabilitySettingsService.HasItemsAvailableForUser(department, user.SID))
      {
        // Counts of current states across the department's whole subtree, filtered by the user.
        var deviceStates = GetStateByDepartment(department.Id, user);
        var idNameModel = new IdNameModel {Id = department.Id, Name = department.Name};
        itemStatCollection.Add(DepartmentItemStat.Get(idNameModel, deviceStates));
      }
    }

    // Equipment rows need the equipment itself to be available; the same null-root rule picks
    // equipment with no department.
    foreach(var workCenter in workCenters.Where(workCenter => (workCenter.Department == null && !rootDepartmentId.HasValue) || workCenter.Department?.Id == rootDepartmentId).OrderBy(workCenter => workCenter.Name).ToArray().Where(workCenter => availabilitySettingsService.AvailableForUser(workCenter, user.SID)))
    {
      // Throws if the equipment has no entry in equipmentStates.
      var state = GetStateByEquipment(workCenter.Id);
      var currentProgram = GetValue<NCProgramState>(workCenter.Id, EventInfoType.NCProgram);
      var activityIndex = GetValue<int>(workCenter.Id, EventInfoType.MachineMode);
      var workCenterIdNameModel = new EquipmentThinModel
      {
        Id = workCenter.Id,
        Name = workCenter.Name,
      };
      itemStatCollection.Add(DepartmentItemStat.Get(workCenterIdNameModel, state, currentProgram, activityIndex));
    }
    return itemStatCollection;
  }

  /// <summary>
  /// Same layout as GetDepartmentStateDetails, but each row carries accumulated per-state durations
  /// instead of current-state counts.
  /// </summary>
  internal IEnumerable<DepartmentItemStat> GetDepartmentStateInPeriodDetails(long departmentID, UserInfo user)
  {
    var itemStatCollection = new List<DepartmentItemStat>();
    // A non-positive id means the top level; a positive id must exist, since Single is used.
    var department = departmentID > 0 ? Query.Single<DORSANEXDepartment>(departmentID) : null;
    var workCenters = (department == null ? Query.All<DORSANEX.Equipment>().Where(workCenter => workCenter.Department == null) : department.Equipments).OrderBy(workCenter => workCenter.Name);
    var departments = (department == null ? Query.All<DORSANEXDepartment>().Where(department => department.OwnerDepartment == null) : department.Departments).OrderBy(department => department.Name);
    foreach(var item in departments)
    {
      if( availabilitySettingsService.AvailableForUser(item, user.SID)
          || availabilitySettingsService.HasItemsAvailableForUser(item, user.SID))
      {
        // The department totals here are computed with the user filter, as the equipment rows
        // are.
        var state = GetStateInPeriodByDepartment(item.Id, user);
        itemStatCollection.Add(DepartmentItemStat.GetInPeriod(item, state));
      }
    }

    // Only equipment directly in the department; sub-department equipment is covered by the
    // department rows above.
    foreach(var item in workCenters)
    {
      if(availabilitySettingsService.AvailableForUser(item, user.SID))
      {
        var state = GetStateInPeriodByEquipment(item.Id, user);
        itemStatCollection.Add(DepartmentItemStat.GetInPeriod(item, state));
      }
    }
    return itemStatCollection;
  }
  
  /// <summary>
  /// Gets the state in period.
  /// </summary>
  /// <param name="user">The user.</param>
  /// <returns></returns>
  public double[] GetStateInPeriod(UserInfo user = null)
  {
    // Covers every equipment known to the service.
    return GetStateInPeriod(GetEquipmentIds(), user);
  }

  /// <summary>
  /// Gets the state in period by equipment.
  /// </summary>
  /// <param name="id">The Equipment identifier.</param>
  /// <param name="user">The user.</param>
  /// <returns></returns>
  public double[] GetStateInPeriodByEquipment(long id, UserInfo user = null)
  {
    return GetStateInPeriod(new[] { id }, user);
  }

  /// <summary>
  /// Gets the state in period by department.
  /// </summary>
  /// <param name="departmentId">The Department identifier.</param>
  /// <param name="user">The user.</param>
  /// <returns></returns>
  public double[] GetStateInPeriodByDepartment(long departmentId, UserInfo user = null)
  {
    // Includes equipment in all sub-departments; an unknown department yields no ids and therefore
    // all-zero slots.
    var equipmentIds = GetEquipmentIdsByDepartment(departmentId);
    return GetStateInPeriod(equipmentIds, user);
  }

  /// <summary>
  /// Sums per-state durations over the given equipment and returns them in six slots. For example,
  /// two machines with 100 s and 50 s of Production give 150 in slot 1.
  /// </summary>
  private double[] GetStateInPeriod(IEnumerable<long> equipmentIds, UserInfo user)
  {
    var availableEquipmentIds = ExtractAvailableEquipmentIds(equipmentIds, user);
    // Slots follow GetStateIndex: SwitchedOn, Production, Undefined, Adjustment, EmergencyStop, SwitchedOff. States
    // mapped to -1 are dropped.
    var summaryDurationsCollection = new double[6];
    lock(equipmentStates)
    {
      // Every id must have an entry in equipmentStates, otherwise the indexer throws.
      var summaryStateDurationsInSeconds = availableEquipmentIds
        .SelectMany(workCenterId => equipmentStates[workCenterId].StateSummaryDurationsInSeconds)
        .GroupBy(p => p.Key)
        .ToDictionary(gr => gr.Key, gr => gr.DefaultIfEmpty().Sum(p => p.Value));
      foreach(var point in summaryStateDurationsInSeconds)
      {
        // Each state key occurs once after grouping, so each slot is assigned at most once.
        var index = GetStateIndex(point.Key);
        if(index != -1)
        {
          summaryDurationsCollection[index] = point.Value;
        }
      }
    }

    return summaryDurationsCollection;
  }

  
  /// <summary>
  /// Gets the state.
  /// </summary>
  /// <param name="user">The user.</param>
  /// <returns></returns>
  public long[] GetState(UserInfo user = null)
  {
    // Counts current states over all known equipment.
    return GetState(GetEquipmentIds(), user);
  }  
  
  /// <summary>
  /// Gets the state by equipment.
  /// </summary>
  /// <param name="equipmentId"></param>
  /// <returns></returns>
  public EquipmentStates GetStateByEquipment(long equipmentId)
  {
    var currentStateDurationInSeconds = 0L;
    var statesCollection = new long[6];
    lock(equipmentStates)
    {
      // The equipment must be known; an unknown id throws here.
      var equipmentState = equipmentStates[equipmentId];
      currentStateDurationInSeconds = equipmentState.CurrentStateDurationInSeconds;
      var index = GetStateIndex(equipmentState.CurrentState);
      if(index != -1)
      {
        statesCollection[index] = 1;
      }
    }
    return new EquipmentStates
    {
      States = statesCollection,
      PeriodDuration = currentStateDurationInSeconds,
    };
  }

  /// <summary>
  /// Gets the state by department.
  /// </summary>
  /// <param name="departmentId"></param>
  /// <param name="user">The user.</param>
  /// <returns></returns>
  public EquipmentStates GetStateByDepartment(long departmentId, UserInfo user = null)
  {
    // Only States is filled; PeriodDuration stays at its default because a department has no
    // single current state.
    var equipmentIds = GetEquipmentIdsByDepartment(departmentId);
    var statesCollection = GetState(equipmentIds, user);
    return new EquipmentStates
    {
      States = statesCollection,
    };
  }

  /// <summary>
  /// Counts how many pieces of equipment are currently in each state. For example, three machines,
  /// two in Production and one SwitchedOff, give [0, 2, 0, 0, 0, 1].
  /// </summary>
  private long[] GetState(IEnumerable<long> equipmentIds, UserInfo user = null)
  {
    var availableEquipmentIds = ExtractAvailableEquipmentIds(equipmentIds, user);
    var statesCollection = new long[6];

    lock(equipmentStates)
    {
      var states = availableEquipmentIds
        .Select(e => equipmentStates[e].CurrentState)
        .GroupBy(s => s)
        .ToDictionary(s => s.Key, s => s.Count());

      // Walking the enum values and mapping them keeps slot order fixed and skips states that have
      // no slot.
      foreach (var state in Enum.GetValues(typeof(MachineStateType)).Cast<MachineStateType>())
      {
        var index = GetStateIndex(state);
        if (index != -1 && states.ContainsKey(state))
          statesCollection[index] = states[state];
      }
    }

    return statesCollection;
  }
  
  /// <summary>
  /// Gets the value by state and identifier.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="id"></param>
  /// <param name="valueType"></param>
  /// <returns></returns>
  public T GetValue<T>(long id, EventInfoType valueType)
  {
    // Looks the entry up under the dictionary lock, then reads the value under the entry's own
    // lock, so the dictionary is not held during the read.
    EquipmentState equipmentState = null;

    lock(equipmentStates)
    {
      equipmentState = equipmentStates[id];
    }

    if(equipmentState == null)
    {
      return default(T);
    }

    lock(equipmentState)
    {
      return equipmentState.GetCustomValue<T>(valueType);
    }
  }
  
  /// <summary>
  /// Gets the state index.
  /// </summary>
  /// <param name="state"></param>
  /// <returns></returns>
  public static int GetStateIndex(MachineStateType state)
  {
    // Slot order used by every six-element array this service returns; any other state maps to -1
    // and is left out.
    switch (state)
    {
      case MachineStateType.SwitchedOn:
        return 0;
      case MachineStateType.Production:
        return 1;
      case MachineStateType.Undefined:
        return 2;
      case MachineStateType.Adjustment:
        return 3;
      case MachineStateType.EmergencyStop:
        return 4;
      case MachineStateType.SwitchedOff:
        return 5;
      default:
        return -1;
    }   
  }
  
  #region Managing EquipmentStates
  
  /// <summary>
  /// Recursive: adds the equipment to this department, then to each owner up to the root, so every
  /// ancestor's set contains it.
  /// </summary>
  private void AddInDepartment(DORSANEXDepartment dorsanexDepartment, long equipmentId)
  {
    // Equipment without a department is not placed in any set.
    if(dorsanexDepartment == null)
    {
      return;
    }
    // The lock is released before recursing, so each level takes it on its own.
    lock (equipmentIdsByDepartment)
    {
      var dorsanexDepartmentId = dorsanexDepartment.Id;
      if (!equipmentIdsByDepartment.TryGetValue(dorsanexDepartmentId, out var equipmentIds))
      {
        equipmentIdsByDepartment[dorsanexDepartmentId] = new HashSet<long> { equipmentId };
      }
      else
      {
        equipmentIds.Add(equipmentId);
      }
    }


    if (dorsanexDepartment.OwnerDepartment != null)
    {
      AddInDepartment(dorsanexDepartment.OwnerDepartment, equipmentId);
    }
  }

  /// <summary>
  /// Removes the equipment from every department set, wherever it appears, and drops sets that
  /// become empty so GetEquipmentIdsByDepartment finds no key for them.
  /// </summary>
  private void RemoveFromDepartment(long workCenterId)
  {
    lock (equipmentIdsByDepartment)
    {
      // ToArray takes a snapshot so entries can be removed from the dictionary inside the loop.
      foreach (var departmentItem in equipmentIdsByDepartment.ToArray())
      {
        if (departmentItem.Value.Contains(workCenterId))
        {
          departmentItem.Value.Remove(workCenterId);
          if (departmentItem.Value.Count==0)
          {
            equipmentIdsByDepartment.Remove(departmentItem.Key);
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns a copy so callers can enumerate it after the lock is released.
  /// </summary>
  private List<long> GetEquipmentIdsByDepartment(long departmentId)
  {
    var workCenterIds = new List<long>();
    lock (equipmentIdsByDepartment)
    {
      if (equipmentIdsByDepartment.TryGetValue(departmentId, out var ids))
      {
        workCenterIds.AddRange(ids);
      }
    }
    return workCenterIds;
  }

  /// <summary>
  /// Replaces any existing entry with a fresh EquipmentState, so re-adding equipment resets its
  /// tracked state.
  /// </summary>
  private void Add(DORSANEX.Equipment equipment)
  {
    lock(equipmentStates)
    {
      // The record context is built with false and TimeSpan.Zero for every equipment added here.
      var recordContext = new EquipmentStateRecordContext(downtimeReasonService, false, TimeSpan.Zero, dateTimeOffsetProvider);
      equipmentStates[equipment.Id] = new EquipmentState(equipment, recordContext);
    }
    mainChannelCacheLock.EnterWriteLock();
    // Registering the main channel lets CheckMainChannel start passing this driver's channel
    // events.
    mainChannelByDriverIdentifier[equipment.DriverIdentifier] = equipment.MainChannel;
    mainChannelCacheLock.ExitWriteLock();
    AddInDepartment(equipment.Department, equipment.Id);
  }
  
  /// <summary>
  /// Attaches a setting event storage to the equipment that owns it; storages with another owner
  /// type are ignored.
  /// </summary>
  private void Add(SettingEventStorage eventStorage)
  {
    // GetType is compared exactly, so an owner of a type derived from Equipment is also ignored.
    if(eventStorage == null || eventStorage.Owner.GetType() != typeof(DORSANEX.Equipment))
    {
      return;
    }
    lock(equipmentStates)
    {
      // The owner must already have an entry, otherwise the indexer throws.
      equipmentStates[eventStorage.Owner.Id].AddSettingEventStorage(eventStorage);
    }
  }

  /// <summary>
  /// Resolves the id first as equipment, then as a setting event storage; an id matching neither
  /// ends in Add(null), which returns at once.
  /// </summary>
  private void AddStructuralUnitEvent(long structuralUnitId)
  {
    var workCenter = Query.SingleOrDefault<Equipment>(structuralUnitId);
    if (workCenter != null)
    {
      Add(workCenter);

      // Driver counts are refreshed only while running; during startup InnerStart counts once
      // after loading everything.
      if (State == RuntimeState.Started)
      {
        DriverCountThreadWithoutSession();  
      }
      
      return;
    }

    var eventStorage = Query.SingleOrDefault<SettingEventStorage>(structuralUnitId);
    Add(eventStorage);
  }

  #endregion  

  /// <summary>
  /// A snapshot, so later callers work on a fixed id set.
  /// </summary>
  private long[] GetEquipmentIds()
  {
    lock(equipmentStates)
    {
      return equipmentStates.Keys.ToArray();
    }
  }

  /// <summary>
  /// A null user means no filtering. Otherwise the ids are intersected with the available
  /// equipment, which also removes duplicates; Intersect is deferred, so the availability query
  /// runs when the caller enumerates the result.
  /// </summary>
  IEnumerable<long> ExtractAvailableEquipmentIds(IEnumerable<long> equipmentIds, UserInfo user)
  {
    //limit available equipment
    IEnumerable<long> availableEquipmentIds = equipmentIds;
    if (user != null)
    {
      availableEquipmentIds = equipmentIds.Intersect(equipmentDataService.GetAvailableEquipments<EquipmentThinModel>().Select(workCenter => workCenter.Id));
    }

    return availableEquipmentIds;
  }

  /// <summary>
  /// Passes only channel-class events whose channel number equals the main channel registered for
  /// their driver; events from unregistered drivers are rejected.
  /// </summary>
  private bool CheckMainChannel(EventInfo eventInfo)
  {
    if(eventInfo.Class != DriverDeviceClass.Channel)
    {
      return false;
    }
    int? channelNumber = null;

    // A read lock lets several event streams check the map at once while Add and removal take the
    // write lock.
    mainChannelCacheLock.EnterReadLock();
    if (mainChannelByDriverIdentifier.TryGetValue(eventInfo.DriverIdentifier, out var number))
    {
      channelNumber = number;
    }
    mainChannelCacheLock.ExitReadLock();

    return channelNumber != null && channelNumber == eventInfo.Number;
  
  }

  /// <summary>
  /// Callback processing machine state change event. 
  /// </summary>
  /// <param name="eventInfo">Event info.</param>
  private void Callback(EventInfo eventInfo)
  {
    // Runs on the event source's threads; only the enqueue is locked, processing happens on
    // StatThread.
    lock(queue)
    {
      queue.Enqueue(eventInfo);
    }
    // Reset comes before Set so a waiter on IsEmptyQueue cannot see the queue as empty between
    // enqueueing and processing.
    IsEmptyQueue.Reset();
    queueEvent.Set();
  }

  /// <summary>
  /// Stat core. 
  /// </summary>
  private void StatThread()
  {
    // WaitAny returns the index of the signaled handle: 0 for shutdown ends the loop, 1 means
    // queued events.
    var waitHandles = new WaitHandle[]
      {
        shutdownEvent,
        queueEvent
      };

    // Marks the start of the current recalculation interval, used to shorten waits after events
    // arrive.
    var dateTimeOfPauseStart = DateTime.Now;
    var timespan = recalculateSummaryDurationsPeriod;

    var signal = WaitHandle.WaitAny(waitHandles, (int)timespan.TotalMilliseconds);
    while(signal != 0)
    {
      try
      {
        switch (signal)
        {
          // Drains the whole queue at once and applies each event to every equipment sharing its
          // driver state identifier.
          case 1:
            IsEmptyQueue.Reset();

            EventInfo[] eventInfos;
            lock (queue)
            {
              eventInfos = queue.ToArray();
              queue.Clear();
            }

            // Machine state events are dequeued and discarded here.
            foreach (var eventInfo in eventInfos.Where(e => !(e is MachineStateEventInfo)))
            {
              var driverStateIdentifier = eventInfo.DriverStateIdentifier;
              var value = GetValue(eventInfo);
              var valueType = eventInfo.EventInfoType;
              //processing other events except MachineStateEventInfo
              lock (equipmentStates)
              {
                // Several equipment entries can share a driver state identifier; each one gets the
                // value.
                foreach (var workCenter in equipmentStates.Where(e => e.Value.DriverStateIdentifiers.Contains(driverStateIdentifier)))
                {
                  workCenter.Value.SetCustomValue(valueType, value);
                }
              }

              // NC program changes are also pushed to hub clients as a map from equipment id to
              // the program state, which is null when the program is not running.
              if (eventInfo.EventInfoType == EventInfoType.NCProgram)
              {
                var events = new Dictionary<long, NCProgramState>();
                lock (equipmentStates)
                {
                  events = equipmentStates.Where(e => e.Value.DriverStateIdentifiers.Contains(driverStateIdentifier)).ToDictionary(e => e.Key, e => (NCProgramState)value);
                }
                DorsanexHub.Invoke(hubContext, "onEquipmentProgramChanged", events);
                
              }
            }

            // Keeps recalculation close to the five-second period despite event wake-ups: events
            // after 2 s leave a 3 s wait; after more than 5 s the wait becomes zero and the next
            // WaitAny times out at once.
            var timeDelta = DateTime.Now - dateTimeOfPauseStart;
            timespan = timeDelta > recalculateSummaryDurationsPeriod ? new TimeSpan() : recalculateSummaryDurationsPeriod - timeDelta;

            IsEmptyQueue.Set();
            break;
          // 258 is WaitHandle.WaitTimeout, so this runs when the interval elapses with no event.
          case 258:
            lock (equipmentStates)
            {
              foreach (var workCenter in equipmentStates.Values)
              {
                workCenter.RecalculateStateSummaryDurations();
              }
            }
            // A new interval starts after each recalculation.
            dateTimeOfPauseStart = DateTime.Now;
            timespan = recalculateSummaryDurationsPeriod;
            break;
        }
        signal = WaitHandle.WaitAny(waitHandles, timespan);
      }
      catch (Exception ex)
      {
        // Errors are logged and the loop continues; only the shutdown signal ends the thread.
        logger.LogError(ex, "Error in main statistics thread:");
      }
    }
    
  }

  /// <summary>
  /// Converts an event into the value stored on equipment: an NC program event becomes an
  /// NCProgramState while running and null otherwise, so a stopped program clears the value; any
  /// other event is stored as is.
  /// </summary>
  private static object GetValue(EventInfo eventInfo)
  {
    if(!(eventInfo is NCProgramEventInfo ncProgramEventInfo))
    {
      return eventInfo;
    }
    return ncProgramEventInfo.Status == MachineProgramStatus.Running
      ? new NCProgramState(ncProgramEventInfo.Number, ncProgramEventInfo.MainProgram)
      : null;
  }

  /// <summary>
  /// Returns null when the server record is missing, the server is inactive or any call fails; the
  /// caller counts a null result as zero.
  /// </summary>
  private async Task<DriverCountersModel> GetServerDriversStatisticAsync(long serverId)
  {
    try
    {
      // The server lookup runs inside the system session executor.
      var endpoint = systemSessionExecutor.Execute(() =>
                                                   {
                                                     var dorsanexServer = Query.All<Server>()
                                                       .SingleOrDefault(item => item.Id == serverId);
                                                     return dorsanexServer?.ToDorsanexServerEndpoint();
                                                   });
      if(endpoint == null)
      {
        logger.LogWarning("Fail to get simple statistics for DORSANEX Server with ID '{ServerId}'. The server record was not found.", serverId);
        return null;
      }
      
      if(!serverManager.ServerIsActive(serverId))
      {
        logger.LogWarning("Fail to get simple statistics for DORSANEX Server '{ServerName}'. The server is not available.", endpoint.Name);
        return null;
      }
      
      var drivers = await dorsanexServerSettingsRestClient.GetDriversAsync(endpoint);
      var driverStatuses = await dorsanexServerSettingsRestClient.GetDriversStatusAsync(endpoint);

      // Total is the driver count, active are statuses neither dirty nor down, inactive are
      // drivers without a status, fault are dirty or down. For example, 10 drivers and 8 statuses
      // with 2 faulty give 10, 6, 2, 2.
      return new DriverCountersModel(drivers.Length,
                                     driverStatuses.Count(x => !x.IsMachineDirtyState && !x.IsMachineDown),
                                     drivers.Length - driverStatuses.Length,
                                     driverStatuses.Count(x => x.IsMachineDirtyState || x.IsMachineDown));
    }
    catch(Exception ex)
    {
      logger.LogError(ex, "Error while getting simple statistics for DORSANEX Server with ID '{ServerId}'", serverId);
      return null;
    }

  }
  
  /// <summary>
  /// Queries all servers in parallel, blocks until all finish and sums the counters; it is called
  /// from the timer, server activation and deactivation, and equipment add or remove.
  /// </summary>
  private void DriverCountThreadWithoutSession(object state = null)
  {
    var tasks = serverManager.GetServerIds()
      .Select(GetServerDriversStatisticAsync).ToArray();

    Task.WaitAll(tasks);

    DriverCount = new DriverCountersModel(tasks.Sum(t => t.Result?.Total ?? 0),
                                          tasks.Sum(t => t.Result?.Active ?? 0),
                                          tasks.Sum(t => t.Result?.Inactive ?? 0),
                                          tasks.Sum(t => t.Result?.Fault ?? 0));
  }

  /// <summary>
  /// Applies a state record to its equipment; records for unknown equipment are ignored.
  /// </summary>
  private void HandleEquipmentStateChangedEvent(EquipmentStateRecordModel model)
  {
    EquipmentState equipmentState;
    lock(equipmentStates)
    {
      if(!equipmentStates.TryGetValue(model.EquipmentId, out equipmentState))
      {
        return;
      }
    }

    // Runs after the dictionary lock is released.
    equipmentState.ChangeState(model);
    // Clients are notified only for an open record (no end date), with the equipment's one-hot
    // states and the unfiltered counts over all equipment.
    if (model.EndDate == null)
    {
      DorsanexHub.Invoke(hubContext, "onEquipmentStateChanged", new { model.EquipmentId, GetStateByEquipment(model.EquipmentId).States });
      DorsanexHub.Invoke(hubContext, "onRootStateChanged", GetState());
    }
    
  }

  private void HandleStructuralUnitEvent(IStructuralUnitActionDto eventDto)
  {
    // Keeps the caches in line with structural changes; removed departments, enterprises and sites
    // need no action here.
    switch (eventDto)
    {
        //Nothing to do with these dtos
        case DepartmentRemovedActionDto:
        case EnterpriseRemovedActionDto:
        case SiteRemovedActionDto:
          break;
      // Removal clears the equipment's state, main-channel entry and department membership, then
      // recounts drivers.
      case EquipmentRemovedActionDto removedEquipmentDto:
        lock (equipmentStates)
        {
          equipmentStates.Remove(removedEquipmentDto.Id);
        }

        if (mainChannelByDriverIdentifier.ContainsKey(removedEquipmentDto.DriverIdentifier))
        {
          mainChannelCacheLock.EnterWriteLock();
          mainChannelByDriverIdentifier.Remove(removedEquipmentDto.DriverIdentifier);
          mainChannelCacheLock.ExitWriteLock();
        }

        RemoveFromDepartment(removedEquipmentDto.Id);
        DriverCountThreadWithoutSession();
        break;
      // Membership is cleared first, then Add rebuilds it under the new department chain and
      // resets the equipment's state.
      case EquipmentMigratedActionDto migratedEquipmentDto:
        RemoveFromDepartment(migratedEquipmentDto.Id);
        AddStructuralUnitEvent(eventDto.Id);
        break;
      // Any other action re-reads the unit by id and adds or refreshes it.
      default:
        AddStructuralUnitEvent(eventDto.Id);
        break;
    }
  }

  /// <inheritdoc />
  protected override void InnerStart()
  {
    base.InnerStart();

    // The ids are read in one session, then each equipment is loaded and added in its own session.
    var workCenterIds = new long[]{};

    systemSessionExecutor.Execute(
      () =>
      {
        workCenterIds = Query.All<Equipment>().Select(workCenter => workCenter.Id).ToArray();
      });

    foreach(var workCenterId in workCenterIds)
    {
      systemSessionExecutor.Execute(
        () =>
        {
          var workCenter = Query.Single<Equipment>(workCenterId);
          Add(workCenter);
        });
    }

    // Counts once before the timer starts.
    DriverCountThreadWithoutSession();

    // Subscriptions are made after all equipment is added, so incoming events find existing
    // entries.
    subscriptions.Add(
      structuralUnitNotifier.Subscribe<IStructuralUnitActionDto>(HandleStructuralUnitEvent)
    );

    subscriptions.AddRange(
      new IDisposable[]
      {
        eventSource.EventsOf<EquipmentStateRecordModel>().Subscribe(HandleEquipmentStateChangedEvent),
        eventSource.EventsOf<MachineStateEventInfo>().Where(CheckMainChannel).Subscribe(Callback),
        eventSource.EventsOf<NCProgramEventInfo>().Where(CheckMainChannel).Subscribe(Callback),
        eventSource.EventsOf<MachineModeEventInfo>().Where(CheckMainChannel).Subscribe(Callback),
        eventSource.EventsOf<MessageEventInfo>().Where(CheckMainChannel).Subscribe(Callback),

      });
    serverManager.ServerActivated += () => DriverCountThreadWithoutSession();
    serverManager.ServerDeactivated += () => DriverCountThreadWithoutSession();
    
    // The shutdown event must exist before the thread starts, because StatThread puts it in its
    // wait array.
    shutdownEvent = new ManualResetEvent(false);
    workingThread = new Thread(StatThread) { IsBackground = true };
    workingThread.Start();
    driverCountThreadTimer?.Dispose();
    // The first tick is immediate and later ticks follow every minute.
    driverCountThreadTimer = new Timer(DriverCountThreadWithoutSession, null, new TimeSpan(0, 0, 0), new TimeSpan(0, 1, 0));
  }

  /// <inheritdoc />
  protected override void InnerStop()
  {
    // Stops the timer and event flow first so no new work arrives, then signals and joins the
    // worker thread.
    base.InnerStop();
    if(driverCountThreadTimer != null)
    {
      driverCountThreadTimer.Dispose();
      driverCountThreadTimer = null;
    }
    
    foreach(var subscription in subscriptions)
    {
      subscription?.Dispose();
    }
    subscriptions.Clear();

    shutdownEvent?.Set();
    workingThread?.Join();
    workingThread = null;
    shutdownEvent = null;
  }

  private Thread workingThread;
  private Timer driverCountThreadTimer;
  private ManualResetEvent shutdownEvent;

  private readonly IEventSource eventSource;
  private readonly IHubContext<DorsanexHub> hubContext;
  private readonly IEquipmentDataService equipmentDataService;
  private readonly ISystemSessionExecutor systemSessionExecutor;
  private readonly IAvailabilitySettingsService availabilitySettingsService;
  private readonly IStructuralUnitNotifier structuralUnitNotifier;
  private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
  private readonly ILogger<EquipmentStatisticService> logger;
  private readonly ServerManager serverManager;
  private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
  private readonly DowntimeReasonService downtimeReasonService;

  /// <summary>
  /// DriverCount starts at zeros until the first count completes.
  /// </summary>
  public EquipmentStatisticService(DowntimeReasonService downtimeReasonService, ServerManager serverManager,
                                   ISystemSessionExecutor systemSessionExecutor,
                                   IHubContext<DorsanexHub> hubContext, ILogger<EquipmentStatisticService> logger,
                                   IEventSource eventSource, IEquipmentDataService equipmentDataService,
                                   IAvailabilitySettingsService availabilitySettingsService,
                                   IStructuralUnitNotifier structuralUnitNotifier,
                                   IDateTimeOffsetProvider dateTimeOffsetProvider,
                                   IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient)
  {
    this.downtimeReasonService = downtimeReasonService;
    this.serverManager = serverManager;
    this.systemSessionExecutor = systemSessionExecutor;
    this.hubContext = hubContext;
    this.logger = logger;
    this.eventSource = eventSource;
    this.equipmentDataService = equipmentDataService;
    this.availabilitySettingsService = availabilitySettingsService;
    this.structuralUnitNotifier = structuralUnitNotifier;
    this.dateTimeOffsetProvider = dateTimeOffsetProvider;
    this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
    DriverCount = new DriverCountersModel(0,0,0,0);
  }
}
