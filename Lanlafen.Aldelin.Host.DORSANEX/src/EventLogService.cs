/*
 * Keeps the event-storage settings and indicators of one settings owner in step with an XML
 * configuration and a DORSANEX server, and keeps an in-memory map of subscriptions keyed by driver
 * state identifier. Initialize loads that map once from active stored settings, and
 * UpdateSubscription replaces or drops one entry. The bulk Update method remaps XML driver state
 * identifiers to the server's, diffs setting storages and then indicators against stored ones, and
 * removes, updates and creates entities through Session.Current and the indicator services. Other
 * methods edit, read or remove a single storage and keep the map in step. Calls to the server
 * client block until they finish.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings;
using DORSANEX.Messenger.Client;
using Microsoft.Extensions.Localization;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DORSANEX.Core;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Exceptions;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Core;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventLogService : IEventLogService
{
    private readonly IIndicatorDataService indicatorDataService;
    private readonly IDeviceService deviceService;
    /// <summary>
    /// Every use goes through the null-conditional operator, so if this map is null, subscription
    /// changes are skipped rather than failing.
    /// </summary>
    private readonly EventLogSubscriptions subscriptions;
    private readonly IndicatorNameService indicatorNameService;
    private readonly IDriverStateFieldsRegistry driverStateFieldsRegistry;
    private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;

    /// <summary>
    /// Set only after every active setting has been subscribed, so an exception while loading
    /// leaves it false and the next Initialize call loads again.
    /// </summary>
    private bool isInitialised;

    /// <summary>
    /// The given type is cast to an EventLogBase query, so it must be an entity type deriving from
    /// EventLogBase; returns the newest entry by TimeStamp for the driver state, or null when there
    /// is none.
    /// </summary>
    public EventLogBase GetLastEventLogBase(Guid driverStateIdentifier, Type type)
    {
        if (type == null)
            throw new ArgumentException("Type not found");

        return ((IQueryable<EventLogBase>)Query.All(type)).Where(e => e.DriverStateIdentifier == driverStateIdentifier).OrderByDescending(e => e.TimeStamp).FirstOrDefault();
    }

    public void Initialize()
    {
        if (isInitialised)
            return;

        //подписка на драйвера
        Query.All<SettingEventStorage>().Where(ses => !string.IsNullOrEmpty(ses.EntityName) && ses.IsActive).ToList().ForEach(UpdateSubscription);
        isInitialised = true;
    }

    /// <summary>
    /// Removes first and then adds, because TryAdd does not overwrite an existing key; a setting
    /// that is inactive or has no entity name only loses its entry. The value-to-field pairs are
    /// copied into an array, so the subscription does not hold the setting's collection.
    /// </summary>
    public void UpdateSubscription(SettingEventStorage settings)
    {
        if (!string.IsNullOrEmpty(settings.EntityName) && settings.IsActive)
        {
            subscriptions?.TryRemove(settings.DriverStateIdentifier, out _);
            subscriptions?.TryAdd(settings.DriverStateIdentifier, new EventLogSubscription(settings.EntityName, settings.SettingsValueStorages.Select(x => new { x.ValueName, x.EntityFieldName }).ToArray().Select(x => (x.ValueName, x.EntityFieldName)).ToArray()));
        }
        else
            subscriptions?.TryRemove(settings.DriverStateIdentifier, out _);
    }

    /// <summary>
    /// Precondition: the storage exists, has a Server and a non-empty DriverIdentifier, or this
    /// throws. The device tree is updated before the Server and DriverIdentifier checks, so devices
    /// may already be changed when those checks throw.
    /// </summary>
    public void Update(long eventStorageId, string data, bool updateDeviceTree)
    {
        var eventStorage = Query.SingleOrDefault<ISettingEventStorageBase>(eventStorageId);

        if (eventStorage == null)
        {
            throw new EntityNotFoundException<ISettingEventStorageBase>(eventStorageId);
        }

        if (updateDeviceTree)
        {
            deviceService.UpdateDevices(eventStorage);
        }

        if (eventStorage.Server is null)
        {
            throw new NullReferenceException("Server is null.");
        }

        if (eventStorage.DriverIdentifier == Guid.Empty)
        {
            throw new NullReferenceException("DriverIdentifier is null.");
        }

        // Blocks on the async call; fetches every driver state the server knows for this driver,
        // to remap XML identifiers below.
        var driverStateConfigurations = dorsanexServerSettingsRestClient
            .GetDriverStatesAsync(eventStorage.Server.ToDorsanexServerEndpoint(), eventStorage.DriverIdentifier)
            .GetAwaiter()
            .GetResult();

        // The same XML string is read twice, once as the log configuration and once as the driver
        // settings that describe its states.
        var eventLogConfiguration = XmlDorsanexUtility<XmlLogConfiguration>.CreateXmlContentFromStringWrapper(data);
        var driverSettings = XmlDorsanexUtility<XmlDriverSettings>.CreateXmlContentFromString(data);

        if (eventLogConfiguration.SettingEventStorages != null)
        {
            foreach (var xmlSettingEventStorage in eventLogConfiguration.SettingEventStorages)
            {
                try
                {
                    // SingleOrDefault throws if two XML states share an identifier; a missing
                    // state throws below, and both are wrapped with the entity name by the catch.
                    var xmlDriverState = driverSettings.Driver.States.SingleOrDefault(driverState => driverState.Identifier == xmlSettingEventStorage.DriverStateIdentifier);

                    if (xmlDriverState == null)
                    {
                        throw new InvalidOperationBusinessException($"XmlDriverState with Identifier '{xmlSettingEventStorage.DriverStateIdentifier}' not found.");
                    }

                    // A server state matches on name (case-insensitive, current culture), device
                    // class and device number; more than one match throws.
                    var driverStateConfiguration = driverStateConfigurations.SingleOrDefault(
                        stateConfig => string.Equals(stateConfig.Name, xmlDriverState.Name, StringComparison.CurrentCultureIgnoreCase) && 
                                       stateConfig.DeviceClass == xmlDriverState.DeviceClass && 
                                       stateConfig.DeviceNumber == xmlDriverState.DeviceNumber);

                    // Example: if the XML state "Alarm" has no server counterpart, the storage
                    // gets a fresh Guid, matches no stored storage in the diff below and is added
                    // as new.
                    xmlSettingEventStorage.DriverStateIdentifier = driverStateConfiguration?.Identifier ?? Guid.NewGuid();
                }
                catch (Exception ex)
                {
                    throw new Exception($"Failed to create Event Storage for {xmlSettingEventStorage.EntityName}", ex);
                }
            }
        }

        if (eventLogConfiguration.SettingEventStorages != null)
        {
            // Items pair by DriverStateIdentifier after the remapping above, so stored storages
            // whose state the server still has are updated rather than recreated.
            var diff = CollectionDiffHelper.GetDiff(
                eventStorage.SettingEventStorages.ToArray(),
                eventLogConfiguration.SettingEventStorages,
                (x, y) => x.DriverStateIdentifier == y.DriverStateIdentifier);

            foreach (var removedItem in diff.Remove)
            {
                subscriptions?.TryRemove(removedItem.DriverStateIdentifier, out _);
            }

            // Removed storages are deleted and saved before updates and additions run.
            Session.Current.Remove<SettingEventStorage>(diff.Remove);
            Session.Current.SaveChanges();

            foreach (var updatedItem in diff.Update)
            {
                // Copies the XML values into the stored entity, then refreshes its subscription so
                // the map reflects the new entity name, active flag and fields.
                updatedItem.InitialItem.Update(updatedItem.InItem);
                UpdateSubscription(updatedItem.InitialItem);
            }

            foreach (var item in diff.Add)
            {
                var settingEventStorage = new SettingEventStorage(eventStorage.Id, item.DriverStateIdentifier, item.EntityName, item.IsActive);

                if (item.SettingsValueStorages != null)
                {
                    foreach (var settingsValueStorage in item.SettingsValueStorages)
                    {
                        _ = new SettingsValueStorage(settingEventStorage, settingsValueStorage.ValueName, settingsValueStorage.EntityFieldName);
                    }
                }

                // Newly added storages get their subscription refreshed here, as updated storages
                // do in the loop above.
                UpdateSubscription(settingEventStorage);
            }
        }

        // Left join: an indicator without a device still appears, with a null Device.
        var indicators = Query.All<Indicator>().Where(indicator => indicator.Owner == eventStorage)
            .LeftJoin(Query.All<Device>(), left => left.Device, right => right, (indicator, device) => new IndicatorRecord(indicator, device))
            .ToArray();

        // Both sides are grouped by the same four-part key so the matcher can tell how many
        // look-alike indicators share a key on each side.
        var similarIndicators = indicators.GroupBy(item => (item.Indicator.StateName, item.Indicator.StateField, item.Device?.Class, item.Device?.Identifier))
                                          .ToDictionary(group => group.Key, group => group.ToArray());

        var similarXmlIndicators = eventLogConfiguration.Indicators.GroupBy(xmlIndicator => (xmlIndicator.StateName, xmlIndicator.StateField, xmlIndicator.Class, xmlIndicator.Number))
                                                           .ToDictionary(group => group.Key, group => group.ToArray());

        // Two indicators pair only when their keys are equal and IsIndicatorMatched accepts them.
        var indicatorDiff = CollectionDiffHelper.GetDiff(
            indicators,
            eventLogConfiguration.Indicators,
            (record, xmlIndicator) => record.Indicator.StateName == xmlIndicator.StateName &&
                                     record.Indicator.StateField == xmlIndicator.StateField &&
                                     record.Device?.Class == xmlIndicator.Class &&
                                     record.Device?.Identifier == xmlIndicator.Number &&
                                     IsIndicatorMatched(record, xmlIndicator));

        // Both lookups always hit, since the keys come from the same collections the groups were
        // built from. Example: stored "Temp A" and "Temp B" share a key with XML "temp b"; the
        // groups have two and one items, no name repeats, so only "Temp B" matches by name.
        bool IsIndicatorMatched(IndicatorRecord record, XmlIndicator xmlIndicator)
        {
            var recordKey = (record.Indicator.StateName, record.Indicator.StateField, record.Device?.Class, record.Device?.Identifier);
            var xmlKey = (xmlIndicator.StateName, xmlIndicator.StateField, xmlIndicator.Class, xmlIndicator.Number);

            var recordGroup = similarIndicators[recordKey];
            var xmlGroup = similarXmlIndicators[xmlKey];

            // Если в текущем состоянии ровно один индикатор и в xml тоже ровно один индикатор, то сопоставляем всегда
            if (recordGroup.Length == 1 && xmlGroup.Length == 1)
                return true;

            // Если существуют индикаторы с одинаковым именем, то выбрасываем исключение
            if (recordGroup.GroupBy(item => item.Indicator.Name.ToLower()).Any(group => group.Count() > 1) ||
                xmlGroup.GroupBy(item => item.Name.ToLower()).Any(group => group.Count() > 1))
            {
                throw new InvalidOperationBusinessException("Cannot map indicators. There are several identical indicators.");
            }

            // В противном случае. Если индикаторы схожие, то по имени индикатора
            return string.Equals(record.Indicator.Name, xmlIndicator.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        // Unmatched stored indicators are deleted and saved before updates and creations.
        Session.Current.Remove(indicatorDiff.Remove.Select(item => item.Indicator));
        Session.Current.SaveChanges();

        foreach (var kv in indicatorDiff.Update)
        {
            var (record, xmlIndicator) = (kv.InitialItem, kv.InItem);

            // Display names are rebuilt from the XML names and parameters each time, so stored
            // names follow the configuration.
            var names = indicatorNameService.GetNames(xmlIndicator.Names, xmlIndicator.Name, null, xmlIndicator.NameParameters);
            indicatorDataService.UpdateIndicator(record.Indicator.Id, names, xmlIndicator);
        }

        if (indicatorDiff.Add.Count > 0)
        {
            // Keyed by (identifier as int, class); ToDictionary throws if two devices of this
            // owner share such a key.
            var deviceDitcionary = Query.All<Device>().Where(device => device.Owner == eventStorage).ToDictionary(device => ((int)device.Identifier, device.Class), device => device);
            // Only the first value range of each standard name is kept.
            var valueRangeDitcionary = Query.All<ValueRange>().Where(valueRange => valueRange.StandardName != null).GroupBy(valueRange => valueRange.StandardName).ToDictionary(group => group.Key, group => group.FirstOrDefault());

            foreach (var xmlIndicator in indicatorDiff.Add)
            {
                var names = indicatorNameService.GetNames(xmlIndicator.Names, xmlIndicator.Name, null, xmlIndicator.NameParameters);
                // No matching device leaves device null, and the indicator is created without one.
                deviceDitcionary.TryGetValue(((int)xmlIndicator.Number, (DriverDeviceClass)xmlIndicator.Class), out var device);
                // A null range name is replaced because TryGetValue throws on a null key; an
                // unknown name gives a null range.
                valueRangeDitcionary.TryGetValue(xmlIndicator.ValueRangeName ?? string.Empty, out var valueRange);
                indicatorDataService.Create(eventStorage, device, names, xmlIndicator, valueRange);
            }
        }
    }

    /// <summary>
    /// Id 0 means a new storage built from the model; otherwise the stored one is loaded. The model
    /// gets the entity's Id back, and the subscription is refreshed.
    /// </summary>
    public SettingEventStorageModel Update(SettingEventStorageModel settingEventStorageModel)
    {
        var settingEventStorage = settingEventStorageModel.Id != 0 ?
            Query.Single<SettingEventStorage>(settingEventStorageModel.Id) :
            new SettingEventStorage(
                settingEventStorageModel.OwnerId,
                settingEventStorageModel.DriverStateIdentifier,
                settingEventStorageModel.EntityName,
                settingEventStorageModel.IsActive);

        settingEventStorage.Update(settingEventStorageModel);
        settingEventStorageModel.Id = settingEventStorage.Id;

        UpdateSubscription(settingEventStorage);
        return settingEventStorageModel;
    }

    /// <summary>
    /// Builds the edit model for one driver state: the server is looked up by name (an unknown name
    /// throws a business exception), the state's details come from the server, and field names from
    /// the registry. SettingsValueStorages is a lazy Select, run when the caller enumerates it.
    /// </summary>
    public SettingEventStorageModel Get(long ownerId, string serverName, Guid driverIdentifier, Guid driverStateIdentifier)
    {
        var eventStorageContainer = Query.Single<ISettingEventStorageBase>(ownerId);

        var server = Query.All<Server>().SingleOrDefault(item => item.Name == serverName) ??
                         throw new InvalidOperationBusinessException($"DORSANEX Server '{serverName}' not found.");

        var driverStateConfiguration = dorsanexServerSettingsRestClient.GetDriverStateAsync(
            server.ToDorsanexServerEndpoint(),
            driverIdentifier,
            driverStateIdentifier).GetAwaiter().GetResult();

        var eventDataNames = driverStateFieldsRegistry.Get(driverStateConfiguration.DriverIdentifier, driverStateConfiguration.Identifier);

        var settingEventStorage = eventStorageContainer.SettingEventStorages.SingleOrDefault(ses => ses.DriverStateIdentifier == driverStateIdentifier);

        // Without a stored setting the model has Id 0 and IsActive false. EventName reads as
        // "<state name> (<device class> <device number>)".
        return new SettingEventStorageModel
        {
            Id = settingEventStorage?.Id ?? 0,
            EntityName = settingEventStorage?.EntityName,
            SettingsValueStorages = settingEventStorage != null
                ? eventDataNames.Select(edn => new SettingsValueStorageModel(settingEventStorage, edn))
                : eventDataNames.Select(edn => new SettingsValueStorageModel(edn)),
            IsActive = settingEventStorage?.IsActive ?? false,
            OwnerId = ownerId,
            EventName = $"{driverStateConfiguration.Name} ({driverStateConfiguration.DeviceClass} {driverStateConfiguration.DeviceNumber})",
            DriverStateIdentifier = driverStateIdentifier
        };
    }

    /// <summary>
    /// The subscription is dropped only when a matching setting existed and was removed.
    /// </summary>
    public void Remove(long ownerId, Guid driverStateIdentifier)
    {
        var settingEventStorage = Query.All<SettingEventStorage>().SingleOrDefault(settingEventStorage => settingEventStorage.Owner.Id == ownerId && settingEventStorage.DriverStateIdentifier == driverStateIdentifier);
        settingEventStorage?.Remove();
        if (settingEventStorage != null)
            subscriptions?.TryRemove(driverStateIdentifier, out _);
    }

    /// <summary>
    /// Stores its dependencies without checks; subscriptions may be null, which turns off
    /// subscription tracking.
    /// </summary>
    public EventLogService(
        IIndicatorDataService indicatorDataService,
        IDeviceService deviceService,
        EventLogSubscriptions subscriptions,
        IndicatorNameService indicatorNameService,
        IDriverStateFieldsRegistry driverStateFieldsRegistry,
        IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient)
    {
        this.indicatorDataService = indicatorDataService;
        this.deviceService = deviceService;
        this.subscriptions = subscriptions;
        this.indicatorNameService = indicatorNameService;
        this.driverStateFieldsRegistry = driverStateFieldsRegistry;
        this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
    }
    
    /// <summary>
    /// Pairs an indicator with its device, which is null when the left join found none.
    /// </summary>
    private record IndicatorRecord(Indicator Indicator, Device Device);
}
