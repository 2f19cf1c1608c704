/*
 * Builds a signal from its stored entity: one DriverSignal per driver identifier, the departments
 * and machines the signal covers, and its timer triggers. OnEvent routes each incoming event to
 * the DriverSignal for that event's driver. Fires from driver signals and from timers pass the
 * same enabled and time-period checks before Fired is raised with the signal Id and the fire
 * source. enterpriseLock guards the department and machine lists, and lockSlim guards
 * driverSignals. The department and equipment change methods keep the two in step: a driver signal
 * is created when a machine on a new driver appears, and disposed once no listed machine uses that
 * driver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata.Ecma335;
using System.Threading;

using AutoMapper;

using DORSANEX.Core;
using DORSANEX.Core.Services;

using Microsoft.Extensions.Logging;

using Lanlafen.Core;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signal : IDisposable
{
    /// <summary>
    /// An event or timer fire passes only if at least one period contains its timestamp; with an
    /// empty list nothing passes, because Any returns false.
    /// </summary>
    readonly List<SignalTimePeriod> timePeriods;
    /// <summary>
    /// EquipmentCreated accepts a new machine only when its DepartmentId is listed here.
    /// </summary>
    readonly List<IdNameModel> departments;
    readonly List<EquipmentModel> workCenters;
    /// <summary>
    /// Guards departments and workCenters; driverSignals is guarded separately by lockSlim.
    /// </summary>
    readonly object enterpriseLock = new();
    /// <summary>
    /// One DriverSignal per driver identifier, shared by every machine on that driver.
    /// </summary>
    readonly Dictionary<Guid, DriverSignal> driverSignals;
    readonly List<TimeTrigger> timerTriggers;
    readonly ILogger<Signal> logger;
    readonly IDriverSignalFactory driverSignalFactory;
    /// <summary>
    /// Read lock for routing events in OnEvent; upgradeable and write locks for adding and removing
    /// driver signals.
    /// </summary>
    readonly ReaderWriterLockSlim lockSlim = new ReaderWriterLockSlim();

    bool disposed;

    public long Id { get; private set; }

    public bool Enabled { get; private set; }

    public string Name { get; private set; }

    public bool LogToDatabase { get; private set; }

    /// <summary>
    /// A read-only wrapper over the live dictionary, so later additions and removals show through
    /// it.
    /// </summary>
    public IReadOnlyDictionary<Guid, DriverSignal> DriverSignals =>
        new System.Collections.ObjectModel.ReadOnlyDictionary<Guid, DriverSignal>(driverSignals);

    /// <summary>
    /// Copies the list under enterpriseLock so callers can enumerate it while machines are added or
    /// removed.
    /// </summary>
    public EquipmentModel[] WorkCenters
    {
        get
        {
            lock (enterpriseLock)
                return workCenters.ToArray();
        }
    }

    /// <summary>
    /// Arguments are the signal Id, the event that caused the fire (null for timer fires) and the
    /// fire source.
    /// </summary>
    public event Action<long, ILighweightEventInfo, SignalFireSource> Fired;

    /// <summary>
    /// For tests
    /// </summary>
    [Obsolete("For tests")]
    internal Signal(bool enabled, string name, IEnumerable<SignalTimePeriod> periods, TimeSpan repeatTimeout,
        IEnumerable<Guid> driverIdentifiers, IEnumerable<SignalTrigger> triggers, ILogger<DriverSignal> logger,
        IDateTimeOffsetProvider clock)
    {
        Enabled = enabled;
        Name = name;
        timePeriods = periods.ToList();
        driverSignals = [];

        // Duplicate identifiers are skipped, so each driver gets one DriverSignal built with the
        // same timeout, triggers and clock.
        foreach (var driverIdentifier in driverIdentifiers)
        {
            if (driverSignals.ContainsKey(driverIdentifier))
                continue;
            DriverSignal driverSignal = new(driverIdentifier, repeatTimeout, triggers, logger, clock);
            driverSignal.Fired += OnDriverSignalFired;
            driverSignals[driverIdentifier] = driverSignal;
        }
    }

    public Signal(
        SignalEntity signalEntity,
        IDriverSignalFactory driverSignalFactory,
        IEquipmentMapper equipmentMapper,
        ILogger<Signal> logger)
    {
        this.logger = logger;
        this.driverSignalFactory = driverSignalFactory;

        Id = signalEntity.Id;
        LogToDatabase = signalEntity.LogToDatabase;
        Enabled = signalEntity.Enabled;
        Name = signalEntity.Name;
        timePeriods = signalEntity.TimePeriods.Select(tp => new SignalTimePeriod(tp)).ToList();

        departments = [];
        workCenters = [];
        driverSignals = [];

        // Machines without a Server are ignored entirely: they get no driver signal and are not
        // listed.
        var equipment = signalEntity.Equipment.Where(e => e.Server != null);
        foreach (var e in equipment)
        {
            // Several machines can share a driver, so a DriverSignal is created only for the first
            // machine seen with each identifier.
            if (!driverSignals.ContainsKey(e.DriverIdentifier))
            {
                var driverSignal = driverSignalFactory.Create(e.DriverIdentifier, signalEntity);
                driverSignal.Fired += OnDriverSignalFired;
                driverSignals[e.DriverIdentifier] = driverSignal;
            }

            workCenters.Add(equipmentMapper.Map<EquipmentModel>(e));
        }

        // A department is always recorded, but its machines are expanded only when none of the
        // directly selected machines belongs to it. With machine 7 of department 1 selected
        // directly and departments 1 and 2 selected, department 1 adds nothing more, while every
        // served machine of department 2 is listed.
        foreach (var department in signalEntity.Departments)
        {
            departments.Add(new IdNameModel {Id = department.Id, Name = department.Name});
            if (workCenters.Any(e => e.DepartmentId == department.Id))
                continue;

            var wc = department.Equipments.Where(e => e.Server != null);
            foreach (var e in wc)
            {
                if (!driverSignals.ContainsKey(e.DriverIdentifier))
                {
                    var driverSignal = driverSignalFactory.Create(e.DriverIdentifier, signalEntity);
                    driverSignal.Fired += OnDriverSignalFired;
                    driverSignals[e.DriverIdentifier] = driverSignal;
                }
                // A machine is added here even when its driver is already known, so every machine
                // is listed.
                if (workCenters.All(x => x.Id != e.Id))
                    workCenters.Add(equipmentMapper.Map<EquipmentModel>(e));
            }
        }

        timerTriggers = [];
        // Each time trigger reports through OnTimeTriggerFired; all are detached and disposed in
        // Dispose.
        foreach (var tt in signalEntity.TimeTriggers)
        {
            var timerTrigger = new TimeTrigger(tt);
            timerTrigger.Fired += OnTimeTriggerFired;
            timerTriggers.Add(timerTrigger);
        }
    }

    public bool FilterTimePeriods(DateTimeOffset timeStamp) => timePeriods.Any(tp => tp.Contains(timeStamp));

    /// <summary>
    /// A disabled signal drops events before taking any lock. Under the read lock many events can
    /// be routed at once, while driver signals cannot be added or removed.
    /// </summary>
    public void OnEvent(ILighweightEventInfo eventInfo)
    {
        if (!Enabled)
            return;

        lockSlim.EnterReadLock();
        try
        {
            // We need to process this eventInfo only by the specific driver;
            if (!driverSignals.TryGetValue(eventInfo.DriverIdentifier, out var driverSignal))
                return;

            // The time periods are checked only after the driver is found to belong to this
            // signal.
            if (!FilterTimePeriods(eventInfo.TimeStamp))
                return;

            driverSignal.OnEvent(eventInfo);
        }
        finally
        {
            lockSlim.ExitReadLock();
        }
    }

    /// <summary>
    /// The enabled and time-period checks are repeated here, against the timestamp of the event the
    /// driver signal reports.
    /// </summary>
    void OnDriverSignalFired(ILighweightEventInfo eventInfo)
    {
        if (!Enabled)
            return;

        if (!FilterTimePeriods(eventInfo.TimeStamp))
            return;

        RaiseSignalFired(eventInfo, SignalFireSource.EventInfo);
    }

    /// <summary>
    /// A timer fire carries no event, so subscribers get null event info with
    /// SignalFireSource.Timer.
    /// </summary>
    void OnTimeTriggerFired(DateTimeOffset fireTimeStamp)
    {
        if (!Enabled)
            return;

        if (!FilterTimePeriods(fireTimeStamp))
            return;

        RaiseSignalFired(null, SignalFireSource.Timer);
    }

    /// <summary>
    /// Exceptions thrown by subscribers are logged with the signal Id and not rethrown to the
    /// driver signal or timer that raised the fire.
    /// </summary>
    protected virtual void RaiseSignalFired(ILighweightEventInfo? eventInfo, SignalFireSource fireSource)
    {
        try
        {
            Fired?.Invoke(Id, eventInfo, fireSource);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Error invoking 'Fired' event in Signal {Id}:", Id);
        }
    }

    #region IDisposable support

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposed flag turns repeated calls into no-ops. Handlers are detached before each
    /// trigger and driver signal is disposed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
            return;

        if (disposing)
        {
            // Dispose managed resources
            timerTriggers.ForEach(t =>
            {
                t.Fired -= OnTimeTriggerFired;
                t.Dispose();
            });

            DriverSignals.Values.ForEach(s =>
            {
                s.Fired -= OnDriverSignalFired;
                s.Dispose();
            });
        }

        disposed = true;
    }

    #endregion

    /// <summary>
    /// Holds enterpriseLock throughout; DriverRemoved then takes lockSlim's write lock for each
    /// driver dropped.
    /// </summary>
    public void DepartmentRemoved(long departmentId)
    {
        lock (enterpriseLock)
        {
            departments.RemoveAll(d => d.Id == departmentId);
            // Removes the machines by department, then disposes driver signals no listed machine
            // still uses.
            workCenters.RemoveAll(e => e.DepartmentId == departmentId);
            // ToArray snapshots the keys first, because DriverRemoved removes entries from
            // driverSignals, and changing a dictionary while enumerating its keys throws.
            var driverIdentifiers = workCenters.Select(x => x.DriverIdentifier).Distinct();
            driverSignals.Keys
                .Where(x => !driverIdentifiers.Contains(x))
                .ToArray()
                .ForEach(DriverRemoved);
        }
    }

    public void EquipmentUpdated(EquipmentModel workCenter)
    {
        lock (enterpriseLock)
        {
            // Machines not listed for this signal are ignored.
            var index = workCenters.FindIndex(x => x.Id == workCenter.Id);
            if (index == -1)
                return; // Не самая лучшая проверка на принадлежность справочному объекту

            // If the machine moved to another driver, the new driver's signal is created first,
            // and the old one is disposed below only if no other listed machine uses it. For
            // example, with machines 1 and 2 on driver X, moving machine 1 to Y adds a Y signal
            // and X stays for machine 2.
            if (workCenters[index].DriverIdentifier != workCenter.DriverIdentifier)
                InitializeForDriver(workCenter.DriverIdentifier);
            workCenters[index] = workCenter;

            var driverIdentifiers = workCenters.Select(x => x.DriverIdentifier).Distinct();
            driverSignals.Keys
                .Where(x => !driverIdentifiers.Contains(x))
                .ToArray()
                .ForEach(DriverRemoved);
        }
    }

    public void EquipmentCreated(EquipmentModel workCenter)
    {
        lock (enterpriseLock)
        {
            if (departments.FirstOrDefault(d => d.Id == workCenter.DepartmentId) is null)
                return;
            if (workCenters.FirstOrDefault(e => e.Id == workCenter.Id) is null)
                workCenters.Add(workCenter);
        }
        // Runs outside enterpriseLock, even when the machine was already listed; it creates
        // nothing when the driver already has a signal.
        InitializeForDriver(workCenter.DriverIdentifier);
    }

    /// <summary>
    /// Only one thread can hold the upgradeable lock at a time, so the check and the creation
    /// cannot race and a driver never gets two signals; readers in OnEvent keep running until the
    /// upgrade to the write lock.
    /// </summary>
    private void InitializeForDriver(Guid driverIdentifier)
    {
        lockSlim.EnterUpgradeableReadLock();
        try
        {
            if (!driverSignals.ContainsKey(driverIdentifier))
            {
                // The signal entity is reloaded by Id so the factory gets its settings; if it is
                // no longer stored, no driver signal is created.
                var signalEntity = Query.All<SignalEntity>().FirstOrDefault(se => se.Id == Id);
                if (signalEntity is not null)
                {
                    lockSlim.EnterWriteLock();
                    try
                    {
                        var driverSignal = driverSignalFactory.Create(driverIdentifier, signalEntity);
                        driverSignal.Fired += OnDriverSignalFired;
                        driverSignals[driverIdentifier] = driverSignal;
                    }
                    finally
                    {
                        lockSlim.ExitWriteLock();
                    }
                }
            }
        }
        finally
        {
            lockSlim.ExitUpgradeableReadLock();
        }
    }

    public void EquipmentRemoved(long equipmentId)
    {
        lock (enterpriseLock)
        {
            workCenters.RemoveAll(x => x.Id == equipmentId); //Предполагаем, что идентификаторы будут уникальны
            // Same pruning as in DepartmentRemoved: signals for drivers that no remaining machine
            // uses are disposed.
            var driverIdentifiers = workCenters.Select(x => x.DriverIdentifier).Distinct();
            driverSignals.Keys
                .Where(x => !driverIdentifiers.Contains(x))
                .ToArray()
                .ForEach(DriverRemoved);
        }
    }

    /// <summary>
    /// Disposes and drops the driver's signal; an unknown identifier changes nothing, and the
    /// machine lists are left as they are.
    /// </summary>
    public void DriverRemoved(Guid driverIdentifier)
    {
        lockSlim.EnterWriteLock();
        try
        {
            if (driverSignals.ContainsKey(driverIdentifier))
            {
                driverSignals[driverIdentifier].Dispose();
                driverSignals.Remove(driverIdentifier);
            }
        }
        finally
        {
            lockSlim.ExitWriteLock();
        }
    }
}
