/*
 * Routes incoming device events and direct indicator firings to the indicators that watch them,
 * and forwards each resulting value to the event source. On the first HandleAsync or Fire call it
 * loads the driver-to-equipment map and subscribes every stored indicator. Until then Subscribe,
 * Unsubscribe and EquipmentDriverChanged are ignored, because that load reads the current state
 * anyway. Threshold indicators are kept by id and fed only by Fire. All other indicators are
 * grouped by an event key of device class, device number, state name and owner, and fed by
 * HandleAsync, which resolves the owner through the driver map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Adapter;
using Lanlafen.Aldelin.Host.Security;
using IEventSource = DORSANEX.Adapter.Contracts.IEventSource;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class IndicatorSubscriptionService
    {
        // для потокобезопасности операций подписки , отписки и инициализации будем использовать lock
        //внутреннее потокобезопасное хранилище подписок по id индикатора
        private readonly ConcurrentDictionary<long, InternalSubscription> _subscriptionsByIndicator =
                new ConcurrentDictionary<long, InternalSubscription>();
        // внутреннее потокобезопасное хранилище подписок  по ключу события
        private readonly ConcurrentDictionary<EventKey, InnerSubscriptionList> _subscriptionsByEventKey =
                new ConcurrentDictionary<EventKey, InnerSubscriptionList>();
        /// <summary>
        /// Pairs of driver identifier and equipment or module id, where one driver can map to many
        /// ids. The set is guarded by locking the set itself, separately from _sync.
        /// </summary>
        private readonly HashSet<KeyValuePair<Guid, long>> driverEquipment = new HashSet<KeyValuePair<Guid, long>>();

        private readonly object _sync = new object();
        private readonly IndicatorProviderFactory indicatorProviderFactory;
        private readonly ILogger<IndicatorSubscriptionService> logger;
        private readonly ISystemSessionExecutor sessionExecutor;
        private readonly IStructuralUnitNotifier structuralUnitNotifier;
        private readonly IEventSource eventSource;
        /// <summary>
        /// Read and written only under _sync; the subscribe and unsubscribe work that follows a
        /// check runs outside that lock.
        /// </summary>
        private bool _isInitialized;

        public IndicatorSubscriptionService(
            IndicatorProviderFactory indicatorProviderFactory,
            IEventSource eventSource,
            ISystemSessionExecutor sessionExecutor,
            IStructuralUnitNotifier structuralUnitNotifier,
            ILogger<IndicatorSubscriptionService> logger)
        {
            this.indicatorProviderFactory = indicatorProviderFactory;
            this.logger = logger;
            this.sessionExecutor = sessionExecutor;
            this.eventSource = eventSource;
            this.structuralUnitNotifier = structuralUnitNotifier;
        }

        /// <summary>
        /// Runs lazily on the first event or Fire call while _sync is held; the flag is set first
        /// so that calls made during loading skip a second run, and cleared if loading fails.
        /// </summary>
        private void Initialize()
        {
            _isInitialized = true;
            try
            {
            sessionExecutor.Execute(() =>
            {
                // Equipment and equipment modules go into the same set, so an event's driver
                // resolves to both kinds of owner.
                foreach (var se in Query.All<Equipment>().Select(e => new KeyValuePair<Guid, long>(e.DriverIdentifier, e.Id)))
                {
                    driverEquipment.Add(se);
                }
                foreach (var se in Query.All<EquipmentModule>().Select(e => new KeyValuePair<Guid, long>(e.DriverIdentifier, e.Id)))
                {
                    driverEquipment.Add(se);
                }
                // ToList reads all indicators before any subscription starts building providers.
                foreach (var indicator in Query.All<Indicator>().Select(i => new IndicatorSimpleModel(i)).ToList())
                {
                    SubscribeInternal(indicator);
                }
            });
            }
            catch
            {
                _isInitialized = false;
                throw;
            }

            // These change notifications are registered only after a successful load, because a
            // failed load rethrows before reaching this point.
            structuralUnitNotifier.Subscribe<EquipmentCreatedActionDto>((dto =>
            {
                EquipmentDriverChanged(dto.DriverIdentifier, dto.Id);
            }));
            structuralUnitNotifier.Subscribe<EquipmentModuleCreatedActionDto>((dto =>
            {
                EquipmentDriverChanged(dto.DriverIdentifier, dto.Id);
            }));
            structuralUnitNotifier.Subscribe<EquipmentChangedActionDto>((dto =>
            {
                EquipmentDriverChanged(dto.DriverIdentifier, dto.Id);
            }));
        }

        /// <summary>
        /// Does nothing when the factory returns no providers, which happens only when indicator
        /// storage is disabled. If a threshold indicator's id is already registered, the existing
        /// subscription is kept and the newly built providers are released weakly.
        /// </summary>
        private void SubscribeInternal(IndicatorSimpleModel indicator)
        {
            var providers = indicatorProviderFactory.GetIndicatorProviders(indicator);
            if (providers.Count == 0)
            {
                return;
            }
            if (indicator.ThresholdIndicator)
            {
                var subscription = new InternalSubscription(indicator, providers, logger);
                if (!_subscriptionsByIndicator.TryAdd(indicator.Id, subscription))
                {
                    foreach (var provider in providers)
                    {
                        provider.Dispose(true);
                    }
                }

                return;
            }
            var key = new EventKey
            {
                DeviceClass = indicator.DeviceClass,
                DeviceNumber = indicator.Number,
                StateName = indicator.StateName,
                OwnerId = indicator.OwnerId
            };
            // GetOrAdd creates the list for a new key, and the list's own lock then protects the
            // add.
            _subscriptionsByEventKey.GetOrAdd(key, x => new InnerSubscriptionList()).Subscribe(indicator, providers, logger);
        }


        private void UnsubscribeInternal(IndicatorSimpleModel indicator)
        {
            if (indicator.ThresholdIndicator)
            {
                if (_subscriptionsByIndicator.TryRemove(indicator.Id, out var subscription))
                {
                    subscription.Dispose();
                }
                return;
            }
            // This key must match the one built in SubscribeInternal field for field, or the
            // indicator is not found. A list emptied by unsubscribing stays in the dictionary.
            var key = new EventKey
            {
                DeviceClass = indicator.DeviceClass,
                DeviceNumber = indicator.Number,
                StateName = indicator.StateName,
                OwnerId = indicator.OwnerId
            };

            if (_subscriptionsByEventKey.TryGetValue(key, out var subscriptions))
            {
                subscriptions.Unsubscribe(indicator);
            }
        }

        public void Subscribe(IndicatorSimpleModel indicator)
        {
            lock (_sync)
            {
                if (!_isInitialized)
                {
                    return;
                }
            }

            SubscribeInternal(indicator);
        }

        public void Unsubscribe(IndicatorSimpleModel indicator)
        {
            lock (_sync)
            {
                if (!_isInitialized)
                {
                    return;
                }
            }

            UnsubscribeInternal(indicator);
        }

        /// <summary>
        /// For each equipment id mapped to the event's driver, looks up the key with that id as
        /// owner; for example, a driver mapped to ids 5 and 7 checks two keys. Each value produced
        /// is sent to the event source. A failed send does not stop the rest, and all failures are
        /// thrown together at the end as an AggregateException.
        /// </summary>
        public async Task HandleAsync(EventInfo eventInfo)
        {
            lock (_sync)
            {
                if (!_isInitialized)
                {
                    Initialize();
                }
            }

            var exceptions = new List<Exception>();
            List<long> equipmentIds;
            // Copying the ids under the lock keeps the lock from being held across the awaits
            // below.
            lock (driverEquipment)
            {
                equipmentIds = driverEquipment.Where(d => d.Key==eventInfo.DriverIdentifier).Select(d=>d.Value).ToList();
            }
            foreach (var equipmentId in equipmentIds)
            {
                var key = new EventKey
                {
                    DeviceClass = eventInfo.Class,
                    DeviceNumber = eventInfo.Number,
                    StateName = eventInfo.StateName,
                    OwnerId = equipmentId
                };
                if (_subscriptionsByEventKey.TryGetValue(key, out var subscriptions))
                {
                    foreach (var (id, value) in subscriptions.HandleEventInfo(eventInfo))
                    {
                        try
                        {
                            await eventSource.HandleAsync(new IndicatorValueInfo(id, value));
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(ex);
                        }
                    }
                }
            }
            if (exceptions.Count > 0)
            {
                throw new AggregateException(exceptions);
            }
        }

        /// <summary>
        /// Only threshold subscriptions, kept by indicator id, are reached here. The event source
        /// call is not awaited, so Fire returns before the value is handled.
        /// </summary>
        public void Fire(long indicatorId, DateTimeOffset timestamp, object value)
        {
            lock (_sync)
            {
                if (!_isInitialized)
                {
                    Initialize();
                }
            }

            if (_subscriptionsByIndicator.TryGetValue(indicatorId, out var subscription))
            {
                if (subscription.TryHandle(value, timestamp, out var indicatorValue))
                {
                    eventSource.HandleAsync(new IndicatorValueInfo(indicatorId, indicatorValue));
                }
            }
        }

        /// <summary>
        /// Replaces every mapping of equipmentId with one to driverId. An empty Guid only removes
        /// the mappings, which detaches the equipment from any driver. For example, moving id 5
        /// from driver A to driver B removes (A, 5) and adds (B, 5).
        /// </summary>
        public void EquipmentDriverChanged(Guid driverId, long equipmentId)
        {
            lock (_sync)
            {
                if (!_isInitialized)
                {
                    return;
                }
            }
            lock (driverEquipment)
            {
                foreach (var se in driverEquipment.Where(de => de.Value == equipmentId).ToList())
                {
                    driverEquipment.Remove(se);
                }
                if (driverId != Guid.Empty)
                {
                    driverEquipment.Add(new KeyValuePair<Guid, long>(driverId, equipmentId));
                }
            }
        }
    }
}
