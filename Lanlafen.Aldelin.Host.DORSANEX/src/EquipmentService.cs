/*
 * Creates, updates, migrates and removes equipment, and announces each change by registering an
 * action DTO, mostly built from a mapped EquipmentThinModel, with the structural-unit notifier.
 * SetDriverIdentifier is the shared step for driver changes: it reads driver info from the server
 * settings REST client, copies it onto the owner and rebuilds devices through the device service.
 * Log settings go through the event log service, either onto existing equipment or onto equipment
 * created during a file import. A per-driver cache of equipment ids is emptied whenever
 * SetDriverIdentifier changes an identifier and whenever Remove(long) deletes equipment.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using DORSANEX.Core;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Server = Lanlafen.Aldelin.Host.DORSANEX.Server;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentService : IEquipmentService
{
    /// <summary>
    /// Maps a driver identifier to the ids of the equipment bound to that driver and is filled
    /// lazily by GetEquipmentByDriverIdAsync; it is cleared as a whole, never patched per entry.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, long[]> equipmentByDriverId = [];

    private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
    private readonly IDeviceService deviceService;
    private readonly IStructuralUnitNotifier structuralUnitNotifier;
    private readonly ILocalizationService localizer;
    private readonly IEquipmentMapper equipmentMapper;
    private readonly IEventLogService eventLogService;
    private readonly IWorkCenterContextService workCenterContextService;

    public EquipmentService(
        IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
        IStructuralUnitNotifier structuralUnitNotifier,
        ILocalizationService localizer,
        IEquipmentMapper equipmentMapper,
        IEventLogService eventLogService,
        IWorkCenterContextService workCenterContextService,
        IDeviceService deviceService)
    {
        this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
        this.structuralUnitNotifier = structuralUnitNotifier;
        this.localizer = localizer;
        this.equipmentMapper = equipmentMapper;
        this.eventLogService = eventLogService;
        this.workCenterContextService = workCenterContextService;
        this.deviceService = deviceService;
    }

    /// <summary>
    /// Binds an owner to a driver and refreshes everything derived from it: it removes the setting
    /// event storages, reads the driver's type, name, model and main channel from the owner's
    /// server, and rebuilds the devices from the driver's root node. It waits synchronously on the
    /// async REST call.
    /// </summary>
    public void SetDriverIdentifier(ISettingEventStorageBase settingEventStorageBase, Guid driverIdentifier)
    {
        // With the same identifier nothing is removed, fetched or cleared, and Update relies on
        // this to keep a caller's main channel.
        if (settingEventStorageBase.DriverIdentifier == driverIdentifier)
            return;

        try
        {
            settingEventStorageBase.DriverIdentifier = driverIdentifier;
            // The owner's storages are removed from the current session before the new driver's
            // data is loaded.
            Session.Current.Remove(settingEventStorageBase.SettingEventStorages);

            // An owner without a server cannot be turned into an endpoint, so this throws before
            // the REST client is called.
            var server = settingEventStorageBase.Server
                         ?? throw new InvalidOperationException("Equipment has no assigned DORSANEX Server.");

            var driverInfo = dorsanexServerSettingsRestClient
                .GetDriverInfoAsync(server.ToDorsanexServerEndpoint(), driverIdentifier)
                .GetAwaiter().GetResult();

            // These four assignments overwrite what the owner held, including any main channel
            // that a caller set earlier.
            settingEventStorageBase.DriverType = driverInfo.Type;
            settingEventStorageBase.DriverName = driverInfo.Name;
            settingEventStorageBase.DriverModel = driverInfo.Model;
            settingEventStorageBase.MainChannel = driverInfo.MainChannel;

            deviceService.UpdateDevices(settingEventStorageBase, driverInfo.Root);
        }
        finally
        {
            // This runs on both success and failure, because the identifier has already been
            // changed above and any cached id list may no longer match.
            equipmentByDriverId.Clear();
        }
    }

    /// <summary>
    /// Each Notify helper wraps its data in an action DTO for the notifier: created and changed
    /// events carry the whole thin model, removed and migrated events carry id, name and driver
    /// identifier, and the invalidate event carries only the driver identifier.
    /// </summary>
    private void NotifyEquipmentCreated(EquipmentThinModel equipment)
    {
        var dto = new EquipmentCreatedActionDto(equipment);
        structuralUnitNotifier.Register(dto);
    }

    private void NotifyEquipmentChanged(EquipmentThinModel equipment)
    {
        var dto = new EquipmentChangedActionDto(equipment);
        structuralUnitNotifier.Register(dto);
    }

    private void NotifyEquipmentRemoved(EquipmentThinModel equipment)
    {
        var dto = new EquipmentRemovedActionDto(equipment.Id, equipment.Name, equipment.DriverIdentifier);
        structuralUnitNotifier.Register(dto);
    }

    private void NotifyDriverIdentifierInvalidate(Guid driverIdentifier)
    {
        var dto =
            new DriverIdentifierInvalidateActionDto
            {
                DriverIdentifier = driverIdentifier,
            };
        structuralUnitNotifier.Register(dto);
    }

    private void NotifyEquipmentMigrated(EquipmentThinModel equipment)
    {
        var dto = new EquipmentMigratedActionDto(equipment.Id, equipment.Name, equipment.DriverIdentifier);
        structuralUnitNotifier.Register(dto);
    }

    /// <summary>
    /// Order of steps: the equipment is built on the server, the driver is bound, the configuration
    /// is stored as the equipment's log settings, and the creation is announced last with the
    /// mapped model.
    /// </summary>
    private EquipmentThinModel CreateWithLogSettings(DORSANEXDepartment department, Server server,
        string equipmentName, Guid driverIdentifier, string driverConfiguration)
    {
        var equipment = new Equipment(department, server, equipmentName);
        SetDriverIdentifier(equipment, driverIdentifier);

        eventLogService.Update(equipment.Id, driverConfiguration, true);

        var equipmentModel = equipmentMapper.Map<EquipmentThinModel>(equipment);
        NotifyEquipmentCreated(equipmentModel);
        return equipmentModel;
    }

    /// <summary>
    /// Server and driver are reassigned only when a server is given and the identifier is not
    /// empty; the log settings are written in every case. Example: a null server with any
    /// identifier leaves the current binding as it is and changes only the log settings.
    /// </summary>
    public void UpdateWithLogSettings(
        ISettingEventStorageBase owner,
        Server server,
        Guid driverIdentifier,
        string driverConfiguration
    )
    {
        if (server is not null && driverIdentifier != Guid.Empty)
        {
            owner.Server = server;
            SetDriverIdentifier(owner, driverIdentifier);
        }

        eventLogService.Update(owner.Id, driverConfiguration, true);

        // Only whole equipment is announced here, so a module owner gets its log settings updated
        // without any change notification.
        if (owner is Equipment equipment)
        {
            var equipmentModel = equipmentMapper.Map<EquipmentThinModel>(equipment);
            NotifyEquipmentChanged(equipmentModel);
        }
    }

    /// <summary>
    /// Both the equipment and the target department must exist; otherwise the matching not-found
    /// exception is thrown before anything changes.
    /// </summary>
    public EquipmentThinModel Migrate(long equipmentId, long departmentId)
    {
        var equipment = Query.SingleOrDefault<Equipment>(equipmentId)
                        ?? throw new EquipmentNotFoundException();

        var department = Query.SingleOrDefault<DORSANEXDepartment>(departmentId)
                         ?? throw new DepartmentNotFoundException();

        equipment.SetDepartment(department);
        // Availability settings are invalidated after the department is set, and the model is
        // mapped afterwards so that it reports the new department.
        workCenterContextService.InvalidateAvailabilitySettings(equipment);

        var equipmentModel = equipmentMapper.Map<EquipmentThinModel>(equipment);

        NotifyEquipmentMigrated(equipmentModel);

        return equipmentModel;
    }

    public EquipmentThinModel Remove(long equipmentId)
    {
        var equipment = Query.SingleOrDefault<Equipment>(equipmentId)
                        ?? throw new EquipmentNotFoundException(equipmentId);

        // The model is mapped before removal, so the removal notification still has the name and
        // driver identifier after the entity is gone.
        var equipmentModel = equipmentMapper.Map<EquipmentThinModel>(equipment);

        using (new IgnoreReadonlyScope())
        {
            // devices should be removed before equipment modules because of the cascade
            // removal procedure issue
            foreach (var equipmentModule in equipment.EquipmentModules)
                deviceService.RemoveAllDevices(equipmentModule);
            deviceService.RemoveAllDevices(equipment);

            // Throws when any of the equipment's jobs is in progress, and in that case
            // equipment.Remove is never reached.
            RemoveJobs(equipmentId);

            equipment.Remove();
        }

        // The removed id may sit in cached per-driver lists, so the whole cache is dropped.
        equipmentByDriverId.Clear();

        NotifyEquipmentRemoved(equipmentModel);

        return equipmentModel;
    }

    /// <summary>
    /// Deletes every job of one equipment item together with the jobs' run periods, and refuses as
    /// soon as any job is in progress.
    /// </summary>
    public void RemoveJobs(long equipmentId)
    {
        var selectedJobsForEquipment = Query.All<Job>().Where(x => x.Equipment.Id == equipmentId);
        if (selectedJobsForEquipment.Any(job => job.Status == JobStatus.InProgress))
            throw new CannotRemoveOneOrMoreJobsInProcessException();

        var jobRunPeriods = Query.All<JobRunPeriod>().Where(rp => rp.Job.Equipment.Id == equipmentId);

        // Run periods are removed before the jobs they point to.
        Session.Current.Remove(jobRunPeriods);
        Session.Current.Remove(selectedJobsForEquipment);
    }

    /// <summary>
    /// Removes a module and its devices and then announces that the module's driver identifier is
    /// invalid. Unlike Remove(long), this overload does not clear the driver cache.
    /// </summary>
    public void Remove(EquipmentModuleBase equipmentModule)
    {
        // The identifier is read first because the module is removed before the notification is
        // built.
        var driverIdentifier = equipmentModule.DriverIdentifier;

        deviceService.RemoveAllDevices(equipmentModule);
        equipmentModule.Remove();

        NotifyDriverIdentifierInvalidate(driverIdentifier);
    }

    public EquipmentThinModel Create(CreateEquipmentModel equipmentModel)
    {
        var department = Query.Single<DORSANEXDepartment>(equipmentModel.DepartmentId);
        Equipment equipment;

        // A default ServerId produces equipment with no server and no driver binding; otherwise
        // the server must exist and the requested driver is bound.
        if (equipmentModel.ServerId == default)
        {
            equipment = new Equipment(department, equipmentModel.Name);
        }
        else
        {
            var server = Query.SingleOrDefault<Server>(equipmentModel.ServerId)
                       ?? throw new DorsanexServerNotFound(equipmentModel.ServerId);

            equipment = new Equipment(department, server, equipmentModel.Name);
            SetDriverIdentifier(equipment, equipmentModel.DriverIdentifier);
        }

        equipment.Description = equipmentModel.Description;
        equipment.Model = equipmentModel.Model;
        equipment.InventoryNumber = equipmentModel.InventoryNumber;

        // A null group list counts as empty. An unknown group id throws, and groups earlier in the
        // list stay added to the new equipment.
        foreach (var equipmentGroupId in equipmentModel.EquipmentGroupIds ?? [])
        {
            var workCenterGroup = Query.SingleOrDefault<ReferenceBookOfGroupOfWorkingCenters>(equipmentGroupId)
                                ?? throw new WorkCenterGroupNotFoundException(equipmentGroupId);

            equipment.EquipmentGroups.Add(workCenterGroup);
        }

        var createdEquipment = equipmentMapper.Map<EquipmentThinModel>(equipment);

        NotifyEquipmentCreated(createdEquipment);

        return createdEquipment;
    }

    /// <summary>
    /// Shorter create path: it binds the driver and announces the creation, with no description,
    /// groups or log settings.
    /// </summary>
    public EquipmentThinModel Create(
        DORSANEXDepartment department,
        Server server,
        string equipmentName,
        Guid driverIdentifier
    )
    {
        var equipment = new Equipment(department, server, equipmentName);
        SetDriverIdentifier(equipment, driverIdentifier);

        var equipmentModel = equipmentMapper.Map<EquipmentThinModel>(equipment);

        NotifyEquipmentCreated(equipmentModel);

        return equipmentModel;
    }

    /// <summary>
    /// Fetches the driver's current configuration and its info from the server, turns the uploaded
    /// file into a configuration string, and then either updates existing equipment or creates new
    /// equipment. Returns the name of the configuration read from the server.
    /// </summary>
    public async Task<string> ImportLogSettingsAsync(
        ImportLogSettingsModel logSettings,
        ControllerUtils.UploadedFile uploadedFile
    )
    {
        var server = Query.SingleOrDefault<Server>(logSettings.ServerId)
                   ?? throw new DorsanexServerNotFound(logSettings.ServerId);
        var endpoint = server.ToDorsanexServerEndpoint();

        var targetDriverConfiguration = await dorsanexServerSettingsRestClient.GetDriverConfigurationAsync(
            endpoint,
            logSettings.DriverIdentifier);
        var driverInfo =
            await dorsanexServerSettingsRestClient.GetDriverInfoAsync(endpoint, logSettings.DriverIdentifier);

        // обработка исходных данных - файла
        var driverConfiguration = await DORSANEXController.GetDriverConfiguration(
            targetDriverConfiguration,
            driverInfo,
            logSettings.DriverConfigurationType,
            logSettings.DriverKnowledgeBaseName,
            uploadedFile,
            logSettings.FileType);

        // An empty result means the file gave no usable configuration, and the error text is
        // localized.
        if (string.IsNullOrEmpty(driverConfiguration))
            throw new InvalidOperationException(localizer.Translate("cantImportLoggingOptionsOptionsFileNotFound"));

        // создание нового обородувания
        // поиск имеющегося и дополнительное изменение
        Equipment equipment = null;
        // Example: EquipmentId null or 0 with DepartmentId 7 creates equipment in department 7,
        // and EquipmentId 12 updates equipment 12 whatever DepartmentId is. When both are absent,
        // nothing is stored but the name is still returned.
        if (logSettings.EquipmentId is not null and not 0)
        {
            equipment = Query.SingleOrDefault<Equipment>(logSettings.EquipmentId)
                        ?? throw new EquipmentNotFoundException(logSettings.EquipmentId.Value);

            UpdateWithLogSettings(equipment, server, logSettings.DriverIdentifier, driverConfiguration);
        }
        else if (logSettings.DepartmentId != 0)
        {
            var department = Query.Single<DORSANEXDepartment>(logSettings.DepartmentId);
            CreateWithLogSettings(department, server, logSettings.EquipmentName, logSettings.DriverIdentifier,
                driverConfiguration);
        }

        return targetDriverConfiguration.Name;
    }

    public void Update(
        ISettingEventStorageBase owner,
        Guid driverIdentifier,
        long serverId,
        int mainChannel)
    {
        // An unknown serverId assigns null to the owner's server.
        var server = Query.SingleOrDefault<Server>(serverId);
        owner.Server = server;
        // This must be read before SetDriverIdentifier, because a changed identifier makes that
        // call overwrite MainChannel from the driver info. Example: an owner on driver A called
        // with A and channel 3 ends with MainChannel 3; called with B, it gets B's own main
        // channel.
        var needToUpdateMainChannel = owner.DriverIdentifier == driverIdentifier;
        SetDriverIdentifier(owner, driverIdentifier);
        if (needToUpdateMainChannel)
            owner.MainChannel = mainChannel;

        // A module reports its change through its parent equipment, so module edits still reach
        // listeners as an equipment change.
        var equipment = owner as Equipment ?? (owner as EquipmentModuleBase)?.Equipment;
        if (equipment is not null)
        {
            var equipmentModel = equipmentMapper.Map<EquipmentThinModel>(equipment);
            NotifyEquipmentChanged(equipmentModel);
        }
    }

    public void Update3DModel(long id, long? threeDModelId)
    {
        var equipment = Query.SingleOrDefault<Equipment>(id)
                        ?? throw new EquipmentNotFoundException(id);

        // A null model id clears the 3D model, and an id with no match also clears it because
        // SingleOrDefault returns null.
        equipment.ThreeDModel = threeDModelId.HasValue
            ? Query.SingleOrDefault<ReferenceBookOfThreeDModel>(threeDModelId)
            : null;
    }

    public async Task<long[]> GetEquipmentByDriverIdAsync(Guid driverIdentifier)
    {
        // After the first query for a driver, its ids are served from the cache until the next
        // clear.
        if (equipmentByDriverId.TryGetValue(driverIdentifier, out var value))
            return value;

        value = await Query.All<Equipment>().Where(e => e.DriverIdentifier == driverIdentifier).Select(e => e.Id).ToArrayAsync();
        // GetOrAdd keeps whichever array reached the cache first when two callers query the same
        // driver at once, and it returns that stored array.
        return equipmentByDriverId.GetOrAdd(driverIdentifier, value);
    }
}
