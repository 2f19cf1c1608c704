/*
 * Builds the child nodes of a lazily expanded enterprise tree. GetDynamicTree takes the type of
 * the node being expanded, its string id and its numeric id, queries the ORM or a helper service,
 * and wraps the results in tree view models. Enterprises, sites and departments are filtered per
 * user through the availability service. Storage levels are delegated to the storage zone and unit
 * services, and driver log levels call the DORSANEX server over REST. Nodes that cannot be
 * expanded, or whose data cannot be fetched, yield null rather than an empty list, so callers must
 * handle both.
 */
#region using directive

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EnterpriseTreeFactory
    {
        private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
        private readonly IAvailabilitySettingsService availabilitySettingsService;
        private readonly IStorageZoneService storageZoneService;
        private readonly IStorageUnitService storageUnitService;
        /// <summary>
        /// Translates the labels of the fixed equipment and module child nodes and the
        /// wrong-identifier error text.
        /// </summary>
        private readonly ILocalizationService localizer;
        /// <summary>
        /// Passed on only to the equipments and storage zones group nodes under a department.
        /// </summary>
        private readonly ILocalizationService<LocalizationResources> controllerLocalizationService;

        #region Public functions

        /// <summary>
        /// parentType picks the level and id is the numeric key of the expanded node. parentId is
        /// parsed only for the DeviceWithIndicators and Log levels. A null userSid turns off the
        /// per-user visibility filter.
        /// </summary>
        public IEnumerable<BaseEnterpriseTreeViewModel> GetDynamicTree(ElementTypesOfEnterprise parentType, string parentId, long id, string userSid)
        {
            switch (parentType)
            {
                case ElementTypesOfEnterprise.Undefinded:
                    // ToList loads the entities before filtering, so the availability service
                    // calls run on loaded objects. A node stays visible if the user may see it
                    // directly or if HasItemsAvailableForUser reports something visible below it.
                    // Enterprises and sites are never selectable.
                    return Query.All<Enterprise>().ToList().Where(e => userSid == null || availabilitySettingsService.AvailableForUser(e, userSid) || availabilitySettingsService.HasItemsAvailableForUser(e, userSid)).Select(e => new EnterpriseTreeViewModel(e) { CanBeSelected = false });
                case ElementTypesOfEnterprise.Enterprise:
                    return Query.All<Site>().Where(s => s.Enterprise.Id == id).ToList().Where(s => userSid == null || availabilitySettingsService.AvailableForUser(s, userSid) || availabilitySettingsService.HasItemsAvailableForUser(s, userSid)).Select(s => new SiteTreeViewModel(s) { CanBeSelected = false });
                case ElementTypesOfEnterprise.Site:
                    // Only top-level departments of the site are listed here, and nested ones
                    // appear under their owner department. Selectability follows
                    // AvailableForUserWhole rather than the visibility filter.
                    return Query.All<DORSANEXDepartment>().Where(d => d.Site.Id == id && d.OwnerDepartment == null).ToList().Where(d => userSid == null || availabilitySettingsService.AvailableForUser(d, userSid) || availabilitySettingsService.HasItemsAvailableForUser(d, userSid)).Select(d => new DepartmentTreeViewModel(d) { CanBeSelected = availabilitySettingsService.AvailableForUserWhole(d, userSid) });
                case ElementTypesOfEnterprise.Department:
                    // A department expands into two fixed group nodes, equipments and storage
                    // zones, followed by its visible child departments.
                    List<BaseEnterpriseTreeViewModel> treeNodes = new List<BaseEnterpriseTreeViewModel>{
                        new EquipmentsTreeViewModel(Query.Single<DORSANEXDepartment>(id), controllerLocalizationService),
                        new StorageZonesTreeViewModel(Query.Single<DORSANEXDepartment>(id), controllerLocalizationService)
                    };
                    treeNodes.AddRange(Query.All<DORSANEXDepartment>().Where(d => d.OwnerDepartment.Id == id).ToList().Where(d => userSid == null || availabilitySettingsService.AvailableForUser(d, userSid) || availabilitySettingsService.HasItemsAvailableForUser(d, userSid)).Select(d => new DepartmentTreeViewModel(d) { CanBeSelected = availabilitySettingsService.AvailableForUserWhole(d, userSid) }).ToList());
                    return treeNodes;
                case ElementTypesOfEnterprise.Equipments:
                    // Equipment is sorted by name inside the query and filtered only by direct
                    // availability, with no check on items below it.
                    return Query.All<Equipment>().Where(e => e.Department.Id == id).OrderBy(e => e.Name).ToList().Where(e => userSid == null || availabilitySettingsService.AvailableForUser(e, userSid)).Select(e => new EquipmentTreeViewModel(e)).ToList();
                case ElementTypesOfEnterprise.Equipment:
                    Equipment eq = Query.Single<Equipment>(id);
                    ElementTypesOfEnterprise type = ElementTypesOfEnterprise.Logs;
                    // The log node id is the enum name plus the equipment id, for example Logs17
                    // for equipment 17.
                    var logs = new BaseEnterpriseTreeViewModel(type.ToString() + eq.Id, localizer.Translate("journal"), type);
                    // Equipment always expands into the same eight nodes in this order, ending
                    // with the log node.
                    return new List<BaseEnterpriseTreeViewModel> { new BaseEnterpriseTreeViewModel("devices" + eq.Id, localizer.Translate("devices"), ElementTypesOfEnterprise.Devices), new EquipmentModulesTreeViewModel(eq, localizer), new DeviceClassIndicatorsTreeViewModel(eq, localizer), new EquipmentOperatorsTreeViewModel(eq), new EquipmentForemenTreeViewModel(eq), new EquipmentMechanicsTreeViewModel(eq), new EquipmentVideoTreeViewModel(eq), logs };
                case ElementTypesOfEnterprise.StorageZones:
                    return storageZoneService.GetZonesTreeByDepartament(id);
                case ElementTypesOfEnterprise.StorageZone:
                    return storageZoneService.GetUnitsAsTree(id);
                case ElementTypesOfEnterprise.StorageUnit:
                    return storageUnitService.GetLocationsAsTree(id);
                case ElementTypesOfEnterprise.Modules:
                    return Query.All<EquipmentModule>().Where(e => e.Equipment.Id == id).ToList().Select(e => new EquipmentModuleTreeViewModel(e)).ToList();
                case ElementTypesOfEnterprise.Module:
                    EquipmentModule m = Query.Single<EquipmentModule>(id);
                    ElementTypesOfEnterprise type1 = ElementTypesOfEnterprise.Logs;
                    var logs1 = new BaseEnterpriseTreeViewModel(type1.ToString() + m.Id, localizer.Translate("journal"), type1);
                    return new List<BaseEnterpriseTreeViewModel> { new BaseEnterpriseTreeViewModel("devices" + m.Id, localizer.Translate("devices"), ElementTypesOfEnterprise.Devices), new IndicatorsTreeViewModel(m, localizer), logs1 };
                case ElementTypesOfEnterprise.Indicators:
                    ISettingEventStorageBase settingEventStorageBase = Query.Single<ISettingEventStorageBase>(id);
                    // Threshold indicators are left out here and in the two device-grouped levels
                    // below.
                    return settingEventStorageBase.Indicators.Where(indicator => !(indicator is ThresholdIndicator)).Select(indicator => new IndicatorTreeViewModel(indicator));
                case ElementTypesOfEnterprise.DevicesWithIndicators:
                    var indicatorsOfDevices = Query.Single<ISettingEventStorageBase>(id).Indicators;
                    // Yields one node for each distinct device that owns at least one
                    // non-threshold indicator of the storage with this id.
                    return indicatorsOfDevices.Where(indicator => !(indicator is ThresholdIndicator)).Select(indicator => indicator.Device).Distinct().ToArray().Select(device => new IndicatorsOfDeviceTreeViewModel(id, device)).ToArray();
                case ElementTypesOfEnterprise.DeviceWithIndicators:
                    // parentId must be a non-digit prefix, digits, an underscore and more digits.
                    // For x12_34, group 2 gives setting storage 12 and group 3 gives device 34. An
                    // id that does not match makes long.Parse throw on the empty group.
                    var match = Regex.Match(parentId, @"([^\d]+)(\d+)_(\d+)");
                    var device = long.Parse(match.Groups[3].Value);
                    var settingStorageId = long.Parse(match.Groups[2].Value);
                    var indicatorsOfDevice = Query.All<ISettingEventStorageBase>().SingleOrDefault(x => x.Id == settingStorageId).Indicators;
                    return indicatorsOfDevice.Where(indicator => !(indicator is ThresholdIndicator)).Where(indicator => indicator.Device.Id == device).ToArray().Select(indicator => new IndicatorTreeViewModel(indicator)).ToArray();
                case ElementTypesOfEnterprise.Logs:
                    var settingsEventStorages = Query.Single<ISettingEventStorageBase>(id);
                    // Without a driver identifier or a server there is nothing to ask the DORSANEX
                    // server, so no log nodes are produced.
                    if (settingsEventStorages.DriverIdentifier == Guid.Empty || settingsEventStorages.Server == null)
                    {
                        return null;
                    }
                    try
                    {
                        // Blocks on the asynchronous REST call, so tree expansion waits until the
                        // server answers.
                        var driverStates = dorsanexServerSettingsRestClient
                            .GetDriverStatesAsync(settingsEventStorages.Server.ToDorsanexServerEndpoint(), settingsEventStorages.DriverIdentifier)
                            .GetAwaiter()
                            .GetResult();

                        // Each driver state becomes a log node labelled Name (DeviceClass
                        // DeviceNumber), and the nodes are sorted by that label.
                        return driverStates
                            .Select(e => new LogTreeViewModel(settingsEventStorages.Id,
                                            settingsEventStorages.Server.Name, $"{e.Name} ({e.DeviceClass} {e.DeviceNumber})",
                                            e))
                            .ToArray()
                            .OrderBy(l => l.Text)
                            .ToList();
                    }
                    catch
                    {
                        // Any failure of the REST call or of building the nodes is swallowed and
                        // reported as no children.
                        return null;
                    }
                case ElementTypesOfEnterprise.Log:
                    // The last 36 characters must be a hyphenated GUID and everything before them
                    // the owner id, so 42 followed by a GUID gives owner 42. parentId must be at
                    // least 36 characters long, because Substring runs before either parse.
                    if (!Guid.TryParse(parentId.Substring(parentId.Length - 36), out var driverStateIdentifier) || !long.TryParse(parentId.Substring(0, parentId.Length - 36), out var ownerId))
                    {
                        throw new ArgumentException(localizer.Translate("wrongIdentifierOfParentNode0", parentId));
                    }

                    // A single data node is returned only when a setting event storage with this
                    // owner and driver state exists.
                    var anySettingsEventStorage = Query.All<SettingEventStorage>().Any(ses => ses.Owner.Id == ownerId && ses.DriverStateIdentifier == driverStateIdentifier);
                    return anySettingsEventStorage
                            ? [new LogDataTreeViewModel(ownerId, driverStateIdentifier)]
                            : null;
                default:
                    // Every other level type has no children here and yields null.
                    return null;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Dependencies are stored as given, with no null checks, so a missing service only
        /// surfaces when its level is expanded.
        /// </summary>
        public EnterpriseTreeFactory(IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, IAvailabilitySettingsService availabilitySettingsService, IStorageZoneService storageZoneService, IStorageUnitService storageUnitService, ILocalizationService localizer, ILocalizationService<LocalizationResources> controllerLocalizationService)
        {
            this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
            this.availabilitySettingsService = availabilitySettingsService;
            this.storageZoneService = storageZoneService;
            this.storageUnitService = storageUnitService;
            this.localizer = localizer;
            this.controllerLocalizationService = controllerLocalizationService;
        }

        #endregion
    }
}
