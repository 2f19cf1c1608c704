/*
 * Keeps in-memory caches of recent machine state, machine mode, processing program and message
 * records. The first three are keyed by driver and channel, and messages by driver alone. Each
 * cache gets a loader that reads a key's records for the two hours before a given time through its
 * record context, inside a system session. Live events from the event source are written into the
 * matching cache, and updates about older periods also make the record context drop its own cache.
 * A background loop trims closed records older than two hours every hour.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Services;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DiagramCacheService : IDisposable, IDiagramCacheService
    {
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly MessageEventContext messageEventContext;
        private readonly MachineStateRecordContext machineStateRecordContext;
        private readonly ProcessingProgramRecordContext processingProgramRecordContext;
        private readonly MachineModeRecordContext machineModeContext;
        private readonly Task backgroundTask;
        /// <summary>
        /// One window serves both the loaders and the hourly trim, so the loaded range and the kept
        /// range span the same two hours.
        /// </summary>
        private readonly TimeSpan duration = TimeSpan.FromHours(2);

        private readonly DiagramCache<ContextKey, MachineStateEventModel> machineStatesCache;
        private readonly DiagramCache<ContextKey, MachineModeRecordModel> machineModeCache;
        private readonly DiagramCache<ContextKey, ProcessingProgramRecordModel> programRecordModelCache;
        private readonly DiagramCache<Guid, MessageEventModel> messageModelCache;

        private EventHandler<MachineStateEventModel> machineStateEventHandler;
        private EventHandler<MachineModeRecordModel> machineModeEventHandler;
        private EventHandler<ProcessingProgramRecordModel> processingProgramEventHandler;
        private EventHandler<MessageEventModel> messageEventHandler;

        /// <summary>
        /// Each getter forwards to the cache for its record kind; only messages are looked up by
        /// the bare driver Guid.
        /// </summary>
        public List<MachineModeRecordModel> GetMachineModeEvents(ContextKey key)
        {
            return machineModeCache.Get(key);
        }

        public List<MachineStateEventModel> GetMachineStateEvents(ContextKey key)
        {
            return machineStatesCache.Get(key);
        }

        public List<ProcessingProgramRecordModel> GetProcessingProgramEvents(ContextKey key)
        {
            return programRecordModelCache.Get(key);
        }

        public List<MessageEventModel> GetMessageEvents(Guid key)
        {
            return messageModelCache.Get(key);
        }

        private void OnMachineModeChangeHandler(MachineModeRecordModel model, DateTime dateTime)
        {
            // Mode updates go only to the diagram cache; no record context cache is invalidated
            // here.
            machineModeCache.AddOrUpdate(new ContextKey(model.DriverIdentifier, model.Number), model, dateTime);
        }

        private void OnMachineStateChangeHandler(MachineStateEventModel model, DateTime dateTime)
        {
            machineStatesCache.AddOrUpdate(new ContextKey(model.DriverIdentifier, model.Number), model, dateTime);
            // The event's end, or its start while it is still open, is compared with now. For
            // example, at 14:00 an event that ended at 12:30 is 1.5 hours old, so the record
            // context's cache is invalidated as well.
            if (dateTimeOffsetProvider.Now.LocalDateTime - (model.EndDate ?? model.StartDate) > TimeSpan.FromHours(1))
            {
                machineStateRecordContext.InvalidateCache();
            }
        }

        private void OnMessageChangeHandler(MessageEventModel model, DateTime dateTime)
        {
            // Messages are keyed by driver only, so every channel of a driver shares one cache
            // entry.
            messageModelCache.AddOrUpdate(model.DriverIdentifier, model, dateTime);
            if (dateTimeOffsetProvider.Now.LocalDateTime - (model.EndDate ?? model.StartDate) > TimeSpan.FromHours(1))
            {
                messageEventContext.InvalidateCache();
            }
        }

        private void OnProcessingProgramChangeHandler(ProcessingProgramRecordModel model, DateTime dateTime)
        {
            programRecordModelCache.AddOrUpdate(new ContextKey(model.DriverIdentifier, model.Number), model, dateTime);
            // Same one-hour rule as the state and message handlers.
            if (dateTimeOffsetProvider.Now - (model.EndDate ?? model.StartDate) > TimeSpan.FromHours(1))
            {
                processingProgramRecordContext.InvalidateCache();
            }
        }

        public DiagramCacheService(ISystemSessionExecutor systemSessionExecutor, IEventSource eventSource,
            IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            // Each record context receives this service and the shared clock.
            messageEventContext = new MessageEventContext(this, dateTimeOffsetProvider);
            machineStateRecordContext = new MachineStateRecordContext(this, dateTimeOffsetProvider);
            processingProgramRecordContext = new ProcessingProgramRecordContext(this, dateTimeOffsetProvider);
            machineModeContext = new MachineModeRecordContext(this, dateTimeOffsetProvider);

            // For key k and time d, the loader reads records from d minus two hours up to d inside
            // a system session.
            machineStatesCache = new DiagramCache<ContextKey, MachineStateEventModel>(
                (k, d) => systemSessionExecutor.Execute(() => machineStateRecordContext.GetModelRecords(k, d.Subtract(duration), d, true)),
                dateTimeOffsetProvider);

            machineModeCache = new DiagramCache<ContextKey, MachineModeRecordModel>(
                (k, d) => systemSessionExecutor.Execute(() => machineModeContext.GetModelRecords(k, d.Subtract(duration), d, true)),
                dateTimeOffsetProvider);

            programRecordModelCache = new DiagramCache<ContextKey, ProcessingProgramRecordModel>(
                (k, d) => systemSessionExecutor.Execute(() => processingProgramRecordContext.GetModelRecords(k, d.Subtract(duration), d, true)),
                dateTimeOffsetProvider);

            // The cast selects the GetModelRecords declared on the generic record base class with
            // Guid keys.
            messageModelCache = new DiagramCache<Guid, MessageEventModel>(
                (k, d) => systemSessionExecutor.Execute(() => ((RecordContextBase<MessageEvent, MessageEventModel, Guid>)messageEventContext).GetModelRecords(k, d.Subtract(duration), d, true)),
                dateTimeOffsetProvider);

            // Handlers pass the current time read when each live update arrives.
            machineStateEventHandler = (sender, model) => OnMachineStateChangeHandler(model, dateTimeOffsetProvider.Now.LocalDateTime);
            machineModeEventHandler = (sender, model) => OnMachineModeChangeHandler(model, dateTimeOffsetProvider.Now.LocalDateTime);
            processingProgramEventHandler = (sender, model) => OnProcessingProgramChangeHandler(model, dateTimeOffsetProvider.Now.LocalDateTime);
            messageEventHandler = (sender, model) => OnMessageChangeHandler(model, dateTimeOffsetProvider.Now.LocalDateTime);

            // Each later subscription is joined onto the previous one, and the result is kept in
            // the field that Dispose releases.
            subscription = eventSource.EventsOf<MachineStateEventModel>().Subscribe(x => machineStateEventHandler(null, x));
            subscription = subscription.Join(eventSource.EventsOf<MachineModeRecordModel>().Subscribe(x => machineModeEventHandler(null, x)));
            subscription = subscription.Join(eventSource.EventsOf<ProcessingProgramRecordModel>().Subscribe(x => processingProgramEventHandler(null, x)));
            subscription = subscription.Join(eventSource.EventsOf<MessageEventModel>().Subscribe(x => messageEventHandler(null, x)));

            // Each pass trims all four caches, then waits one hour before the next pass.
            backgroundTask = Task.Factory.StartNew(async () =>
            {
                while (true)
                {
                    var now = dateTimeOffsetProvider.Now;
                    // The cutoff is two hours before now in local time: at 14:00, a record that
                    // ended at 11:59 is removed and one that ended at 12:00 is kept.
                    var date = now.LocalDateTime.Subtract(duration);
                    Func<IHasDatePeriod, bool> cacheFilter = x => x.EndDate < (DateTimeOffset)date;
                    machineStatesCache.Remove(cacheFilter);
                    machineModeCache.Remove(cacheFilter);
                    programRecordModelCache.Remove(cacheFilter);
                    // Messages are trimmed by end date, so a message that is still open is kept.
                    messageModelCache.Remove(x => x.EndDate < (DateTimeOffset)date);
                    await Task.Delay(TimeSpan.FromHours(1));
                }
            }, TaskCreationOptions.LongRunning);
        }
        
        /// <summary>
        /// Holds the combined event subscription; it is set in the constructor and released by
        /// Dispose.
        /// </summary>
        private IDisposable subscription;

        public void Dispose()
        {
            subscription?.Dispose();
        }
    }
}
