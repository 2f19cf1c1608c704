/*
 * Keeps the in-memory set of signals, feeds every driver event to each of them and pushes state
 * and fire notifications to SignalR subscribers. Start subscribes to the internal event and fire
 * subjects, to equipment and driver-invalidation actions and to 24 event-source streams. It then
 * loads equipment into the device-info cache, builds a signal for each stored entity and starts a
 * background notification thread. Events enter through RegisterEvent and are dispatched under the
 * read lock. A signal's Fired event becomes a FireEventInfo that passes through a second subject
 * to the fire-context collector, while structure changes take the write lock and update every
 * signal.
 */
using System.Collections.Concurrent;
using System.Reactive.Subjects;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host;
using Lanlafen.DORSANEX.Host.IndicatorValidation;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using ActiveToolEventInfo = Lanlafen.DORSANEX.EventManager.ActiveToolEventInfo;
using AxisLoadEventInfo = Lanlafen.DORSANEX.EventManager.AxisLoadEventInfo;
using EquipmentsEventInfo = Lanlafen.DORSANEX.EventManager.EquipmentsEventInfo;
using DriverDeviceClass = Lanlafen.DORSANEX.Contracts.DriverDeviceClass;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class SignalService(ILogger<SignalService> logger,
                           SignalFireSignalRNotifier signalFireSignalRNotifier,
                           SignalStateSignalRNotifier signalStateSignalRNotifier,
                           ISignalsDataMapper signalsDataMapper,
                           ISystemSessionExecutor systemSessionExecutor,
                           IEventSource eventSource,
                           IEquipmentMapper equipmentMapper,
                           IStructuralUnitNotifier structuralUnitNotifier,
                           IDateTimeOffsetProvider clock,
                           ISignalFireContextCollector fireContextCollector,
                           ISignalFactory signalFactory,
                           ISignalDeviceInfoCache signalDeviceInfoCache,
                           ILastEventInfoService lastEventInfoService)
    : RuntimeBase, ISignalService, ISignalUpdateService
{
    private readonly ILogger<SignalService> logger = logger;
    private readonly ISignalsDataMapper signalsDataMapper = signalsDataMapper;
    private readonly ISystemSessionExecutor systemSessionExecutor = systemSessionExecutor;
    private readonly IEventSource eventSource = eventSource;
    private readonly IEquipmentMapper equipmentMapper = equipmentMapper;
    private readonly IStructuralUnitNotifier structuralUnitNotifier = structuralUnitNotifier;
    private readonly IDateTimeOffsetProvider clock = clock;
    private readonly ISignalFireContextCollector fireContextCollector = fireContextCollector;
    private readonly ISignalFactory signalFactory = signalFactory;
    private readonly ISignalDeviceInfoCache signalDeviceInfoCache = signalDeviceInfoCache;
    private readonly ILastEventInfoService lastEventInfoService = lastEventInfoService;
    /// <summary>
    /// Holds each subscription taken in InnerStart; InnerStop disposes them and clears the list so
    /// a later start adds fresh ones.
    /// </summary>
    private readonly List<IDisposable?> subscriptions = new List<IDisposable?>();
    private readonly List<Signal> signals = new List<Signal>();
    /// <summary>
    /// Recursion is needed because calls nest on one thread. InitializeSignal holds the write lock
    /// and calls InitializeNewSignal, which enters it again. A replay under the write lock can also
    /// run the schedule callback, which in SignalsScheduleNotifier registers events that
    /// HandleEvent handles under the read lock.
    /// </summary>
    private readonly ReaderWriterLockSlim lockObject = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    private readonly Subject<ILighweightEventInfo> eventsSubject = new Subject<ILighweightEventInfo>();
    private readonly Subject<FireEventInfo> firedEventsSubject = new Subject<FireEventInfo>();
    /// <summary>
    /// Auto-reset: each Set releases one Notify pass of the worker thread, and several Sets made
    /// before the thread wakes collapse into a single pass.
    /// </summary>
    private readonly AutoResetEvent subscribeEvent = new AutoResetEvent(false);
    /// <summary>
    /// Manual-reset and set by InnerStop; it stays signalled so the worker loop ends, and
    /// InnerStart resets it.
    /// </summary>
    private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
    private Thread? workingThread;
    public SignalStateSignalRNotifier StateSignalRNotifier { get; } = signalStateSignalRNotifier;
    public SignalFireSignalRNotifier FireSignalRNotifier { get; } = signalFireSignalRNotifier;
    public bool IsInitialized { get; private set; }
    /// <summary>
    /// Set by SetScheduleForceNotifyCallback and invoked after each replay of last events, so
    /// schedule state is registered again for the signals.
    /// </summary>
    private Action? forceScheduleNotify;

    #region protected methods
    protected override void InnerStart()
    {
        base.InnerStart();

        this.subscriptions.Add(this.eventsSubject.Subscribe(e => HandleEvent(e)));
        this.subscriptions.Add(this.firedEventsSubject.Subscribe(e => HandleFiredEvent(e)));
        this.subscriptions.Add(this.structuralUnitNotifier.Subscribe<EquipmentActionDto>(HandleEquipmentEvent));
        this.subscriptions.Add(this.structuralUnitNotifier.Subscribe<DriverIdentifierInvalidateActionDto>(HandleDriverEvent));
        this.subscriptions.AddRange(Subscribe());

        // Reset so that after a stop and restart the new worker thread does not exit at once.
        this.stopEvent!.Reset();
        try
        {
            // Loading runs in a system session: equipment is cached first, then each stored signal
            // entity is built. A failure ends the remaining loading but is only logged.
            this.systemSessionExecutor.Execute(() =>
            {
                Query.All<Equipment>().ForEach(AddEquipment);
                Query.All<SignalEntity>().ForEach(InitializeSignal);
            });
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error during initialization of SignalService:");
        }

        // Set even when loading failed, so the service reports initialized with whatever signals
        // were built.
        IsInitialized = true;

        // Background thread so it does not keep the process alive; it runs until stopEvent is set.
        this.workingThread = new Thread(NotifyFiresSubscribers) { IsBackground = true };
        this.workingThread.Start();
    }

    protected override void InnerStop()
    {
        base.InnerStop();

        // The stop event is set and the thread joined before subscriptions are disposed, so the
        // worker has finished by the time they go.
        this.stopEvent!.Set();
        this.workingThread?.Join();

        foreach (IDisposable? subscription in this.subscriptions)
        {
            subscription?.Dispose();
        }
        this.subscriptions.Clear();
    }

    #endregion

    #region public interface methods

    /// <summary>
    /// Replaces any signal with the same id: the old one is disposed and dropped, then a new one is
    /// built from the entity. Errors are logged, not thrown.
    /// </summary>
    public void InitializeSignal(SignalEntity signalEntity)
    {
        this.lockObject.EnterWriteLock();

        try
        {
            Signal? existsSignal = this.signals.FirstOrDefault(s => s.Id == signalEntity.Id);
            if (existsSignal != null)
            {
                existsSignal.Dispose();
                this.signals.Remove(existsSignal);
            }

            InitializeNewSignal(signalEntity);
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }
    }

    /// <summary>
    /// Builds the signal through the factory, hooks its Fired event and, when it is enabled,
    /// replays the last known events of all its drivers (Guid.Empty). A factory failure is logged
    /// and no signal is added.
    /// </summary>
    private void InitializeNewSignal(SignalEntity signalEntity)
    {
        this.lockObject.EnterWriteLock();

        try
        {
            Signal signal = this.signalFactory.Create(signalEntity);

            signal.Fired += OnSignalFired;
            this.signals.Add(signal);

            if (signal.Enabled)
            {
                UpdateSignalActualValue(signal, Guid.Empty);
            }
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error initializing signal (signalId = {SignalEntityId}:", signalEntity.Id);
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }
    }

    /// <summary>
    /// Drops the signal from the list; an unknown id does nothing.
    /// </summary>
    public void RemoveSignal(long signalId)
    {
        this.lockObject.EnterWriteLock();

        try
        {
            Signal? removeSignal = this.signals.SingleOrDefault(s => s.Id == signalId);
            if (removeSignal == null)
            {
                return;
            }

            this.signals.Remove(removeSignal);
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }
    }

    /// <summary>
    /// Maps the signal's state filtered by the request's departments and equipments. An unknown id
    /// raises SignalNotFoundException, which is caught and logged, so the caller gets null.
    /// </summary>
    public SignalStateInfo? GetCurrentSignalState(SignalStateRequest request)
    {
        this.lockObject.EnterReadLock();
        try
        {
            Signal? signal = this.signals.FirstOrDefault(s => s.Id == request.SignalId);
            if (signal == null)
            {
                throw new SignalNotFoundException(request.SignalId);
            }

            return this.signalsDataMapper.Map(signal, request.Departments, request.Equipments);
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
            return null;
        }
        finally
        {
            this.lockObject.ExitReadLock();
        }
    }

    /// <summary>
    /// Lists the drivers the signal tracks that also have a matching work center; drivers without
    /// one are left out. An unknown signal id yields an empty array, and other errors are logged
    /// and rethrown.
    /// </summary>
    public SignalDriverInfo[] GetSignalDriverList(long signalId)
    {
        this.lockObject.EnterReadLock();
        try
        {
            var signal = this.signals.FirstOrDefault(s => s.Id == signalId);
            if (signal == null)
            {
                return Array.Empty<SignalDriverInfo>();
            }

            List<SignalDriverInfo> driverInfos = [];
            foreach (Guid driverIdentifier in signal.DriverSignals.Keys)
            {
                var workCenterModel = signal.WorkCenters.FirstOrDefault(workCenterModel => workCenterModel.DriverIdentifier == driverIdentifier);
                if (workCenterModel != null)
                {
                    driverInfos.Add(new SignalDriverInfo(driverIdentifier, workCenterModel.Driverinfo));
                }
            }

            return driverInfos.ToArray();
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
            throw;
        }
        finally
        {
            this.lockObject.ExitReadLock();
        }
    }

    /// <summary>
    /// Entry point for driver events; OnNext runs HandleEvent through the subscription made in
    /// InnerStart.
    /// </summary>
    public void RegisterEvent(ILighweightEventInfo eventInfo)
    {
        this.eventsSubject.OnNext(eventInfo);
    }

    /// <summary>
    /// Every signal sees every event, but a state notification goes out only for signals that track
    /// the event's driver. An exception from one signal ends the loop for the remaining signals.
    /// </summary>
    private void HandleEvent(ILighweightEventInfo eventInfo)
    {
        this.lockObject.EnterReadLock();
        try
        {
            foreach (Signal signal in this.signals)
            {
                signal.OnEvent(eventInfo);
                if (signal.DriverSignals.ContainsKey(eventInfo.DriverIdentifier))
                {
                    StateSignalRNotifier.NotifyClients(signal);
                }
            }
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitReadLock();
        }
    }

    /// <summary>
    /// Runs in a system session with a normal transaction. If no signal has the id, the lambda
    /// returns before the Set, so the worker is not woken. Otherwise, even after a logged error,
    /// subscribeEvent wakes the worker to run Notify.
    /// </summary>
    private void HandleFiredEvent(FireEventInfo fireInfo)
    {
        this.systemSessionExecutor.Execute(() =>
        {
            this.lockObject.EnterReadLock();
            try
            {
                Signal? signal = this.signals.FirstOrDefault(s => s.Id == fireInfo.SignalId);
                if (signal == null)
                {
                    return;
                }
                this.fireContextCollector.Add(signal, fireInfo);
                StateSignalRNotifier.NotifyClients(signal);
                FireSignalRNotifier.NotifyClients(signal);
            }
            catch (Exception exc)
            {
                this.logger.LogError(exc, "Error");
            }
            finally
            {
                this.lockObject.ExitReadLock();
            }
            this.subscribeEvent.Set();
        }, TransactionMode.Normal);
    }

    /// <summary>
    /// Created and changed actions reload the Equipment by id and map it to a model; removed
    /// actions use the id and driver identifier carried in the DTO. Other action types are ignored.
    /// </summary>
    private void HandleEquipmentEvent(EquipmentActionDto action)
    {
        switch (action)
        {
            case EquipmentCreatedActionDto _:
                EquipmentCreated(this.equipmentMapper.Map<EquipmentModel>(Query.SingleOrDefault<Equipment>(action.Id)!));
                break;
            case EquipmentChangedActionDto _:
                EquipmentUpdated(this.equipmentMapper.Map<EquipmentModel>(Query.SingleOrDefault<Equipment>(action.Id)!));
                break;
            case EquipmentRemovedActionDto removedAction:
                EquipmentRemoved(removedAction.Id, removedAction.DriverIdentifier);
                break;
        }
    }

    private void HandleDriverEvent(DriverIdentifierInvalidateActionDto action)
    {
        this.signalDeviceInfoCache.Remove(action.DriverIdentifier);
    }

    /// <summary>
    /// Stamps the fire with the clock's current time and passes it to firedEventsSubject, whose
    /// subscriber is HandleFiredEvent.
    /// </summary>
    private void OnSignalFired(long signalId, ILighweightEventInfo eventInfo, SignalFireSource fireSource)
    {
        var fireInfo = new FireEventInfo(signalId, eventInfo, this.clock.Now, fireSource);
        this.firedEventsSubject.OnNext(fireInfo);
    }

    private void NotifyFiresSubscribers(object? o)
    {
        // WaitAny returns the index of the signalled handle: 0 is stopEvent and ends the loop, and
        // 1 is subscribeEvent and runs one Notify pass.
        WaitHandle[] waitHandles = [stopEvent!, subscribeEvent];
        while (WaitHandle.WaitAny(waitHandles) != 0)
        {
            this.fireContextCollector.Notify();
        }
    }

    #endregion

    #region Structure Events

    /// <summary>
    /// After every signal drops the department, the department is loaded and its subtree walked to
    /// evict cached device info for each equipment's driver.
    /// </summary>
    public void DepartmentRemoved(long departmentId)
    {
        this.lockObject.EnterWriteLock();
        try
        {
            this.signals.ForEach(s => s.DepartmentRemoved(departmentId));
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }

        var department = Query.Single<DORSANEXDepartment>(departmentId);
        RecursiveRemove(department);
    }

    /// <summary>
    /// Depth-first over sub-departments; each equipment's driver identifier is removed from the
    /// device-info cache.
    /// </summary>
    private void RecursiveRemove(DORSANEXDepartment department)
    {
        foreach (var equipment in department.Equipments)
        {
            this.signalDeviceInfoCache.Remove(equipment.DriverIdentifier);
        }

        foreach (var subDepartment in department.Departments)
        {
            RecursiveRemove(subDepartment);
        }
    }

    public void AddEquipment(Equipment equipment)
    {
        this.signalDeviceInfoCache.Add(equipment);
    }

    private void EquipmentCreated(EquipmentModel workCenter)
    {
        this.lockObject.EnterWriteLock();
        try
        {
            foreach (Signal signal in this.signals)
            {
                signal.EquipmentCreated(workCenter);
                // Replays last events for the new driver only when the signal still has a stored
                // entity and is enabled.
                if (Query.All<SignalEntity>().FirstOrDefault(se => se.Id == signal.Id) != null && signal.Enabled)
                {
                    UpdateSignalActualValue(signal, workCenter.DriverIdentifier);
                }
            }
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }
    }

    private void EquipmentUpdated(EquipmentModel workCenter)
    {
        this.lockObject.EnterWriteLock();
        try
        {
            foreach (Signal signal in this.signals)
            {
                signal.EquipmentUpdated(workCenter);

                // Same check as on creation, and again only the updated driver's last events are
                // replayed.
                if (Query.All<SignalEntity>().FirstOrDefault(se => se.Id == signal.Id) != null && signal.Enabled)
                {
                    UpdateSignalActualValue(signal, workCenter.DriverIdentifier);
                }
            }
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }
    }

    private void EquipmentRemoved(long equipmentId, Guid driverIdentifier)
    {
        this.lockObject.EnterWriteLock();
        try
        {
            foreach (Signal signal in this.signals)
            {
                signal.EquipmentRemoved(equipmentId);
            }
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }

        // Cache eviction is skipped when the removed equipment carries no driver identifier
        // (Guid.Empty).
        if (driverIdentifier != Guid.Empty)
        {
            this.signalDeviceInfoCache.Remove(driverIdentifier);
        }
    }

    /// <summary>
    /// Each signal drops the driver under the write lock, then the driver's cached device info is
    /// evicted.
    /// </summary>
    public void DriverRemoved(Guid driverIdentifier)
    {
        this.lockObject.EnterWriteLock();

        try
        {
            foreach (Signal signal in this.signals)
            {
                signal.DriverRemoved(driverIdentifier);
            }
        }
        catch (Exception exc)
        {
            this.logger.LogError(exc, "Error");
        }
        finally
        {
            this.lockObject.ExitWriteLock();
        }

        this.signalDeviceInfoCache.Remove(driverIdentifier);
    }

    #endregion

    /// <summary>
    /// Guid.Empty selects every driver the signal tracks, and any other value replays only that
    /// driver. For a signal with drivers A and B, Guid.Empty replays the last events of A and B,
    /// while A replays only A's. Indicator-validation rules are then seeded and the schedule
    /// callback, if set, is run.
    /// </summary>
    private void UpdateSignalActualValue(Signal signal, Guid driverIdentifier)
    {
        Guid[] driverIdentifiers = driverIdentifier == Guid.Empty ? signal.DriverSignals.Keys.ToArray() : [driverIdentifier];

        foreach (var eventInfo in this.lastEventInfoService.Get(driverIdentifiers))
        {
            signal.OnEvent(eventInfo);
        }

        InitializeIndicatorValidationRules(signal, driverIdentifiers);

        this.forceScheduleNotify?.Invoke();
    }

    /// <summary>
    /// Validation results are journal records, not last events, so the replay above leaves
    /// indicator-validation rules without a value. Each driver whose triggers hold such a rule that
    /// has seen no event yet is fed the driver's open validation records, oldest first.
    /// </summary>
    private void InitializeIndicatorValidationRules(Signal signal, Guid[] driverIdentifiers)
    {
        foreach (Guid driverIdentifier in driverIdentifiers)
        {
            if (!signal.DriverSignals.TryGetValue(driverIdentifier, out DriverSignal? driverSignal))
            {
                continue;
            }

            List<IRule> indicatorRules = driverSignal.Triggers.SelectMany(GetIndicatorTriggerRules).ToList();
            // All is true on an empty list, so a driver whose triggers hold no indicator rule is
            // skipped as well.
            if (indicatorRules.All(rule => rule.CurrentEventInfo != null))
            {
                continue;
            }

            // Open records are those without an EndDate, fed in order of StartDate with the oldest
            // first.
            var openRecords = Query.All<IndicatorValidationRecord>()
                .Where(record => record.DriverIdentifier == driverIdentifier && record.EndDate == null)
                .OrderBy(record => record.StartDate)
                .ToList();

            foreach (IndicatorValidationRecord record in openRecords)
            {
                signal.OnEvent(new IndicatorValidationEventInfo
                {
                    DriverIdentifier = record.DriverIdentifier,
                    Class = DriverDeviceClass.Machine,
                    EventStartTime = record.StartDate,
                    TimeStamp = record.StartDate,
                    Severity = record.ThresholdDescriptor?.Severity,
                    ControlProgramVersionId = record.ControlProgramVersion?.Id,
                    SubprogramId = record.Subprogram?.Id,
                    ParameterId = record.Parameter?.Id,
                    IndicatorId = record.Indicator?.Id,
                    ThresholdDescriptorId = record.ThresholdDescriptor?.Id,
                    ThresholdValue = record.ThresholdValue
                });
            }
        }
    }

    /// <summary>
    /// Collects the indicator-validation rules found in one trigger's rule tree; a null trigger or
    /// rule group yields an empty list.
    /// </summary>
    private static List<IRule> GetIndicatorTriggerRules(SignalTrigger? trigger)
    {
        List<IRule> indicatorTriggerRules = new();
        FillIndicatorTriggerRules(trigger?.RuleGroup, indicatorTriggerRules);
        return indicatorTriggerRules;
    }

    /// <summary>
    /// Walks the tree depth-first. A node counts only when it is an IRule whose Type is set and
    /// equals IndicatorValidationEventInfo, and a group's children are visited whether or not the
    /// group itself matched.
    /// </summary>
    private static void FillIndicatorTriggerRules(IRuleBase? ruleBase, List<IRule> rules)
    {
        if (ruleBase == null)
        {
            return;
        }

        if (ruleBase is IRule { Type: { } ruleType } rule && ruleType == typeof(IndicatorValidationEventInfo))
        {
            rules.Add(rule);
        }

        if (ruleBase is IRuleGroup ruleGroup)
        {
            foreach (var childRule in ruleGroup.Children)
            {
                FillIndicatorTriggerRules(childRule, rules);
            }
        }
    }

    /// <summary>
    /// Lazy iterator; AddRange in InnerStart enumerates it, creating one subscription for each
    /// listed event type.
    /// </summary>
    private IEnumerable<IDisposable> Subscribe()
    {
        yield return Subscribe<ActiveToolEventInfo>();
        yield return Subscribe<AxisLoadEventInfo>();
        yield return Subscribe<EquipmentsEventInfo>();
        yield return Subscribe<FeedRateEventInfo>();
        yield return Subscribe<FeedRateOverrideEventInfo>();
        yield return Subscribe<MachineModeEventInfo>();
        yield return Subscribe<MachineStateEventInfo>();
        yield return Subscribe<MachineStatisticsEventInfo>();
        yield return Subscribe<MagazineEventInfo>();
        yield return Subscribe<MagazinePlaceEventInfo>();
        yield return Subscribe<MessageEventInfo>();
        yield return Subscribe<MessageEventInfos>();
        yield return Subscribe<NCProgramEventInfo>();
        yield return Subscribe<NCSubProgramEventInfo>();
        yield return Subscribe<RapidTraverseOverrideEventInfo>();
        yield return Subscribe<SharedEventInfo>();
        yield return Subscribe<SpindleLoadEventInfo>();
        yield return Subscribe<SpindleOverrideEventInfo>();
        yield return Subscribe<SpindleSpeedEventInfo>();
        yield return Subscribe<ProcessingProgramRecordModel>();
        yield return Subscribe<MachineStateEventModel>();
        yield return Subscribe<MachineModeRecordModel>();
        yield return Subscribe<MessageEventModel>();
        yield return Subscribe<DownloadProgramRecordModel>();
    }

    /// <summary>
    /// Each change notification forwards its NewValue into RegisterEvent, so event-source data
    /// takes the same path as events registered directly.
    /// </summary>
    private IDisposable Subscribe<T>() where T : ILighweightEventInfo => this.eventSource.EventsIncludingPreviousOf<ObjectChanged<T>>().Subscribe(e =>
    {
        RegisterEvent(e.NewValue);
    });

    /// <summary>
    /// Holds one callback; a later call replaces the earlier one.
    /// </summary>
    public void SetScheduleForceNotifyCallback(Action action)
    {
        this.forceScheduleNotify = action;
    }
}
