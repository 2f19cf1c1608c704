/*
 * Keeps one live state model per work center, shared by every SignalR connection watching that
 * work center, and pushes the model to those connections when machine events arrive. Subscribe
 * maps a connection to a work center. On the first connection it builds the model from stored
 * events through WorkCenterStateFactory and attaches three event streams, each filtered by an
 * identifier taken from the equipment's event storage settings. Each handler copies the model and
 * connection list under the dictionary lock, changes the model under the model's own lock, and
 * then notifies the hub. Unsubscribe removes a connection and, when none remain, disposes the
 * streams and drops the model. Locks are always taken in the order subscriptions, then
 * workCenterStatesByWorkCenterId, and never the reverse.
 */
using AutoMapper;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core;
using DORSANEX.Core.DO;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProgramLoaderService : RuntimeBase
    {
        /// <summary>
        /// Maps each connection id to its single work center; a connection watches at most one work
        /// center at a time.
        /// </summary>
        private readonly Dictionary<string, long> subscriptions = new Dictionary<string, long>();

        /// <summary>
        /// One entry per watched work center, holding the shared model, its connections and its
        /// stream subscriptions. This field is also the lock object for all of them.
        /// </summary>
        private readonly Dictionary<long, WorkCenterSubscription> workCenterStatesByWorkCenterId = new Dictionary<long, WorkCenterSubscription>();

        private readonly EventLogDiagramManager eventLogDiagramManager;

        private readonly IHubContext<DorsanexHub> hubContext;

        private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;

        private readonly IEventSource eventSource;

        private readonly WorkCenterStateFactory workCenterStateFactory;


        public ProgramLoaderService(
            [NotNull] EventLogDiagramManager eventLogDiagramManager,
            [NotNull] IHubContext<DorsanexHub> hubContext,
            [NotNull] SuitableProductProgramTechnologyCache processingProgramEventUtil,
            ISystemSessionExecutor systemSessionExecutor,
            IEventSource eventSource,
            ILogger<ProgramLoaderService> logger) : base(logger)
        {
            this.eventLogDiagramManager = eventLogDiagramManager ?? throw new ArgumentNullException(nameof(eventLogDiagramManager));
            this.hubContext = hubContext ?? throw new ArgumentNullException(nameof(hubContext));
            this.processingProgramEventUtil = processingProgramEventUtil ?? throw new ArgumentNullException(nameof(processingProgramEventUtil));
            this.eventSource = eventSource;

            // The factory gets the same collaborators, so models built by Subscribe read from the
            // same event log and cache the handlers use.
            workCenterStateFactory = new WorkCenterStateFactory(eventLogDiagramManager, processingProgramEventUtil, systemSessionExecutor, eventSource);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException when no connection currently watches
        /// this work center.
        /// </summary>
        public WorkCenterStateModel GetCenterState(long workCenterId)
        {
            lock (workCenterStatesByWorkCenterId)
                return workCenterStatesByWorkCenterId[workCenterId].WorkCenterStateModel;
        }

        protected override void InnerStart()
        {
            base.InnerStart();
        }

        protected override void InnerStop()
        {
            base.InnerStop();
            // The keys are copied first because Unsubscribe removes entries, and changing a
            // Dictionary while enumerating it throws.
            lock (subscriptions)
                foreach (var connectionId in subscriptions.Keys.ToArray())
                    Unsubscribe(connectionId);
        }

        /// <summary>
        /// The model and a copied connection array are read under the dictionary lock. The hub call
        /// then runs after that lock is released, while Subscribe and Unsubscribe can still change
        /// the live HashSet.
        /// </summary>
        private void OnMachineModeChanged(WorkCenterSubscription? workCenterStateModel, EventInfo eventInfo)
        {
            WorkCenterStateModel? WorkCenterStateModel = null;
            string[]? connectionIds = null;

            lock (workCenterStatesByWorkCenterId)
            {
                if (workCenterStateModel is not null)
                {
                    WorkCenterStateModel = workCenterStateModel.WorkCenterStateModel;
                    connectionIds = workCenterStateModel.Connections.ToArray();
                }
            }

            if (WorkCenterStateModel is not null)
            {
                // This cast holds because the handler is only attached to the MachineModeEventInfo
                // stream.
                var machineModeEvent = (MachineModeEventInfo)eventInfo;

                // The lock on the model serializes changes from the three handlers, which may
                // arrive on different threads.
                lock (WorkCenterStateModel)
                    WorkCenterStateModel.ChangeMachineMode(machineModeEvent.Mode);

                // Sending is skipped when the last connection left between the event and this
                // point.
                if (connectionIds is not null && connectionIds.Length > 0)
                    DorsanexHub.InvokeFilterd(hubContext, "onWorkCenterStateChanged", connectionIds, WorkCenterStateModel);
            }
        }

        /// <summary>
        /// Same pattern as OnMachineModeChanged, but it updates the machine state type.
        /// </summary>
        private void OnMachineStateChanged(WorkCenterSubscription? workCenterStateModel, EventInfo eventInfo)
        {
            WorkCenterStateModel? WorkCenterStateModel = null;
            string[]? connectionIds = null;

            lock (workCenterStatesByWorkCenterId)
            {
                if (workCenterStateModel is not null)
                {
                    WorkCenterStateModel = workCenterStateModel.WorkCenterStateModel;
                    connectionIds = workCenterStateModel.Connections.ToArray();
                }
            }

            if (WorkCenterStateModel is not null)
            {
                var machineStateEvent = (MachineStateEventInfo)eventInfo;

                lock (WorkCenterStateModel)
                    WorkCenterStateModel.ChangeMachineStateType(machineStateEvent.Type);                

                if (connectionIds is not null && connectionIds.Length > 0)
                    DorsanexHub.InvokeFilterd(hubContext, "onWorkCenterStateChanged", connectionIds, WorkCenterStateModel);
            }
        }

        /// <summary>
        /// Same pattern again. Here the program name change also gets the program cache, so the
        /// model can refresh the fields derived from the program.
        /// </summary>
        private void OnProgramNameChanged(WorkCenterSubscription? workCenterStateModel, EventInfo eventInfo)
        {
            WorkCenterStateModel? WorkCenterStateModel = null;
            string[]? connectionIds = null;

            lock (workCenterStatesByWorkCenterId)
            {
                if (workCenterStateModel is not null)
                {
                    WorkCenterStateModel = workCenterStateModel.WorkCenterStateModel;
                    connectionIds = workCenterStateModel.Connections.ToArray();
                }
            }

            if (WorkCenterStateModel is not null)
            {
                var nCProgramEvent = (NCProgramEventInfo)eventInfo;

                lock (WorkCenterStateModel)
                    WorkCenterStateModel.ChangeProgramName(nCProgramEvent.MainProgram, processingProgramEventUtil);

                if (connectionIds is not null && connectionIds.Length > 0)
                    DorsanexHub.InvokeFilterd(hubContext, "onWorkCenterStateChanged", connectionIds, WorkCenterStateModel);
            }
        }

        /// <summary>
        /// The connection is unsubscribed first, so moving it to another work center drops its old
        /// one. If connection A alone watches center 5 and calls Subscribe(A, 5), Unsubscribe
        /// disposes center 5's streams and removes it. A fresh model is then built below.
        /// </summary>
        public void Subscribe(string connectionId, long workCenterId)
        {
            lock (subscriptions)
            {
                // This runs while holding the subscriptions lock; Monitor locks are re-entrant, so
                // the nested lock inside Unsubscribe does not block.
                Unsubscribe(connectionId);
                subscriptions.Add(connectionId, workCenterId);
            }

            lock (workCenterStatesByWorkCenterId)
            {
                // An existing entry only gains the connection; the HashSet ignores a duplicate id.
                if (workCenterStatesByWorkCenterId.ContainsKey(workCenterId))
                {
                    workCenterStatesByWorkCenterId[workCenterId].Connections.Add(connectionId);
                    return;
                }

                var equipment = Query.Single<Equipment>(workCenterId);

                // The model is built while holding the dictionary lock, so handlers and other
                // Subscribe calls wait until the stored events have been read.
                WorkCenterStateModel? workCenterStateModel = workCenterStateFactory.Create(workCenterId);
                WorkCenterSubscription wc = new WorkCenterSubscription(workCenterStateModel);
                wc.Connections.Add(connectionId);
                workCenterStatesByWorkCenterId.Add(workCenterId, wc);

                var ncProgramEntityName = typeof(NCProgramEvent).Name;
                // First throws InvalidOperationException when the equipment has no event storage
                // setting for this entity name. The same applies to the two lookups below.
                var driverStateIdentifierNC = equipment.SettingEventStorages.First(es => es.EntityName == ncProgramEntityName).DriverStateIdentifier;

                var machineModeEntityName = typeof(MachineModeEvent).Name;
                var driverStateIdentifierMachineMode = equipment.SettingEventStorages.First(es => es.EntityName == machineModeEntityName).DriverStateIdentifier;

                var machineStateEventName = typeof(MachineStateEvent).Name;
                var driverStateIdentifierMachineState = equipment.SettingEventStorages.First(es => es.EntityName == machineStateEventName).DriverStateIdentifier;

                // Only real program changes pass. When OldValue is null, the left side is null, so
                // the event passes unless the new MainProgram is also null.
                var changedProgram = eventSource.EventsOf<ObjectChanged<NCProgramEventInfo>>()
                    .WithEventId(driverStateIdentifierNC)
                    .Where(x => x?.OldValue?.MainProgram != x.NewValue.MainProgram).Subscribe(x => OnProgramNameChanged(wc, x.NewValue));

                // Every stream handle goes into Subscriptions so that Unsubscribe can dispose them
                // together.
                wc.Subscriptions.Add(changedProgram);

                wc.Subscriptions.Add(eventSource.EventsOf<MachineModeEventInfo>()
                    .WithEventId(driverStateIdentifierMachineMode)
                    .Subscribe(x => OnMachineModeChanged(wc, x)));

                wc.Subscriptions.Add(eventSource.EventsOf<MachineStateEventInfo>()
                    .WithEventId(driverStateIdentifierMachineState)
                    .Subscribe(x => OnMachineStateChanged(wc, x)));
            }
        }

        /// <summary>
        /// A workCenterId of 0 means the connection was not found, and an id of 0 or less is
        /// treated the same way, so unknown connections are ignored.
        /// </summary>
        public void Unsubscribe(string connectionId)
        {
            long workCenterId = 0;
            lock (subscriptions)
            {
                if (subscriptions.ContainsKey(connectionId))
                {
                    workCenterId = subscriptions[connectionId];
                    subscriptions.Remove(connectionId);
                }
            }

            if (workCenterId > 0)
            {
                lock (workCenterStatesByWorkCenterId)
                {
                    if (workCenterStatesByWorkCenterId.ContainsKey(workCenterId))
                    {
                        var wc = workCenterStatesByWorkCenterId[workCenterId];
                        if (wc.Connections.Contains(connectionId))
                            wc.Connections.Remove(connectionId);
                        // When the last connection leaves, the streams are disposed and the model
                        // discarded; the next Subscribe for this work center rebuilds it from
                        // stored events.
                        if (wc.Connections.Count == 0)
                        {
                            wc.Subscriptions.ForEach(x => x.Dispose());
                            workCenterStatesByWorkCenterId.Remove(workCenterId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a work center's initial state from history rather than live events, so a new
        /// subscriber sees current values at once.
        /// </summary>
        private class WorkCenterStateFactory
        {
            private readonly EventLogDiagramManager eventLogDiagramManager;
            private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;
            private readonly ISystemSessionExecutor systemSessionExecutor;
            private readonly IEventSource eventSource;

            /// <summary>
            /// All queries run inside systemSessionExecutor.Execute, and the model is filled in by
            /// the lambda.
            /// </summary>
            public WorkCenterStateModel Create(long equipmentId)
            {
                var model = new WorkCenterStateModel(equipmentId);

                systemSessionExecutor.Execute(() =>
                {
                    MachineStateType? machineStateType = default;
                    EventLogBaseFilter filter = new EventLogBaseFilter()
                    {
                        ItemIds = new List<long> { equipmentId }
                    };

                    // Single throws unless the manager returns exactly one item for the single-id
                    // filter. The null checks then cover a null item or an item with no state
                    // event.
                    var equipmentMachineStateInfo = eventLogDiagramManager.GetEquipmentMachineStateEvents(filter).Single();
                    if (equipmentMachineStateInfo != null && equipmentMachineStateInfo.MachineStateEvent != null)
                    {
                        machineStateType = equipmentMachineStateInfo.MachineStateEvent.Type;
                        // machineStateType stays null when there is no state event, and that null
                        // is passed on to GetColor below.
                        model.MachineStateType = machineStateType?.GetName();
                    }

                    // This has the same exactly-one requirement as the state query above.
                    var equipmentProgramProcessingInfo = eventLogDiagramManager.GetEquipmentProgramProcessingInfo(filter).Single();
                    if (equipmentProgramProcessingInfo != null && equipmentProgramProcessingInfo.ProcessingProgramEvent != null)
                    {
                        // Only the file name part of the main program path is kept; for example,
                        // "progs/part1.nc" gives "part1.nc".
                        model.CurrentControlProgramFile = Path.GetFileName(equipmentProgramProcessingInfo.ProcessingProgramEvent.MainProgram);
                        model.SetInfo(equipmentProgramProcessingInfo.ProcessingProgramEvent.MainProgram, processingProgramEventUtil);

                        if (equipmentProgramProcessingInfo.ProcessingProgramEvent != null)
                        {
                            var equipment = Query.Single<Equipment>(equipmentId);
                            var driverStateIdentifiers = equipment.SettingEventStorages.Where(ses => ses.EntityName == typeof(MachineModeEvent).Name).Select(ses => ses.DriverStateIdentifier);
                            // The last machine mode is read only when a program event exists. It
                            // must match one of the equipment's mode storage identifiers and its
                            // MainChannel. SingleOrDefault throws if more than one earlier event
                            // matches.
                            var lastEvent = eventSource.PreviousEventsOf<MachineModeEventInfo>().Where(x => driverStateIdentifiers.Contains(x.DriverStateIdentifier) && x.Number == equipment.MainChannel).SingleOrDefault();
                            if (lastEvent is not null)
                                model.MachineMode = lastEvent.Mode.GetName();
                        }
                    }

                    // Empty fields get fixed placeholder text here so that clients always receive
                    // a display value.
                    if (string.IsNullOrEmpty(model.CurrentProductCode))
                        model.CurrentProductCode = "Не определено";

                    if (string.IsNullOrEmpty(model.CurrentControlProgramName))
                        model.CurrentControlProgramName = "Не определена";

                    if (string.IsNullOrEmpty(model.CurrentControlProgramVersion))
                        model.CurrentControlProgramVersion = "Не определена";

                    model.Color = model.GetColor(machineStateType);

                });
                return model;
            }

            public WorkCenterStateFactory(
                EventLogDiagramManager eventLogDiagramManager,
                SuitableProductProgramTechnologyCache processingProgramEventUtil,
                ISystemSessionExecutor systemSessionExecutor,
                IEventSource eventSource)
            {
                this.processingProgramEventUtil = processingProgramEventUtil;
                this.eventLogDiagramManager = eventLogDiagramManager;
                this.systemSessionExecutor = systemSessionExecutor;
                this.eventSource = eventSource;
            }
        }

        /// <summary>
        /// Shared per-work-center record: the pushed model, the connections receiving it, and the
        /// stream handles to dispose.
        /// </summary>
        private class WorkCenterSubscription
        {
            public List<IDisposable> Subscriptions { get; } = new List<IDisposable>();

            public HashSet<string> Connections { get; set; }

            public WorkCenterStateModel? WorkCenterStateModel { get; set; }

            public WorkCenterSubscription(WorkCenterStateModel? model)
            {
                Connections = new HashSet<string>();
                WorkCenterStateModel = model;
            }
        }
    }
}
