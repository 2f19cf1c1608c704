/*
 * Seeds a demonstration enterprise during a host upgrade. It first ensures the system user and the
 * enterprise structure exist. It then waits for the configured server to respond and finds or
 * registers a gRPC event transport that points back at this host. Next it installs six virtual
 * drivers, creating one equipment item for each, and finally saves a mnemonic dashboard for the
 * department. All services come from the current upgrade context in the constructor, and each
 * stage has its own try/catch. A failed server wait or transport step ends Execute early; failures
 * while creating machines or the dashboard are only logged.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.DependencyInjection;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using Lanlafen.Orm;
using Lanlafen.Orm.Model;

using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Contracts;

using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

using DORSANEX.Core.Services;
using DORSANEX.Core.Localization;


namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge;


public class PredefinedEnterpriseDataTemplate : PredefinedDataTemplate
{
    public override PredefinedTemplateType TemplateType => PredefinedTemplateType.EnterpriseStructPath;

    /// <summary>
    /// Number of virtual drivers and equipment items created by the loop in Execute.
    /// </summary>
    private readonly int machinesCount = 6;
    /// <summary>
    /// Total time budget for polling the server. With the one-second sleep between probes, that
    /// allows roughly fifteen attempts.
    /// </summary>
    private readonly TimeSpan waitForDorsanexServer = TimeSpan.FromSeconds(15);

    /// <summary>
    /// Filled lazily by GetEquipmentDefault3DModel, so every equipment item created by this
    /// instance gets the same model object.
    /// </summary>
    private ReferenceBookOfThreeDModel default3DModel;

    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly ISecurityService securityService;
    private readonly IDashboardDataService dashboardDataService;
    private readonly ISecurityDataService securityDataService;
    private readonly IndicatorNameService indicatorNameService;
    private readonly ILogger<PredefinedEnterpriseDataTemplate> logger;
    private readonly IServiceProvider serviceProvider;

    /// <summary>
    /// Every dependency is resolved from HostUpgradeScope.CurrentUpgradeContext, so an upgrade
    /// context must be active when the template is constructed. GetRequiredService throws if any
    /// service is not registered.
    /// </summary>
    public PredefinedEnterpriseDataTemplate()
    {
        localizer = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ILocalizationService<LocalizationResources>>();
        securityService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ISecurityService>();
        securityDataService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ISecurityDataService>();
        dashboardDataService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<IDashboardDataService>();
        indicatorNameService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<IndicatorNameService>();
        logger = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ILogger<PredefinedEnterpriseDataTemplate>>();
        serviceProvider = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider;
    }

    private static Server CreateServer(ServerWithSettingsModel serverModel) =>
        new(serverModel.Name, serverModel.HostName, serverModel.Port);

    /// <summary>
    /// Used only for the availability probe, before any Server object exists.
    /// </summary>
    private static DorsanexServerEndpoint CreateEndpoint(ServerWithSettingsModel serverModel) =>
        new(0, serverModel.Name, serverModel.HostName, serverModel.Port);

    /// <summary>
    /// Calls GetServerInfoAsync synchronously and discards the result. Any exception, whether from
    /// a refused connection, a timeout or an error response, is reported as "not available" rather
    /// than propagated.
    /// </summary>
    private static bool IsServerAvailable(IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
                                          DorsanexServerEndpoint endpoint)
    {
        try
        {
            dorsanexServerSettingsRestClient.GetServerInfoAsync(endpoint).GetAwaiter().GetResult();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public override void Execute(ServerManager serverManager)
    {
        // The user is ensured before the enterprise structure is built. CreateMnemonicDashboard
        // calls this again later to obtain the SID it saves under.
        securityService.EnsureSystemUserExist();

        EnsureEnterpriseIsBuilded(localizer);

        //Get event transport configuration for host
        var host = serviceProvider.GetRequiredService<IOptions<DorsanexHostOptions>>().Value;
        var eventConfig = serviceProvider.GetRequiredService<IOptions<GrpcEventServiceOptions>>().Value;
        // Falls back to the loopback address when no default server address is configured. The
        // port is taken as configured, with no fallback.
        var dorsanexServerAddress = string.IsNullOrEmpty(host.DefaultDorsanexServerAddress) ? "127.0.0.1" : host.DefaultDorsanexServerAddress;
        var dorsanexServerPort = host.DefaultDorsanexServerPort;
        // Address that the server should use to reach this host's event service. An empty result
        // stops Execute at the check below, before any network call is made.
        var host_address_as_seen_by_server = AddressHelper.GetHostNameForTransportFromServerToHost(dorsanexServerAddress, host.DefaultHostAddress);
        // This host's gRPC event listening port. The transport lookup requires both address and
        // port to match before it reuses an existing transport.
        var listen_port_host_transport = eventConfig.Port;

        //Create test server for default host
        ServerWithSettingsModel serverModel = new() { Name = "test server", HostName = dorsanexServerAddress, Port = dorsanexServerPort };
        if (string.IsNullOrEmpty(host_address_as_seen_by_server))
        {
            logger.LogError("Error creating transport: DefaultHostAddress not specified");
            return;
        }

        Server server;
        Guid transportIdentifier;

        try
        {            
            var restClient = serviceProvider.GetRequiredService<IDorsanexServerSettingsRestClient>();
            
            var timeFixed = Stopwatch.GetTimestamp();
            var dorsanexServerEndpoint = CreateEndpoint(serverModel);
            // One probe is made before the loop, so a server that is already running costs no
            // sleep.
            serverModel.HasErrors = !IsServerAvailable(restClient, dorsanexServerEndpoint);

            // Elapsed time is only checked before each sleep, so the wait can run past 15 seconds
            // by one sleep plus one probe. For example, a server that comes up after 4 seconds is
            // detected after about four sleeps.
            while (Stopwatch.GetElapsedTime(timeFixed) < waitForDorsanexServer
                   && serverModel.HasErrors)
            {
                Thread.Sleep(1000);
                serverModel.HasErrors = !IsServerAvailable(restClient, dorsanexServerEndpoint);
            }

            if (serverModel.HasErrors)
            {
                // This throw is caught by the handler just below, which logs it and returns, so
                // nothing is created on an unreachable server.
                throw new Exception($"Dorsanex server {serverModel.HostName}:{serverModel.Port} not responding");
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Fail to create test server.");
            return;
        }

        // The Server object is built only after the server has answered.
        server = CreateServer(serverModel);

        //Create transport
        try
        {
            var restClient = serviceProvider.GetRequiredService<IDorsanexServerSettingsRestClient>();
            // Finds an existing transport or registers a new one. A failure here returns before
            // any driver or equipment is created.
            transportIdentifier = GetOrCreateEventTransport(restClient, server, host_address_as_seen_by_server, listen_port_host_transport);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error creating virtual machine:");
            return;
        }

        try
        {
            // One try block covers the whole loop, so an exception on one machine skips all the
            // remaining ones. The dashboard step below still runs. Drivers are named "Virtual 1"
            // to "Virtual 6", and equipment names combine the translated "equipment" with the same
            // numbers.
            for (int i = 0; i < machinesCount; i++)
            {
                var equipmentName = $"{localizer.Translate("equipment")} {i + 1}";
                var driverName = $"Virtual {i + 1}";
                CreateVirtualMachine(server, Department, equipmentName, driverName, transportIdentifier);
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error creating virtual machine:");
        }

        try
        {
            CreateMnemonicDashboard(localizer);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error creating mnemonic dashboard:");
        }
    }

    /// <summary>
    /// Builds a global, single dashboard for the department, available to everyone. The widget
    /// options are serialized to camelCase JSON and saved under the system user's SID.
    /// </summary>
    private void CreateMnemonicDashboard(ILocalizationService localizer)
    {
        var userSid = securityService.EnsureSystemUserExist().SID;
        var dashboard = new DashboardModel
        {
            IsGlobal = true,
            AvailableToAll = true,
            IsSingle = true,
            Name = $"{localizer.Translate("schemeFor")} '{Department.Name}'"
        };

        var backgroundFileName = "mnemonic.jpg";
        var backgroundDataUrl = GetBackgroundDataUrl(backgroundFileName);
        var now = DateTimeOffset.Now;

        // This counter is captured by the layout lambda below. Because the second Select is lazy,
        // the counter only advances when the serializer enumerates workCenters during
        // JsonConvert.SerializeObject, and it is never reset.
        var workCenterIndex = 0;
        var widgetOptions = new
        {
            backgroundImageHeight = 768,
            backgroundImageWidth = 1024,
            backgroundImageColor = "#cce0ff",
            backgroundImageBrightness = 85,
            backgroundImage = new { path = backgroundFileName, dataUrl = backgroundDataUrl },
            selectedWorkCenterId = Department.Id,
            workCenters = Department.Equipments.Select(workCenter => new { id = workCenter.Id, name = workCenter.Name })
                .ToArray().Select(workCenter =>
                {
                    // Work centers are laid out in two rows with columns 200 apart; odd indexes go
                    // to the lower row and are turned by Math.Round(-π) = -3. Index 0 gives left
                    // 30, top 30, orientation 0. Index 1 gives left 30, top 640, orientation -3.
                    // Index 2 gives left 230, top 30.
                    var left = 30 + 200 * (workCenterIndex / 2);
                    var top = 30 + (workCenterIndex % 2) * 610;
                    var orientation = Math.Round(-(workCenterIndex % 2) * Math.PI);
                    ++workCenterIndex;
                    return new
                    {
                        workCenter.id,
                        workCenter.name,
                        left,
                        top,
                        width = 100,
                        height = 100,
                        orientation,
                        verticalAlign = "bottom"
                    };
                })
        };

        // Per-machine display options. The state restriction's time range starts and ends at the
        // same instant, the moment the dashboard was built.
        var schemaMnemonicMachineOptions = new
        {
            showMachineName           = true,
            showMachineImage          = true,
            showIconOnCenter          = true,
            iconSize                  = 24,
            iconColor                 = "#202124",
            imageOpacity              = 50,
            borderWidth               = 3.5m,
            stateChangingRestriction = new
            {
                time = new { from = now, to = now },
                stateIndex = new[] { 5 },
                invert = true,
                timeInterval = 60
            }
        };
        
        // Top-level widget payload. A new GUID is generated on every call, so each run produces a
        // widget with a distinct id.
        var schemaWidgetOptionData = new
        {
            id = Guid.NewGuid().ToString(),
            type = "mnemonicDashboard",
            containerBoundingClientRect = new { },
            widgetOptions,
            dataOptions = new
            {
                machineIds = Array.Empty<long>(),
                map = Array.Empty<string>(),
                displayType = 2,
                useRealIndicators = true
            },
            machineOptions = schemaMnemonicMachineOptions,
            machinesMnemonicSchemaOptions = new
            {
                isMasterMachineEnabled = true,
                showDateTime = true,
                showMachineName = false,
                showMachineImage = true,
                showIconOnCenter = true,
                showLeadTimeIndicator = false,
                showOperatorName = false,
                showProductName = false,
                showWorkName = false,
                borderWidth = 1,
                fontSize = 24,
                color = "#202124",
                borderColor = "rgba(0, 0, 0, 0.2)",
                shadow = false,
                masterMachineId = string.Empty
            }
        };

        // The camel-case resolver fixes the JSON property names regardless of how the anonymous
        // members are spelled. Serialization is also what runs the lazy layout lambda.
        dashboard.Options = JsonConvert.SerializeObject(schemaWidgetOptionData, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });
        dashboardDataService.Save(dashboard, userSid);
    }

    /// <summary>
    /// Reads the embedded image with the given file name and returns it as a base64 data URL, so
    /// the dashboard options carry the whole image inline.
    /// </summary>
    private string GetBackgroundDataUrl(string backgroundFileName)
    {
        var prefix = typeof(PredefinedEnterpriseDataTemplate).Assembly;
        var backgroundManifestResource = $"Lanlafen.Aldelin.Host.DORSANEX.Knowledge.PredefinedDataTemplates.{backgroundFileName}";

        byte[] buff;
        using (var output = new MemoryStream())
        {
            using (var backgroundImageStream = prefix.GetManifestResourceStream(backgroundManifestResource))
            {
                var bytes = new byte[1024];
                var readBytes = backgroundImageStream.Read(bytes, 0, bytes.Length);
                // Stream.Read can return fewer bytes than requested, so the copy loops until it
                // returns 0 rather than assuming full 1024-byte chunks.
                while (readBytes > 0)
                {
                    output.Write(bytes, 0, readBytes);
                    readBytes = backgroundImageStream.Read(bytes, 0, bytes.Length);
                }
                buff = output.ToArray();
            }
        }

        return $"data:image/jpg;base64,{Convert.ToBase64String(buff)}";
    }

    /// <summary>
    /// Installs a virtual driver on the server, fetches its info, and builds the XML configuration
    /// from the driver type, model and info. That XML is imported back to the driver, then an
    /// equipment item bound to the new driver identifier is created, and its indicators are updated
    /// from the same XML through locally built services.
    /// </summary>
    private void CreateVirtualMachine(Server server,
                                      DORSANEXDepartment department,
                                      string equipmentName,
                                      string driverName,
                                      Guid transportIdentifier)
    {
        const string driverType = "Virtual";

        var restClient = serviceProvider.GetRequiredService<IDorsanexServerSettingsRestClient>();

        const int chanelCount = 1;
        VirtualDriverConfigurationInfo driverModel = new VirtualDriverConfigurationInfo()
        {
            Chanels = new(chanelCount),
            Name = driverName,
            Enabled = true,
            IsValid = true
        };
        // The list is created with capacity 1 but a count of 0. SetCount raises the count to 1 so
        // that index 0 can be written through AsSpan; without it the span would be empty and the
        // assignment would throw.
        CollectionsMarshal.SetCount(driverModel.Chanels, chanelCount);
        CollectionsMarshal.AsSpan(driverModel.Chanels)[0] = new Lanlafen.DORSANEX.Contracts.ChannelInfo
        {
            AxisCount = 3,
            Name = "Channel1",
            SpindelCount = 2,
        };
        // A new identifier is generated for each driver, so the drivers created by the loop never
        // share one.
        driverModel.Identifier = Guid.NewGuid();
        driverModel.Type = DorsanexDriverType.Virtual;

        var remoteEndpoint = server.ToDorsanexServerEndpoint();
        // These calls must run in this order: the identifier returned by the install is used both
        // to read the driver info and to import the settings.
        var driverIdentifier = restClient.InstallDriverAsync(remoteEndpoint, driverModel).GetAwaiter().GetResult();
        var driverInfo = restClient.GetDriverInfoAsync(remoteEndpoint, driverIdentifier).GetAwaiter().GetResult();
        // Blocking on .Result wraps any failure in an AggregateException, which then reaches the
        // catch around the loop in Execute.
        var xmlString = DriverKnowledgeBaseService.GetConfigurationAsync(driverType, driverModel, driverInfo).Result;

        restClient.ImportDriverSettingsAsync(remoteEndpoint, driverIdentifier, xmlString).GetAwaiter().GetResult();

        // All equipment items share the model returned here, which may be null if the embedded
        // resource is missing.
        var threeDModel = GetEquipmentDefault3DModel();
        var equipment = new Equipment(department, server, equipmentName)
        {
            ThreeDModel = threeDModel,
            DriverIdentifier = driverIdentifier,
        };

        // Builds a local service graph for the log update, with a notifier that publishes nothing
        // and a registry that stores no fields.
        var indicatorService = new IndicatorDataService();
        var notifier = new FakeNotifier();
        var deviceService = new DeviceService(restClient, notifier, indicatorService);
        var logService = new EventLogService(indicatorService, deviceService, null, indicatorNameService, new FakeDriverStateFieldsRegistry(), restClient);

        logService.Update(equipment.Id, xmlString, true);
    }

    /// <summary>
    /// Accepts writes and discards them, and answers every lookup with an empty result. The
    /// explicit interface Get returns an empty set, while the public Get returns an empty array.
    /// </summary>
    private class FakeDriverStateFieldsRegistry : IDriverStateFieldsRegistry
    {
        public void AddOrUpdate(Guid driverIdentifier, Guid driverStateIdentifier, IEnumerable<string> fieldNames) { }
        public string[] Get(Guid driverIdentifier, Guid driverStateIdentifier) => [];
        IReadOnlySet<string> IDriverStateFieldsRegistry.Get(Guid driverIdentifier, Guid driverStateIdentifier) => new HashSet<string>();
        public void Invalidate(Guid driverIdentifier, Guid driverStateIdentifier) { }
        public void InvalidateDriver(Guid driverIdentifier) { }
    }

    /// <summary>
    /// Reads the server's event transports and keeps only gRPC ones. It reuses the first whose
    /// address matches the host without regard to case and whose port is equal, and returns that
    /// transport's identifier.
    /// </summary>
    private Guid GetOrCreateEventTransport(IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
                                           Server server,
                                           string host,
                                           ushort port)
    {
        // Cast assumes every entry typed GrpcTransport is a GrpcEventTransportInfo; any other
        // runtime type would throw InvalidCastException.
        var transportInfo = dorsanexServerSettingsRestClient.GetEventTransportsAsync(server.ToDorsanexServerEndpoint()).GetAwaiter()
                                                    .GetResult()
                                                    .Where(t => t.Transport == EventTransportType.GrpcTransport)
                                                    .Cast<GrpcEventTransportInfo>()
                                                    .Where(t => string.Equals(host, t.IpAddress, StringComparison.InvariantCultureIgnoreCase)
                                                                && t.Port == port)
                                                    .FirstOrDefault();

        if (transportInfo is null)
        {
            // No match was found, so a new transport is registered with a fresh identifier, a
            // 1-second rest period and a 15-second resending period. Its identifier is returned
            // the same way as for a reused transport.
            transportInfo = new GrpcEventTransportInfo
            {
                IpAddress = host,
                Name = "DORSANEX Host",
                Port = port,
                RestPeriod = TimeSpan.FromSeconds(1),
                ResendingPeriod = TimeSpan.FromSeconds(15),
                Transport = EventTransportType.GrpcTransport,
                TransportIdentifier = Guid.NewGuid()
            };

            dorsanexServerSettingsRestClient.AddEventTransportAsync(server.ToDorsanexServerEndpoint(), transportInfo).GetAwaiter().GetResult();
        }

        return transportInfo.TransportIdentifier;
    }

    /// <summary>
    /// Resolves the model in three steps: the cached field, then the first 3D model already stored,
    /// then a new one built from the embedded .dae resource. Each result is cached, and null is
    /// returned when the resource is absent.
    /// </summary>
    private ReferenceBookOfThreeDModel GetEquipmentDefault3DModel()
    {
        if (default3DModel is not null)
        {
            return default3DModel;
        }
        default3DModel = Query.All<ReferenceBookOfThreeDModel>().FirstOrDefault();
        if (default3DModel is not null)
        {
            return default3DModel;
        }
        var assembly = Assembly.GetExecutingAssembly();
        var fileName = "DorsanexModel.dae";
        var path = $"Lanlafen.Aldelin.Host.DORSANEX.Resources.{fileName}";
        byte[] fileData;
        using (var stream = assembly.GetManifestResourceStream(path))
        {
            if (stream is null)
            {
                return null;
            }
            fileData = new byte[stream.Length];
            stream.Read(fileData, 0, fileData.Length);
        }
        var file = new ThreeDModelFile(fileName, fileData);
        default3DModel = new ReferenceBookOfThreeDModel(file);
        // Name and description receive the same language values.
        InitializationHelper.SetLanguageValuesToEntity(default3DModel, nameof(default3DModel.Name),             new LanguageValuesModel("DORSANEX model"));
        InitializationHelper.SetLanguageValuesToEntity(default3DModel, nameof(default3DModel.Description),      new LanguageValuesModel("DORSANEX model"));
        return default3DModel;
    }

    #region Преднастроенное окружение для отладки

    /// <summary>
    /// Covers only the lookups and indicator updates used here; every other member throws
    /// NotImplementedException. Reads go straight to Query.
    /// </summary>
    private class IndicatorDataService : IIndicatorDataService
    {
        public IndicatorThinModel Create(MultiLanguageIndicatorModel indicatorModel) => throw new NotImplementedException();
        public IndicatorValue GetLastValue(IndicatorSimpleModel indicator, CancellationToken cancellationToken = default) => throw new NotImplementedException();
        public MultiLanguageIndicatorModel GetMultiLanguageModel(long id) => new(Query.Single<Indicator>(id), "");
        public IndicatorSimpleModel Get(long id) => new(Query.Single<Indicator>(id));
        public IndicatorSimpleModel[] Get(long[] ids) => [.. ids.Select(Get)];
        public IndicatorSimpleModel[] GetFor(long equipmentId) => [.. Query.All<Indicator>().Where(ind => ind.Owner.Id == equipmentId).Select(c => new IndicatorSimpleModel(c))];
        /// <summary>
        /// A null device matches indicators on any device. Otherwise the indicator's device must
        /// have the same id. Returns null when nothing matches.
        /// </summary>
        public IndicatorSimpleModel GetFor(long equipmentId, string stateName, string stateField, DeviceModel device = null)
        {
            var deviceId = device?.Id;
            var xind = Query.All<Indicator>().FirstOrDefault(ind => ind.Owner.Id == equipmentId
                                                                    && ind.StateName == stateName
                                                                    && ind.StateField == stateField
                                                                    && (deviceId == null || ind.Device.Id == deviceId));
            if (xind is not null)
            {
                return new IndicatorSimpleModel(xind);
            }
            return null;
        }
        public IndicatorItem[] GetIndicatorItems(long workCenterId, bool includeThresholds = false) => throw new NotImplementedException();
        public IndicatorThinModel UpdateIndicator(long indicatorId, MultiLanguageIndicatorModel model)
        {
            var indicator = Query.All<Indicator>().FirstOrDefault(i => i.Id == indicatorId);
            // The device stays null when model.DeviceId matches no device, and that null is then
            // passed on to Update.
            var device = Query.All<Device>().FirstOrDefault(d => d.Id == model.DeviceId);

            if (indicator is null) throw new ArgumentNullException(nameof(indicator));
            if (model is null) throw new ArgumentNullException(nameof(model));

            // A null ValueRange clears the range; otherwise Query.Single loads the range by its
            // id.
            var valueRange = model.ValueRange is null ? null : Query.Single<ValueRange>(model.ValueRange.Value);

            indicator.Update(new LanguageValuesModel(model.Names.Values), model.StateName, model.StateField, device, model.MemoryStoreCountLimit, model.FileStoreDaysLimit, valueRange);

            return new IndicatorThinModel
            {
                Id = indicator.Id,
                Name = indicator.Name,
            };
        }
        public IndicatorThinModel UpdateIndicator(long indicatorId, LanguageValuesModel names, XmlIndicator xmlIndicator)
        {
            var indicator = Query.All<Indicator>().FirstOrDefault(i => i.Id == indicatorId);
            if (indicator is null) throw new ArgumentNullException(nameof(indicator));
            if (xmlIndicator is null) throw new ArgumentNullException(nameof(xmlIndicator));

            // The device is resolved through the indicator's owning equipment, using the XML
            // indicator's class and number.
            var device = indicator.Owner.GetEquipment().GetDevice(xmlIndicator.Class, xmlIndicator.Number);
            // The value range is matched by standard name and is null when no range has that name.
            var valueRange = Query.All<ValueRange>().FirstOrDefault(l => l.StandardName == xmlIndicator.ValueRangeName);

            indicator.Update(names, xmlIndicator.StateName, xmlIndicator.StateField, device, xmlIndicator.MemoryStoreCountLimit, xmlIndicator.FileStoreDaysLimit, valueRange);

            return new IndicatorThinModel
            {
                Id = indicator.Id,
                Name = indicator.Name
            };
        }
        public IndicatorThinModel Remove(long id) => throw new NotImplementedException();
        public void RemoveFor(long workCenterId) => throw new NotImplementedException();
        public void RemoveForDevices(long[] devicesIds) => throw new NotImplementedException();
        public void RemoveForThresholdDescriptor(long thresholdDescriptorId) => throw new NotImplementedException();
        public long CreateThresholdIndicator(long indicatorId, long thresholdDescriptorId) => throw new NotImplementedException();
        public IndicatorThinModel Create(ISettingEventStorageBase eventStorage, Device device, LanguageValuesModel names, XmlIndicator addItem, ValueRange valueRange) => throw new NotImplementedException();
    }

    #endregion 

    #region Эмульгация работы 

    /// <summary>
    /// Returned by FakeNotifier.Subscribe; disposing it has no effect.
    /// </summary>
    private class FakeSubscription : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Register drops every action, and Subscribe never calls its callback, so no structural-unit
    /// notifications are sent or received during seeding.
    /// </summary>
    private class FakeNotifier : IStructuralUnitNotifier
    {
        public void Register(IStructuralUnitActionDto action)
        {
        }

        public IDisposable Subscribe<T>(Action<T> action) where T : IStructuralUnitActionDto => new FakeSubscription();
    }

    #endregion 
}
