/*
 * Turns incoming events into in-memory streams and a latest-value cache per event type, and lets
 * consumers subscribe to live events, read the cached ones, or both in sequence. Repository add
 * and update commands are first converted into model objects. Every EventInfo subtype shares one
 * container keyed by DriverStateIdentifier, and every EventLogBaseAbstractModel subtype shares
 * another. Any other type gets its own container that keeps only its latest value. The first event
 * or query that involves an EventInfo type replays each provider's existing events once, so the
 * cache is filled before that call continues.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.EventHandling;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace DORSANEX.Adapter.Core.EventSourcing {
    [Singleton(Contract = typeof(IEventSource))]
    public class EventSource : IEventSubscriber<object>, IEventSource {
        /// <summary>
        /// Maps the requested or published type to its container, so several keys can point at one
        /// shared container instance.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IContainer> Subjects = new();
        private readonly ISystemSessionExecutor executor;
        private readonly IEnumerable<IEventSourceEventsProvider> providers;
        private readonly ILogger logger;
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly object initializationLock = new();
        /// <summary>
        /// Set once, after the first replay attempt, whether or not the providers succeeded, so the
        /// replay is never retried.
        /// </summary>
        private bool isInitialized = false;

        public EventSource(
            ISystemSessionExecutor executor,
            IEnumerable<IEventSourceEventsProvider> providers,
            ILogger<EventSource> logger,
            IDateTimeOffsetProvider timeProvider
            ) {
            this.executor = executor;
            this.providers = providers;
            this.logger = logger;
            this.timeProvider = timeProvider;
        }

        /// <summary>
        /// A request for ObjectChanged&lt;X&gt; reads from X's root container through a wrapper;
        /// for an EventInfo subtype X, that root is the shared EventInfo container.
        /// </summary>
        private IContainer Build(Type eventType) {
            if (eventType.IsGenericType && eventType.GetGenericTypeDefinition() == typeof(ObjectChanged<>)) {
                var generic = eventType.GetGenericArguments().Single();
                // The root container is also registered under X itself, so a later InternalHandle
                // of a plain X value finds the same instance.
                var container = Subjects.GetOrAdd(generic, BuildRootContainer(generic));
                return new ObjectChangedContainer(container);
            }
            return BuildRootContainer(eventType);
        }

        /// <summary>
        /// An EventInfo or EventLogBaseAbstractModel subtype resolves to the single container
        /// stored under its base type, so subtypes share one cache and one stream.
        /// </summary>
        IContainer BuildRootContainer(Type baseType) {
            if (typeof(EventInfo).IsAssignableFrom(baseType)) {
                return Subjects.GetOrAdd(typeof(EventInfo), key => new EventInfoContainer());
            }
            if (typeof(EventLogBaseAbstractModel).IsAssignableFrom(baseType)) {
                return Subjects.GetOrAdd(
                    typeof(EventLogBaseAbstractModel),
                    key => new EventLogBaseAbstractModelContainer());
            }
            // Each call makes a new single-slot container; GetOrAdd keeps only the one stored
            // first.
            return (IContainer) Activator.CreateInstance(typeof(KeyLessContainer<>).MakeGenericType(baseType));
        }

        /// <summary>
        /// Only EventInfo types, bare or wrapped in ObjectChanged, trigger the replay; other types
        /// return at once without taking the lock.
        /// </summary>
        private void InitializeIfRequired(Type currentType) {
            if (isInitialized) {
                return;
            }
            if (currentType.IsGenericType && currentType.GetGenericTypeDefinition() == typeof(ObjectChanged<>)) {
                currentType = currentType.GetGenericArguments().Single();
            }
            if(currentType != typeof(EventInfo) && !currentType.IsSubclassOf(typeof(EventInfo))) {
                return;
            }
            lock (initializationLock) {
                // Checked again under the lock so that concurrent first callers replay the
                // providers only once.
                if (isInitialized) {
                    return;
                }
                foreach (var provider in providers) {
                    // A provider that throws is logged and skipped, and events it produced before
                    // throwing stay in the cache; the remaining providers still run.
                    try {
                        foreach (var evt in provider.GetExistingEvents()) {
                            // Replayed events keep their own TimeStamp, so Previous orders them by
                            // their historic time, not by the time of the replay.
                            InternalHandle(evt, evt.TimeStamp);
                        }
                    }
                    catch (Exception ex) {
                        logger.LogError(ex, "EventSource initialization");
                    }
                }
                isInitialized = true;
            }
        }
        /// <summary>
        /// Stores and publishes the converted value under its runtime type; ObjectChanged values
        /// are rejected because changes are derived inside the containers.
        /// </summary>
        void InternalHandle(object currentEvent, DateTimeOffset now) {
            var converted = Convert(currentEvent);
            Type type = converted.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ObjectChanged<>)) {
                throw new InvalidOperationException();
            }
            Subjects.GetOrAdd(type, BuildRootContainer)
                    .OnNext(converted, now);
        }


        /// <summary>
        /// Maps repository add and update commands, and a bare MachineStateDto, to model objects;
        /// any other object passes through unchanged and is stored under its own type.
        /// </summary>
        object Convert(object source) {
            switch (source) {
                case MachineStateDto machineStateDto:
                    return GetMachineState(machineStateDto);
                case DORSANEX.Core.Repository.Commands.Add<MachineStateDto> command:
                    return GetMachineState(command.Dto);
                case DORSANEX.Core.Repository.Commands.Update<MachineStateDto> command:
                    return GetMachineState(command.Dto);
                case DORSANEX.Core.Repository.Commands.Add<EquipmentStateDto> command:
                    return GetEquipmentState(command.Dto);
                case DORSANEX.Core.Repository.Commands.Update<EquipmentStateDto> command:
                    return GetEquipmentState(command.Dto);
                case DORSANEX.Core.Repository.Commands.Add<MachineModeRecordDto> command:
                    return GetMachineMode(command.Dto);
                case DORSANEX.Core.Repository.Commands.Update<MachineModeRecordDto> command:
                    return GetMachineMode(command.Dto);
                case DORSANEX.Core.Repository.Commands.Add<ProcessingProgramRecordDto> command:
                    return GetProcessingProgram(command.Dto.Id);
                case DORSANEX.Core.Repository.Commands.Update<ProcessingProgramRecordDto> command:
                    return GetProcessingProgram(command.Dto.Id);
                case DORSANEX.Core.Repository.Commands.Add<MessageEventDto> command:
                    return GetMessageModel(command.Dto);
                case DORSANEX.Core.Repository.Commands.Update<MessageEventDto> command:
                    return GetMessageModel(command.Dto);
                // Only the add command is matched for download records, so an update command for
                // them passes through as the command object.
                case DORSANEX.Core.Repository.Commands.Add<DownloadProgramRecordDto> command:
                    return GetDownloadModel(command.Dto);
                case DORSANEX.Core.Repository.Commands.Add<ProductionConfirmRecordDto> command:
                    return GetProductionConfirmRecord(command.Dto);
                case DORSANEX.Core.Repository.Commands.Update<ProductionConfirmRecordDto> command:
                    return GetProductionConfirmRecord(command.Dto);
            }
            return source;
        }

        private DownloadProgramRecordModel GetDownloadModel(DownloadProgramRecordDto dto) {
            // The record's single Timestamp is passed for three of the model's arguments;
            // ProcessingProgramRecord may be null, which gives a null id.
            return new DownloadProgramRecordModel(
                dto.Id,
                dto.Timestamp,
                dto.Timestamp,
                dto.DriverId,
                dto.EventId,
                dto.Timestamp,
                dto.ProgramName, 
                dto.Channel,
                dto.CheckResult,
                dto.ProcessingProgramRecord?.Id,
                dto.ProgramData);
        }

        private MessageEventModel GetMessageModel(MessageEventDto dto) {
            return new MessageEventModel(
                dto.Id, 
                dto.DriverId, 
                dto.EventId, 
                dto.Number, 
                dto.TimeStamp, 
                dto.EndDate, 
                dto.Type, 
                dto.Code, 
                dto.Category, 
                dto.Text, 
                dto.Class);
        }

        private ProcessingProgramRecordModel GetProcessingProgram(long id) {
            // Ignores the DTO's other fields and loads the stored record by id through the system
            // session executor.
            return executor.Execute(() => new ProcessingProgramRecordModel(Lanlafen.Orm.Query.Single<ProcessingProgramRecord>(id)));
        }

        private EquipmentStateRecordModel GetEquipmentState(EquipmentStateDto dto) {
            return new EquipmentStateRecordModel(dto.Id, dto.Equipment.Id, dto.Type, dto.StartDate, dto.EndDate);
        }

        private MachineStateEventModel GetMachineState(MachineStateDto dto) {
            return new MachineStateEventModel(dto.Id, dto.DriverId, dto.EventId, dto.Channel, dto.StartDate, dto.EndDate, dto.Type);
        }

        private MachineModeRecordModel GetMachineMode(MachineModeRecordDto dto) {
            return new MachineModeRecordModel(dto.Id, dto.DriverId, dto.EventId, dto.Channel, dto.Start, dto.EndDate, dto.Mode);
        }

        private ProductionConfirmRecordModel GetProductionConfirmRecord(ProductionConfirmRecordDto dto) {
            // The record is loaded by id and its Equipment id is read within the same executor
            // delegate.
            return executor.Execute(() => {
                var productionConfirmRecord = Lanlafen.Orm.Query.Single<ProductionConfirmRecord>(dto.Id);
                return new ProductionConfirmRecordModel(productionConfirmRecord) {
                    WorkCenterId = productionConfirmRecord.Equipment.Id,
                };
            });
        }

        /// <summary>
        /// Runs synchronously: Rx subjects call their observers during OnNext, so subscribers run
        /// on this thread before the completed task is returned.
        /// </summary>
        public Task HandleAsync(object currentEvent, CancellationToken timeoutExpiredToken = new CancellationToken()) {
            if (currentEvent == null) {
                throw new ArgumentNullException(nameof(currentEvent));
            }
            // Replays existing events before this one, so its change record can pair with the
            // replayed value under the same key.
            InitializeIfRequired(currentEvent.GetType());
            // The time is taken from the raw event, so converted repository commands always get
            // the current clock time.
            var now = (currentEvent as EventInfo)?.TimeStamp ?? timeProvider.Now;
            InternalHandle(currentEvent, now);
            return Task.CompletedTask;
        }

        public IObservable<TEvent> EventsOf<TEvent>() {
            InitializeIfRequired(typeof(TEvent));
            return Subjects.GetOrAdd(typeof(TEvent), Build).AsObservable<TEvent>();
        }

        public IEnumerable<TEvent> PreviousEventsOf<TEvent>() {
            InitializeIfRequired(typeof(TEvent));
            return Subjects.GetOrAdd(typeof(TEvent), Build).Previous<TEvent>();
        }

        /// <summary>
        /// Cached values are emitted first, ordered by time, and the live stream is subscribed to
        /// only after they complete.
        /// </summary>
        public IObservable<TEvent> EventsIncludingPreviousOf<TEvent>() {
            return PreviousEventsOf<TEvent>()
                .ToObservable()
                .Concat(EventsOf<TEvent>());
        }

        private interface IContainer {
            void OnNext(object value, DateTimeOffset now);
            IObservable<TEvent> AsObservable<TEvent>();
            IEnumerable<TEvent> Previous<TEvent>();
        }

        /// <summary>
        /// Used only for ObjectChanged requests: reads are delegated to the root container, and
        /// publishing through it throws because InternalHandle never routes to it.
        /// </summary>
        private class ObjectChangedContainer : IContainer
        {
            private readonly IContainer baseContainer;

            public ObjectChangedContainer(IContainer baseContainer)
            {
                this.baseContainer = baseContainer;
            }

            public IObservable<TEvent> AsObservable<TEvent>()
            {
                return baseContainer.AsObservable<TEvent>();
            }

            public void OnNext(object value, DateTimeOffset now)
            {
                throw new NotImplementedException();
            }

            public IEnumerable<TEvent> Previous<TEvent>()
            {
                return baseContainer.Previous<TEvent>();
            }
        }

        /// <summary>
        /// Holds the latest change per key and two subjects: one for change records and one for raw
        /// values.
        /// </summary>
        private class GenericContainer<TGeneric, TKey>
            :  IContainer {
            /// <summary>
            /// One compiled change factory per concrete value type, built on first use.
            /// </summary>
            private readonly ConcurrentDictionary<Type, Func<TGeneric, TGeneric, IObjectChanged<TGeneric>>> factories = new();
            /// <summary>
            /// Key to the time and change record of the latest value, which is the source for
            /// Previous.
            /// </summary>
            private readonly ConcurrentDictionary<TKey, (DateTimeOffset, IObjectChanged<TGeneric>)> current = new();
            protected ISubject<IObjectChanged<TGeneric>> changedSubject = new Subject<IObjectChanged<TGeneric>>();
            protected ISubject<object> subject = new Subject<object>();
            private readonly Func<TGeneric, TKey> keySelector;

            public GenericContainer(Func<TGeneric, TKey> keySelector) {
                this.keySelector = keySelector;
            }

            public IObservable<TEvent> AsObservable<TEvent>() {
                // Два возможных варианта получения события
                if (typeof(TEvent) == typeof(ObjectChanged<TGeneric>)) {
                    return changedSubject
                        .Select(x => new ObjectChanged<TGeneric>(x.OldValue, x.NewValue))
                        .OfType<TEvent>();
                }
                if(typeof(TEvent).IsGenericType 
                   && typeof(TEvent).GetGenericTypeDefinition() == typeof(ObjectChanged<>)) {
                    // Any other ObjectChanged request gets only the records whose concrete value
                    // type matches exactly.
                    return changedSubject
                        .OfType<TEvent>();
                }
                // Получаем однострочный объект
                return subject
                    .OfType<TEvent>();
            }
            void IContainer.OnNext(object value, DateTimeOffset now) {
                OnNext((TGeneric) value, now);
            }

            /// <summary>
            /// A first value under a key pairs with a default old value; later values pair with the
            /// previous NewValue. Example: A then B under the same key publishes (default, A), then
            /// (A, B).
            /// </summary>
            public void OnNext(TGeneric value, DateTimeOffset now) {
                var key = keySelector(value);
                var result = current.AddOrUpdate(
                    key,
                    k => BuildChangedObject(value, now),
                    (k, previous) => BuildChangedObject(value, now, previous.Item2.NewValue)
                ).Item2;
                changedSubject.OnNext(result);
                // Здесь просто вставляется последнее значение без таймштампа, для потребителей, которым нужен только последний объект.
                subject.OnNext(value);
            }
            /// <summary>
            /// The value must not be null, since its runtime type picks the factory.
            /// </summary>
            private (DateTimeOffset, IObjectChanged<TGeneric>) BuildChangedObject(TGeneric value, DateTimeOffset now, TGeneric previousValue = default) {
                var type = value.GetType();
                var factory = factories.GetOrAdd(type, BuildFactory);
                return (now, factory(previousValue, value));
            }

            /// <summary>
            /// The old value is kept only if it has the same type as the new one. Example: under
            /// one key, a value of type B replacing one of type A gives
            /// ObjectChanged&lt;B&gt;(default, b).
            /// </summary>
            static IObjectChanged<TGeneric> BuildChanged<T>(TGeneric oldValue, TGeneric newValue) where T : TGeneric
                => (IObjectChanged<TGeneric>) new ObjectChanged<T>(oldValue is T o ? o : default, (T) newValue);

            /// <summary>
            /// The concrete type is only known at run time, so a delegate calling BuildChanged for
            /// that type is compiled once and cached.
            /// </summary>
            Func<TGeneric, TGeneric, IObjectChanged<TGeneric>> BuildFactory(Type underlyingType) {
                var buildChanged = typeof(GenericContainer<TGeneric, TKey>).GetMethod(nameof(BuildChanged), BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(underlyingType);
                var oldValueExpression = Expression.Parameter(typeof(TGeneric), "oldValue");
                var newValueExpression = Expression.Parameter(typeof(TGeneric), "newValue");
                var expression = Expression.Call(buildChanged, oldValueExpression, newValueExpression);
                return Expression.Lambda<Func<TGeneric, TGeneric, IObjectChanged<TGeneric>>>(
                    expression,
                    oldValueExpression,
                    newValueExpression)
                    .Compile();
            }

            /// <summary>
            /// Returns one entry per key, ordered by the time of its latest change; the type cases
            /// match AsObservable. Enumeration is deferred until the caller iterates.
            /// </summary>
            public IEnumerable<TEvent> Previous<TEvent>() {
                var objects = current.Values.OrderBy(x => x.Item1).Select(x => x.Item2);
                if (typeof(TEvent) == typeof(ObjectChanged<TGeneric>)) {
                    return objects.Select(x => new ObjectChanged<TGeneric>(x.OldValue, x.NewValue)).OfType<TEvent>();
                }
                if (typeof(TEvent).IsGenericType && typeof(TEvent).GetGenericTypeDefinition() == typeof(ObjectChanged<>)) {
                    return objects.OfType<TEvent>();
                }
                return objects.Select(x => x.NewValue).OfType<TEvent>();
            }
        }
        /// <summary>
        /// A new event with an existing DriverStateIdentifier replaces the cached one, so Previous
        /// holds one event per identifier.
        /// </summary>
        private class EventInfoContainer : GenericContainer<EventInfo, Guid> {

            public EventInfoContainer() : base(x => x.DriverStateIdentifier) {
            }
        }
        private class EventLogBaseAbstractModelContainer : GenericContainer<EventLogBaseAbstractModel, Guid> {

            public EventLogBaseAbstractModelContainer() : base(x => x.DriverStateIdentifier) {
            }
        }
        /// <summary>
        /// Every value maps to the key true, so only the latest value is cached and Previous yields
        /// at most one item.
        /// </summary>
        private class KeyLessContainer<TData> : GenericContainer<TData, bool> {

            public KeyLessContainer() : base(x => true) {
            }
        }
    }
}
