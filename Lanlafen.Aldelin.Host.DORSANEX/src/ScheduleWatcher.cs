/*
 * Tracks which work schedule each piece of equipment follows and raises a shift-start event for
 * each piece when its schedule's current shift interval ends. Start loads equipment, schedules and
 * shift names in a system session, subscribes to schedule and equipment changes, and starts a loop
 * that calls CheckShiftStart about once per second; Stop cancels the loop and clears all state.
 * scheduleWorkCenters (schedule to equipment set) and timers (one TimerHolder per schedule) are
 * shared by the loop, the callbacks and callers; where both locks are held, scheduleWorkCenters is
 * taken before timersSyncRoot. nextRunTime lets the loop skip ticks until something can be due.
 */
using System.Collections.Concurrent;
using DORSANEX.Core;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ScheduleWatcher : IRuntimeService
  {
    public RuntimeState State { get; private set; }

    public void Start()
    {
      // Each equipment's driver id is recorded before it is attached to the schedule the service
      // returns for it, because building events reads that id.
      systemSessionExecutor.Execute(() => {
        foreach (var eq in equipmentDataService.GetAvailableEquipments<EquipmentThinModel>()) {
          driverIdentifierList[eq.Id] = eq.DriverIdentifier;
          var schedule = scheduleService.GetEquipmentSchedule(eq.Id, DateTimeOffset.MaxValue, DateTimeOffset.MaxValue, true);
          AddEquipmentAndSchedule(eq.Id, schedule.Id);
        }

        // Shift names are cached by id for NotifyBy; an id missing from this cache later yields
        // ShiftNameModel.Empty.
        foreach (var s in scheduleService.GetShifts()) {
          shiftList[s.Id] = s;
        }
      });

      // Drops subscriptions left by an earlier Start, so a repeated Start does not subscribe
      // twice.
      DisposeSubscriptions();
      subscriptions = new IDisposable[] {
        scheduleService.Subscribe<ScheduleActionDto>(OnScheduleChanged),
        structureUnitNotifier.Subscribe<EquipmentCreatedActionDto>(OnEquipmentCreating),
        structureUnitNotifier.Subscribe<EquipmentRemovedActionDto>(OnEquipmentRemoving),
      };
      // Only one loop exists at a time. After Stop the source is already cancelled, so it is
      // replaced before the new loop reads cts.Token.
      if (shiftStartTask == null) {
        if (cts.IsCancellationRequested) {
          cts.Dispose();
          cts = new CancellationTokenSource();
        }
        shiftStartTask = CheckShiftStartTask();
      }

      State = RuntimeState.Started;
      logger.LogInformation("Schedule watcher started");

      // Publishes current state for every known schedule without advancing timers or sending shift
      // notifications.
      NotifyCurrentState();
    }

    public void Stop()
    {
      // Set first, so a CheckShiftStart call that reads it afterwards returns at once.
      nextRunTime = DateTimeOffset.MaxValue;

      DisposeSubscriptions();

      // The cancelled source is replaced by the next Start, so a new loop can run after a
      // restart.
      cts.Cancel();

      try {
        // Cancellation during Task.Delay surfaces as an AggregateException wrapping a
        // TaskCanceledException, which derives from OperationCanceledException, and is swallowed;
        // any other failure leaves Stop.
        shiftStartTask?.Wait();
      } catch (AggregateException e) when (e.InnerException is OperationCanceledException) {
      }

      shiftStartTask = null;

      timers.Clear();
      driverIdentifierList.Clear();

      scheduleWorkCenters.Clear();

      shiftList.Clear();

      State = RuntimeState.NotStarted;
      logger.LogInformation("Schedule watcher stopped");
    }

    private void DisposeSubscriptions()
    {
      foreach (var subscription in subscriptions) {
        subscription.Dispose();
      }

      subscriptions = Array.Empty<IDisposable>();
    }

    /// <summary>
    /// Gives one row per equipment per timer; e.g. a timer for schedule 5 whose set holds {1, 2}
    /// yields two rows with the same NextRun. This relies on each timer having an entry in
    /// scheduleWorkCenters; RemoveEquipment and the removal handler drop both together.
    /// </summary>
    public EquipmentScheduleState[] GetEquipmentStates()
    {
      lock (timersSyncRoot) {
        return timers.SelectMany(t => scheduleWorkCenters[t.ScheduleId].Select(eq => new EquipmentScheduleState(eq, t.ScheduleId, t.NextRun)))
          .ToArray();
      }
    }

    /// <summary>
    /// CheckShiftStart catches its own exceptions, so a failing pass does not end the loop;
    /// cancellation during the delay ends the task as cancelled.
    /// </summary>
    private Task CheckShiftStartTask()
    {
      return Task.Run(async () => {
        while (!cts.Token.IsCancellationRequested) {
          CheckShiftStart();
          await Task.Delay(1000, cts.Token);
        }
      });
    }

    /// <summary>
    /// If no set contains the equipment, FirstOrDefault yields a default pair, so scheduleId is 0
    /// and RemoveEquipment finds nothing to remove unless schedule 0 is tracked.
    /// </summary>
    private void OnEquipmentRemoving(EquipmentRemovedActionDto action)
    {
      var equipmentId = action.Id;
      var scheduleId = scheduleWorkCenters
        .FirstOrDefault(p => p.Value.Any(eq => eq == equipmentId))
        .Key;
      // Runs asynchronously in a system session, so removal can finish after this handler returns.
      systemSessionExecutor.ExecuteAsync(() => {
        lock (scheduleWorkCenters) {
          driverIdentifierList.Remove(equipmentId);
        }
        RemoveEquipment(scheduleId, equipmentId);
      });
    }

    private void OnEquipmentCreating(EquipmentCreatedActionDto action)
    {
      var equipmentId = action.Id;
      systemSessionExecutor.ExecuteAsync(() => {
        if (equipmentDataService.TryGetAvailableEquipment<EquipmentThinModel>(equipmentId, out var eq)) {
          lock (scheduleWorkCenters) {
            // Add throws if the id is already recorded, which also skips the schedule step below
            // for that equipment.
            driverIdentifierList.Add(eq.Id, eq.DriverIdentifier);
          }
          var schedule = scheduleService.GetEquipmentSchedule(eq.Id, DateTimeOffset.MaxValue, DateTimeOffset.MaxValue, true);
          AddEquipmentAndSchedule(eq.Id, schedule.Id);
        }
      });
    }

    private void OnScheduleChanged(ScheduleActionDto action)
    {
      // Dispatches on the action's runtime type; any other ScheduleActionDto type throws
      // NotSupportedException.
      switch (action) {
      case StructuralUnitScheduleChanged uc: {
        var oldSchedule = uc.OldSchedule;
        // With a tracked old schedule, only its equipment is re-resolved. Otherwise (id 0 or
        // negative, or untracked) every tracked pair is checked.
        if (oldSchedule > 0 && scheduleWorkCenters.TryGetValue(oldSchedule, out var oldIds)) {
          // Copied because RemoveEquipment changes this same set inside the loop, which would
          // break enumeration of the live set.
          var oldEquipments = oldIds.ToArray();
          foreach (var equipmentId in oldEquipments) {
            var schedule = scheduleService.GetEquipmentSchedule(equipmentId, DateTimeOffset.MaxValue, DateTimeOffset.MaxValue, true);
            if (schedule.Id != oldSchedule) {
              RemoveEquipment(oldSchedule, equipmentId);
              AddEquipmentAndSchedule(equipmentId, schedule.Id);
            }
          }
        } else {
          (long schedule, long equipmentId)[] scheduleEquipments;
          // Snapshot taken under the lock, so the service calls below run without holding it and
          // the moves can edit the dictionary.
          lock (scheduleWorkCenters) {
            scheduleEquipments = scheduleWorkCenters.SelectMany(pair => pair.Value.Select(eq => (schedule: pair.Key, equipmentId: eq))).ToArray();
          }

          foreach (var (schedule, equipmentId) in scheduleEquipments) {
            var equipmentSchedule = scheduleService.GetEquipmentSchedule(equipmentId, DateTimeOffset.MaxValue, DateTimeOffset.MaxValue, true);
            if (equipmentSchedule.Id != schedule) {
              RemoveEquipment(schedule, equipmentId);
              AddEquipmentAndSchedule(equipmentId, equipmentSchedule.Id);
            } else {
              // An unchanged assignment still refreshes that schedule's timer from its current
              // interval, once per piece of equipment on it.
              AddOrUpdateSchedule(equipmentSchedule.Id);
            }
          }
        }
      }
        break;
      case ScheduleChangeActionDto c: {
        // Refreshes the timer once per attached piece; re-adding an id to its own set leaves the
        // set unchanged.
        if (scheduleWorkCenters.TryGetValue(c.ScheduleId, out var ids)) {
          foreach (var id in ids) {
            AddEquipmentAndSchedule(id, c.ScheduleId);
          }
        }
      }
        break;
      case ScheduleRemovedActionDto a: {
        // ids keeps referring to the removed set, so the loop below can move each former member to
        // whatever schedule the service now returns.
        if (scheduleWorkCenters.TryGetValue(a.ScheduleId, out var ids)) {
          lock (scheduleWorkCenters) {
            // The entry and the timer for this schedule go before reassignment.
            scheduleWorkCenters.Remove(a.ScheduleId);
            lock (timersSyncRoot) {
              timers.RemoveWhere(t => t.ScheduleId == a.ScheduleId);
            }
          }

          foreach (var id in ids) {
            var schedule = scheduleService.GetEquipmentSchedule(id, DateTimeOffset.MaxValue, DateTimeOffset.MaxValue, true);
            AddEquipmentAndSchedule(id, schedule.Id);
          }
        }
      }
        break;
      default:
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Removing a missing schedule id does nothing. An emptied set loses its entry and its timer,
    /// and nextRunTime becomes the earliest remaining NextRun, or MaxValue when no timer remains.
    /// </summary>
    private void RemoveEquipment(long scheduleId, long equipmentId)
    {
      lock (scheduleWorkCenters) {
        if (scheduleWorkCenters.TryGetValue(scheduleId, out var hashSet)) {
          hashSet.Remove(equipmentId);
          if (hashSet.Count == 0) {
            scheduleWorkCenters.Remove(scheduleId);
            lock (timersSyncRoot) {
              timers.RemoveWhere(t => t.ScheduleId == scheduleId);
              if (timers.Any()) {
                nextRunTime = timers.Min(t => t.NextRun);
              } else {
                nextRunTime = DateTimeOffset.MaxValue;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// The timer is refreshed while scheduleWorkCenters is still held, so timersSyncRoot is taken
    /// nested inside it.
    /// </summary>
    private void AddEquipmentAndSchedule(long equipmentId, long scheduleId)
    {
      lock (scheduleWorkCenters) {
        if (!scheduleWorkCenters.TryGetValue(scheduleId, out var set)) {
          set = new HashSet<long>();
          scheduleWorkCenters.Add(scheduleId, set);
        }

        set.Add(equipmentId);
        AddOrUpdateSchedule(scheduleId);
      }
    }

    /// <summary>
    /// nextRunTime only moves earlier here: with nextRunTime at 10:00, an interval ending at 08:00
    /// sets 08:00, and one ending at 12:00 leaves 10:00. Any exception is logged and swallowed.
    /// </summary>
    private void AddOrUpdateSchedule(long scheduleId)
    {
      try {
        var scheduleInterval = scheduleService.GetCurrentShiftInterval(scheduleId);
        lock (timersSyncRoot) {
          // TimerHolder has no equality override, so this lookup by ScheduleId is what keeps one
          // timer per schedule.
          var holder = timers.FirstOrDefault(t => t.ScheduleId == scheduleId);
          if (holder == null) {
            holder = new TimerHolder(scheduleId, scheduleInterval.End);
            timers.Add(holder);
          } else {
            holder.SetNextRun(scheduleInterval.End);
          }
        }

        if (nextRunTime > scheduleInterval.End) {
          nextRunTime = scheduleInterval.End;
        }

        // Each change republishes the current state of all schedules.
        NotifyCurrentState();
      } catch (Exception e) {
        logger.LogError(e, "Exception in ScheduleWatcher.AddOrUpdateSchedule");
      }
    }

    private void CheckShiftStart()
    {
      try {
        var now = DateTimeOffset.Now;
        // Most ticks return here, because no timer can be due before nextRunTime.
        if (nextRunTime > now) {
          return;
        }

        TimerHolder[] all;
        lock (timersSyncRoot) {
          all = timers.ToArray();
        }

        // With no timers, nextRunTime is set to MaxValue, so later ticks return early until a
        // schedule is added.
        if (all.Length == 0) {
          nextRunTime = DateTimeOffset.MaxValue;
          return;
        }

        // Only strictly earlier times fire; a NextRun equal to now fires on a later tick.
        var toFire = all.Where(t => t.NextRun < now)
          .ToArray();

        // nextRunTime is left as it is, so the next tick checks again.
        if (toFire.Length == 0) {
          return;
        }

        NotifyBy(toFire, false);

        // Computed after NotifyBy has advanced the fired timers in place, so the minimum uses
        // their new NextRun.
        nextRunTime = all.Select(t => t.NextRun)
          .Min();
      } catch (Exception e) {
        logger.LogError(e, "Exception in ScheduleWatcher.CheckShiftStart");
      }
    }

    private void NotifyCurrentState()
    {
      try {
        TimerHolder[] all;
        lock (timersSyncRoot) {
          all = timers.ToArray();
        }

        NotifyBy(all, true);
      } catch (Exception e) {
        logger.LogError(e, "Exception in ScheduleWatcher.NotifyCurrentState");
      }
    }

    /// <summary>
    /// Builds one event per equipment per given timer, stamped with the start of the schedule's
    /// current shift interval. Events are collected in a synchronous system session and sent after
    /// it returns. Fired timers (isCurrentState false) move to the interval's end and also go to
    /// scheduleNotificationService; a current-state pass only registers events with the signal
    /// service.
    /// </summary>
    private void NotifyBy(TimerHolder[] toFire, bool isCurrentState)
    {
      var notifyItems = new List<EquipmentShiftStartEvent>();
      systemSessionExecutor.Execute(
        () => {
          foreach (var obj in toFire) {
            var scheduleInterval = scheduleService.GetCurrentShiftInterval(obj.ScheduleId);
            if (!shiftList.TryGetValue(scheduleInterval.ShiftId, out var shiftName)) {
              shiftName = ShiftNameModel.Empty;
            }

            lock (scheduleWorkCenters) {
              if (scheduleWorkCenters.TryGetValue(obj.ScheduleId, out var equipments)) {
                var nextRun = scheduleInterval.End;
                // The timer advances only if the schedule still has equipment and this is not a
                // current-state refresh; otherwise its NextRun stays in the past.
                if (!isCurrentState) {
                  obj.SetNextRun(nextRun);
                }
                foreach (var eq in equipments) {
                  // Start and OnEquipmentCreating record the driver id before the equipment is
                  // added to a set.
                  var driverIdentifier = driverIdentifierList[eq];
                  notifyItems.Add(new EquipmentShiftStartEvent(eq, driverIdentifier, shiftName, scheduleInterval.Start));
                }
              }
            }
          }
        });

      EquipmentShiftStartEvent[] items = notifyItems.ToArray();
      NotifySignalService(items);

      if (!isCurrentState) {
        Notify(items);
      }
    }

    /// <summary>
    /// Registration runs asynchronously in a system session and may finish after NotifyBy returns.
    /// </summary>
    private void NotifySignalService(EquipmentShiftStartEvent[] items) =>
      systemSessionExecutor.ExecuteAsync(() => {
        foreach (var item in items) {
          signalService.RegisterEvent(item);
        }
      });

    /// <summary>
    /// Sends one shift-started request per event, keyed by the event's work center.
    /// </summary>
    private void Notify(EquipmentShiftStartEvent[] items)
    {
      items.ForEach(item =>
        scheduleNotificationService.NotifyShiftStarted(new ScheduleNotificationRequest {
          WorkCenterId = item.WorkCenterId,
          CurrentShiftStart = item.TimeStamp, // у события он выражен из начальное время смены
        }));
    }

    #region Константы

    /// <summary>
    /// Static, so all ScheduleWatcher instances share this lock although each has its own timers.
    /// </summary>
    private static readonly object timersSyncRoot = new object();

    #endregion

    #region Члены объекта

    public ScheduleWatcher(
      IScheduleService scheduleService,
      IStructuralUnitNotifier structureUnitNotifier,
      IEquipmentDataService equipmentDataService,
      ISignalService signalService,
      ISystemSessionExecutor systemSessionExecutor,
      ILogger<ScheduleWatcher> logger,
      ScheduleNotificationService scheduleNotificationService)
    {
      this.scheduleService = scheduleService;
      this.structureUnitNotifier = structureUnitNotifier;
      this.equipmentDataService = equipmentDataService;
      this.signalService = signalService;
      this.systemSessionExecutor = systemSessionExecutor;
      this.logger = logger;
      this.scheduleNotificationService = scheduleNotificationService;

      nextRunTime = DateTimeOffset.MaxValue;

      // Registered at construction, so the callback can run before Start or after Stop; the timers
      // set is then empty and no events are produced.
      signalService.SetScheduleForceNotifyCallback(() => {
        NotifyCurrentState();
      });
    }

    #endregion

    #region Поля

    /// <summary>
    /// Schedule id to the ids of the equipment on it; a set emptied by RemoveEquipment is dropped
    /// along with its timer.
    /// </summary>
    private readonly Dictionary<long, HashSet<long>> scheduleWorkCenters = new Dictionary<long, HashSet<long>>();
    /// <summary>
    /// Equipment id to driver identifier; read for every event that is built.
    /// </summary>
    private readonly Dictionary<long, Guid> driverIdentifierList = new Dictionary<long, Guid>();
    private readonly Dictionary<long, ShiftNameModel> shiftList = new Dictionary<long, ShiftNameModel>();
    /// <summary>
    /// Replaced by Start when an earlier Stop has cancelled it.
    /// </summary>
    private CancellationTokenSource cts = new CancellationTokenSource();
    private IDisposable[] subscriptions = Array.Empty<IDisposable>();
    /// <summary>
    /// Time before which CheckShiftStart skips work. AddOrUpdateSchedule only lowers it;
    /// RemoveEquipment and CheckShiftStart recompute it from the timers.
    /// </summary>
    private DateTimeOffset nextRunTime = DateTimeOffset.MaxValue;
    private Task shiftStartTask;
    /// <summary>
    /// One TimerHolder per schedule; NotifyBy and AddOrUpdateSchedule change NextRun in place.
    /// </summary>
    private readonly HashSet<TimerHolder> timers = new HashSet<TimerHolder>();
    private readonly IScheduleService scheduleService;
    private readonly IStructuralUnitNotifier structureUnitNotifier;
    private readonly IEquipmentDataService equipmentDataService;
    private readonly ISignalService signalService;
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly ILogger<ScheduleWatcher> logger;
    private readonly ScheduleNotificationService scheduleNotificationService;

    #endregion

    #region Классы

    /// <summary>
    /// Reference type, so arrays copied from timers hold the same objects, and SetNextRun through a
    /// copy changes the stored timer.
    /// </summary>
    private class TimerHolder
    {
      public long ScheduleId { get; }

      public DateTimeOffset NextRun { get; private set; }

      public void SetNextRun(DateTimeOffset nextRun)
      {
        NextRun = nextRun;
      }

      public TimerHolder(long scheduleId, DateTimeOffset nextRun)
      {
        ScheduleId = scheduleId;
        NextRun = nextRun;
      }
    }

    /// <summary>
    /// Row returned by GetEquipmentStates; NextShiftStartTime holds the timer's NextRun, the end of
    /// the current shift interval.
    /// </summary>
    public class EquipmentScheduleState
    {
      public long EquipmentId { get;  }
      public long ScheduleId { get;  }
      public DateTimeOffset NextShiftStartTime { get;  }

      public EquipmentScheduleState(long equipmentId, long scheduleId, DateTimeOffset nextRun)
      {
        EquipmentId = equipmentId;
        ScheduleId = scheduleId;
        NextShiftStartTime = nextRun;
      }
    }

    #endregion
  }
}
