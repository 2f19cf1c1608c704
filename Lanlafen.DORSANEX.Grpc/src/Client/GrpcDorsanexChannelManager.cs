/*
 * Implements the client side of the DORSANEX server API over gRPC. Each operation builds a
 * protobuf request from contract objects with AutoMapper, makes one call on a generated service
 * client, and maps the response payload back into contract types. Run creates one unencrypted
 * Grpc.Core channel and wraps it in a ClientInterceptor. It hands the resulting invoker to every
 * generated client and to every injected IGrpcClient, so all traffic shares one connection and one
 * interception path. The subscribe, unsubscribe and renew methods combine the base class's local
 * tables and listener ports with server calls. Shutdown, which Dispose also reaches, runs the base
 * shutdown and then blocks until the channel has closed.
 */
using AutoMapper;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using Contracts = Lanlafen.DORSANEX.Contracts;
using System.Collections;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.LicenseManagement;
using DorsanexDorsanexClient = Lanlafen.DORSANEX.DorsanexClient;
using CertificateInfo = Lanlafen.DORSANEX.Contracts.CertificateInfo;
using CommonDriverConfigurationInfo = Lanlafen.DORSANEX.Contracts.CommonDriverConfigurationInfo;
using CaptureScreenResponse = Lanlafen.DORSANEX.Contracts.CaptureScreenResponse;
using DetectRequestInfo = Lanlafen.DORSANEX.Contracts.DetectRequestInfo;
using DiagnosticData = Lanlafen.DORSANEX.Contracts.DiagnosticData;
using DownloadProgramResponseInfo = Lanlafen.DORSANEX.Contracts.DownloadProgramResponseInfo;
using DriverConfigurationInfo = Lanlafen.DORSANEX.Contracts.DriverConfigurationInfo;
using DriverDescription = Lanlafen.DORSANEX.Contracts.DriverDescription;
using DriverDevice = Lanlafen.DORSANEX.Contracts.DriverDevice;
using DriverInfo = Lanlafen.DORSANEX.Contracts.DriverInfo;
using DriverStructureInfo = Lanlafen.DORSANEX.Contracts.DriverStructureInfo;
using MachineCapabilities = Lanlafen.DORSANEX.Contracts.MachineCapabilities;
using MachineStateInfo = Lanlafen.DORSANEX.Contracts.MachineStateInfo;
using OpcUaDriverLicenseInfo = Lanlafen.DORSANEX.Contracts.OpcUaDriverLicenseInfo;
using OpcUaLicenseCommunicationStatus = Lanlafen.DORSANEX.Contracts.OpcUaLicenseCommunicationStatus;
using OpcUaNodeAttribute = Lanlafen.DORSANEX.Contracts.OpcUaNodeAttribute;
using OpcUaUserIdentityConfig = Lanlafen.DORSANEX.Contracts.OpcUaUserIdentityConfig;
using ServerInfo = Lanlafen.DORSANEX.Contracts.ServerInfo;
using SnapshotConfigurationBaseInfo = Lanlafen.DORSANEX.Contracts.SnapshotConfigurationBaseInfo;
using DataTransferResponse = Lanlafen.DORSANEX.Contracts.DataTransferResponse;
using DriverStateConfigurationInfo = Lanlafen.DORSANEX.Contracts.DriverStateConfigurationInfo;
using LogLevel = Lanlafen.DORSANEX.Contracts.LogLevel;
using OpcUaEndpointDescriptor = Lanlafen.DORSANEX.Contracts.OpcUaEndpointDescriptor;
using OpcUaEndpointsQuery = Lanlafen.DORSANEX.Contracts.OpcUaEndpointsQuery;
using OpcUaNodeQuery = Lanlafen.DORSANEX.Contracts.OpcUaNodeQuery;
using OpcUaSetDriverEndpointQuery = Lanlafen.DORSANEX.Contracts.OpcUaSetDriverEndpointQuery;
using ProgramInfo = Lanlafen.DORSANEX.Contracts.ProgramInfo;
using StateSubscriptionConfigurationInfo = Lanlafen.DORSANEX.Contracts.StateSubscriptionConfigurationInfo;
using SubscriptionConfigurationInfo = Lanlafen.DORSANEX.Contracts.SubscriptionConfigurationInfo;
using UploadProgramRequestInfo = Lanlafen.DORSANEX.Contracts.UploadProgramRequestInfo;

namespace Lanlafen.DORSANEX.Grpc.Client;

/// <summary>
/// gRPC implementation of the DORSANEX channel manager. Every server operation is a blocking unary call
/// made through one shared channel and a single interceptor. The base class owns the UDP and
/// callback listeners and the client-side subscription tables. Run must complete before any service
/// call: until then every service client field is null and calls fail with a
/// NullReferenceException.
/// </summary>
public class GrpcDorsanexChannelManager: DorsanexChannelManagerBase, IDorsanexChannelManager, IDisposable
{
  /// <summary>
  /// Effective server port. The constructor replaces 0 with a default, so this is never 0. It is
  /// used in the channel target and is narrowed to ushort when handed to the interceptor.
  /// </summary>
  private readonly uint serverPort;
  /// <summary>
  /// Host part of the channel target. It is "localhost" whenever the constructor received null or
  /// an empty string.
  /// </summary>
  private readonly string serverHostName;
  /// <summary>
  /// Assigned only in Run and null before that, which is why Shutdown reaches it through a
  /// null-conditional call.
  /// </summary>
  private Channel channel;
  /// <summary>
  /// Converts in both directions between the Contracts types and the generated ProtoContracts
  /// messages. Every request field and every response payload in this class passes through it,
  /// including plain Guid-to-string conversions.
  /// </summary>
  private readonly IMapper mapper;
  /// <summary>
  /// This class never reads these options itself. Run passes the monitor to each ClientInterceptor
  /// it creates.
  /// </summary>
  private readonly IOptionsMonitor<GrpcClientOptions> grpcClientOptions;
  /// <summary>
  /// Additional typed clients supplied by dependency injection. Run initializes each of them with
  /// the shared invoker, and GetClient and GetClients expose them to callers.
  /// </summary>
  private readonly IEnumerable<IGrpcClient> clients;

  // Services
  private DriverService.DriverServiceClient? driverServiceClient;
  /// <summary>
  /// Generated stubs, one per server service. Run assigns all of them from the same intercepted
  /// invoker, so they share the channel and the interceptor.
  /// </summary>
  private DriverDetectionService.DriverDetectionServiceClient? driverDetectionServiceClient;
  private SnapshotSubscriptionService.SnapshotSubscriptionServiceClient? snapshotSubscriptionServiceClient;
  private StateSubscriptionService.StateSubscriptionServiceClient? stateSubscriptionServiceClient;
  private PingService.PingServiceClient? pingServiceClient;
  private DriverStateConfigurationService.DriverStateConfigurationServiceClient? driverStateConfigurationServiceClient;
  private EventTransportService.EventTransportServiceClient? eventTransportServiceClient;
  private SettingsService.SettingsServiceClient? settingsServiceClient;
  private LicenseManagementService.LicenseManagementServiceClient? licenseManagementServiceClient;
  private LogSettingsService.LogSettingsServiceClient? logSettingsServiceClient;
  private CertificateService.CertificateServiceClient? certificateServiceClient;
  /// <summary>
  /// Serves the read-only certificate lookups (list, by subject, from a store). The
  /// certificateServiceClient above changes which certificate a driver uses.
  /// </summary>
  private CertificateProvider.CertificateProviderClient? сertificateProviderClient;

  /// <summary>
  /// Returns the effective port, so it reports the default rather than 0 when the constructor
  /// received 0.
  /// </summary>
  public uint ServerPort => serverPort;

  /// <summary>
  /// Only stores dependencies and applies the host and port defaults. No channel is created and no
  /// network activity happens until Run.
  /// </summary>
  public GrpcDorsanexChannelManager(string serverHostName, uint serverPort, IMapper mapper, ILogger<GrpcDorsanexChannelManager> logger,
    IEnumerable<IGrpcClient> clients, IOptionsMonitor<GrpcClientOptions> grpcClientOptions)
    : base(logger)
  {
    // Example: passing null or "" as the host and 0 as the port leads CreateChannel to target
    // "localhost:45616".
    this.serverHostName = string.IsNullOrEmpty(serverHostName) ? "localhost" : serverHostName;
    // A port of 0 means "use the default". Any other value is kept unchanged.
    this.serverPort = serverPort != 0 ? serverPort : 45616;
    this.mapper = mapper;
    this.grpcClientOptions = grpcClientOptions;
    this.clients = clients;
  }

  /// <inheritdoc />
  public override void Run()
  {
    // Base setup runs first, before any client exists. The base-class listener ports read later by
    // DetectEquipment, SnapshotSubscribe and StateSubscribe belong to that side.
    base.Run();
    // Each call to Run builds a fresh channel from the host and port fixed in the constructor.
    channel = CreateChannel();
    // One interceptor instance is shared by every call made through the invoker below. It receives
    // the same host and port used for the channel, plus the logger and the options monitor.
    var interceptor = new ClientInterceptor(serverHostName, (ushort) serverPort, Logger, grpcClientOptions);

    // Intercept wraps the channel in a CallInvoker that passes each call through the interceptor
    // before it reaches the channel. Every stub below is built on this invoker rather than on the
    // raw channel.
    var invoker = channel.Intercept(interceptor);

    // All service stubs are created from the same invoker. Replacing the channel or interceptor in
    // one place therefore changes the transport for every service at once.
    driverServiceClient = new DriverService.DriverServiceClient(invoker);
    driverDetectionServiceClient = new DriverDetectionService.DriverDetectionServiceClient(invoker);
    stateSubscriptionServiceClient = new StateSubscriptionService.StateSubscriptionServiceClient(invoker);
    snapshotSubscriptionServiceClient = new SnapshotSubscriptionService.SnapshotSubscriptionServiceClient(invoker);
    stateSubscriptionServiceClient = new StateSubscriptionService.StateSubscriptionServiceClient(invoker);
    pingServiceClient = new PingService.PingServiceClient(invoker);
    driverStateConfigurationServiceClient = new DriverStateConfigurationService.DriverStateConfigurationServiceClient(invoker);
    eventTransportServiceClient = new EventTransportService.EventTransportServiceClient(invoker);
    settingsServiceClient = new SettingsService.SettingsServiceClient(invoker);
    licenseManagementServiceClient = new LicenseManagementService.LicenseManagementServiceClient(invoker);
    certificateServiceClient = new CertificateService.CertificateServiceClient(invoker);
    сertificateProviderClient = new CertificateProvider.CertificateProviderClient(invoker);
    logSettingsServiceClient = new LogSettingsService.LogSettingsServiceClient(invoker);
    // Registered IGrpcClient implementations get the same intercepted invoker. Until Run reaches
    // this line they have not been initialized.
    clients.ForEach(client => client.Initialize(invoker));
  }

  /// <summary>
  /// Returns the first registered client whose runtime type is assignable to T. When none matches,
  /// it throws InvalidOperationException with a registration hint instead of returning null.
  /// </summary>
  public T? GetClient<T>() where T : IDorsanexServerClient
  {
    var client = clients.OfType<T>().FirstOrDefault();
    if (client == null)
      throw new InvalidOperationException($"Implementation of grpc client {typeof(T)} was not registered. To register it, use IServiceCollection.AddGrpcClient<Client>()");
    return client;
  }

  /// <summary>
  /// Returns the injected sequence as is. If Run has not executed yet, its clients have not been
  /// initialized.
  /// </summary>
  public IEnumerable<IDorsanexServerClient> GetClients() => clients;

  public override void Shutdown()
  {
    // The base shutdown runs before the channel closes. Wait then blocks the calling thread until
    // ShutdownAsync completes. If Run never ran, channel is null and only the base shutdown
    // happens.
    base.Shutdown();
    channel?.ShutdownAsync().Wait();
  }

  /// <summary>
  /// Dispose and Shutdown share one path. Every Dispose call repeats the full shutdown sequence.
  /// </summary>
  public void Dispose() => Shutdown();

  /// <summary>
  /// The base-class unsubscribe runs first. Then the server is told to drop the subscription. If
  /// the server call throws, the base step has already run.
  /// </summary>
  public override void SnapshotUnsubscribe(Guid subscriptionIdentifier)
  {
    base.SnapshotUnsubscribe(subscriptionIdentifier);
    SnapshotSubscriptionService_Unsubscribe(subscriptionIdentifier);
  }

  /// <summary>
  /// Same order as SnapshotUnsubscribe: the base step first, then the StateSubscriptionService
  /// Unsubscribe call.
  /// </summary>
  public override void StateUnsubscribe(Guid subscriptionIdentifier)
  {
    base.StateUnsubscribe(subscriptionIdentifier);
    StateSubscriptionService_Unsubscribe(subscriptionIdentifier);
  }

  /// <summary>
  /// Hook the base class exposes for keeping a snapshot subscription alive. Here it becomes a
  /// single Renew RPC carrying the identifier.
  /// </summary>
  protected override void RenewSnapshotSubscription(Guid snapshotSubscriptionIdentifier)
  {
    SnapshotSubscriptionService_Renew(snapshotSubscriptionIdentifier);
  }

  /// <summary>
  /// State counterpart of RenewSnapshotSubscription, sent through the state subscription service.
  /// </summary>
  protected override void RenewStateSubscription(Guid stateSubscriptionIdentifier)
  {
    StateSubscriptionService_Renew(stateSubscriptionIdentifier);
  }

  /// <summary>
  /// Explicit interface event that forwards add and remove to the base-class event. Handlers
  /// attached through IDorsanexChannelManager end up on the same invocation list as handlers
  /// attached to the base directly.
  /// </summary>
  event DorsanexChannelManagerBase.ClientSnapshotDataHandler IDorsanexChannelManager.ClientSnapshotDataChanged
  {
    add => base.ClientSnapshotDataChanged += value;
    remove => base.ClientSnapshotDataChanged -= value;
  }

  /// <summary>
  /// Forwards to the base ClientStateDataChanged event in the same way as the snapshot event above.
  /// </summary>
  event DorsanexChannelManagerBase.ClientStateDataHandler IDorsanexChannelManager.ClientStateDataChanged
  {
    add => base.ClientStateDataChanged += value;
    remove => base.ClientStateDataChanged -= value;
  }

  /// <summary>
  /// Forwards to the base DetectEquipmentProgressChanged event in the same way as the events above.
  /// </summary>
  event DorsanexChannelManagerBase.DetectEquipmentProgressDataHandler IDorsanexChannelManager.DetectEquipmentProgressChanged
  {
    add => base.DetectEquipmentProgressChanged += value;
    remove => base.DetectEquipmentProgressChanged -= value;
  }

  #region private

  #region Service_Call

  /// <summary>
  /// Builds a Grpc.Core channel to "host:port" with ChannelCredentials.Insecure, meaning plaintext
  /// with no TLS, and the shared GrpcChannelOptions.DefaultOptions.
  /// </summary>
  private Channel CreateChannel()
  {
    return new Channel($"{serverHostName}:{serverPort}", ChannelCredentials.Insecure, GrpcChannelOptions.DefaultOptions);
  }

  #endregion

  #region DriverDetectionService_Call

  /// <summary>
  /// Interface entry point. It supplies the port of the base class's detectEquipmentClient listener
  /// as the callback port and passes no IP address.
  /// </summary>
  void IDorsanexChannelManager.DetectEquipment(Guid requestId, DetectRequestInfo detectRequestInfo)
  {
    DetectEquipment(requestId, detectRequestInfo, detectEquipmentClient.Port, null);
  }

  /// <summary>
  /// Builds the detection request with the requestId converted to a string, the polymorphic request
  /// wrapped in its OneOf message, and a null ipAddress mapped into a NullableString.
  /// </summary>
  private void DetectEquipment(Guid requestId, DetectRequestInfo detectRequestInfo, Int32 callbackPort, String? ipAddress)
  {
    var request = new DriverDetectionServiceDetectEquipmentRequest
                  {
                    RequestId = mapper.Map<string>(requestId),
                    DetectRequestInfo = mapper.Map<DetectRequestInfoOneOf>(detectRequestInfo),
                    CallbackPort = mapper.Map<Int32>(callbackPort),
                    IpAddress = mapper.Map<NullableString>(ipAddress)
                  };

    // The RPC's response is discarded. This method only sends the request.
    driverDetectionServiceClient!.DetectEquipment(request);
  }

  #endregion

  #region DriverService_Call

  /// <summary>
  /// The interface members in this region are thin pass-throughs to the private request methods
  /// further down. Only the ones that rename, combine or drop results carry their own comments.
  /// </summary>
  string[] IDorsanexChannelManager.GetPortNames()
  {
    return GetPortNames();
  }

  string[] IDorsanexChannelManager.GetAvailableOpcServerUrls()
  {
    return GetAvailableOpcServerUrls();
  }

  DriverConfigurationInfo[] IDorsanexChannelManager.GetDriverConfigurations()
  {
    return GetDriverConfigurations();
  }

  DriverConfigurationInfo IDorsanexChannelManager.GetDriverConfiguration(Guid driverIdentifier)
  {
    return GetDriverConfiguration(driverIdentifier);
  }

  void IDorsanexChannelManager.DriverChangeEnableState(Guid driverIdentifier, Boolean enabled)
  {
    DriverChangeEnableState(driverIdentifier, enabled);
  }

  Guid IDorsanexChannelManager.InstallDriver(DriverConfigurationInfo info)
  {
    return InstallDriver(info);
  }

  void IDorsanexChannelManager.UninstallDriver(Guid guid, bool deleteLogFiles)
  {
    UninstallDriver(guid, deleteLogFiles);
  }

  /// <summary>
  /// BrowseDriver and the Browse member below both route to the same private Browse, so they send
  /// identical requests.
  /// </summary>
  DriverStructureInfo IDorsanexChannelManager.BrowseDriver(Guid guid, String? path)
  {
    return Browse(guid, path);
  }

  ProgramInfo[] IDorsanexChannelManager.BrowsePrograms(Guid guid)
  {
    return BrowsePrograms(guid);
  }

  DownloadProgramResponseInfo IDorsanexChannelManager.DownloadProgram(Guid guid, ProgramInfo program)
  {
    return DownloadProgram(guid, program);
  }

  void IDorsanexChannelManager.UploadProgram(Guid guid, UploadProgramRequestInfo request)
  {
    UploadProgram(guid, request);
  }

  /// <summary>
  /// The private SelectProgram returns a SelectProgramResponseInfo, but this interface member
  /// returns void and discards it.
  /// </summary>
  void IDorsanexChannelManager.SelectProgram(Guid guid, ProgramInfo program)
  {
    SelectProgram(guid, program);
  }

  MachineStateInfo IDorsanexChannelManager.GetMachineState(Guid driverIdentifier)
  {
    return GetMachineState(driverIdentifier);
  }

  MachineStateInfo[] IDorsanexChannelManager.GetMachineStates()
  {
    return GetMachineStates();
  }

  DriverInfo IDorsanexChannelManager.GetDriverInfo(Guid driverIdentifier)
  {
    return GetDriverInfo(driverIdentifier);
  }

  /// <summary>
  /// Routed to GetDrivers, which calls the GetDriverDescriptions RPC with an empty request.
  /// </summary>
  DriverDescription[] IDorsanexChannelManager.GetDriverDescriptions()
  {
    return GetDrivers();
  }

  DriverDescription IDorsanexChannelManager.GetDriverDescription(Guid driverIdentifier)
  {
    return GetDriverDescription(driverIdentifier);
  }

  bool IDorsanexChannelManager.IsDriverSupports(Guid driverIdentifier, DriverSupports flag)
  {
    return IsSupports(driverIdentifier, flag);
  }

  MachineCapabilities IDorsanexChannelManager.GetCapabilities(Guid driverIdentifier)
  {
    return GetCapabilities(driverIdentifier);
  }

  string IDorsanexChannelManager.GetDorsanexServerVersion()
  {
    return GetDorsanexServerVersion();
  }

  CaptureScreenResponse IDorsanexChannelManager.CaptureScreen(Guid driverIdentifier)
  {
    return CaptureScreen(driverIdentifier);
  }

  void IDorsanexChannelManager.ReconfigureDriver(DriverConfigurationInfo driverConfigurationInfo)
  {
    ReconfigureDriver(driverConfigurationInfo);
  }

  void IDorsanexChannelManager.ChangeCommonDriverSettings(Guid driverIdentifier, CommonDriverConfigurationInfo commonDriverConfigurationInfo)
  {
    ChangeCommonDriverSettings(driverIdentifier, commonDriverConfigurationInfo);
  }

  /// <summary>
  /// Diagnostics come from the settings service, not the driver service.
  /// </summary>
  DiagnosticData IDorsanexChannelManager.GetServerDiagnostic()
  {
    return GetDiagnostic();
  }

  /// <summary>
  /// Sends the settings service's Restart request. Once the RPC returns, nothing further is done
  /// here.
  /// </summary>
  void IDorsanexChannelManager.RestartServer()
  {
    Restart();
  }

  string[] IDorsanexChannelManager.PingDriverMachine(Guid driverIdentifier)
  {
    return PingDriverMachine(driverIdentifier);
  }

  Contracts.DriverLocalizationInfo IDorsanexChannelManager.GetDriverLocalizationInfo(Guid driverIdentifier)
  {
    return GetDriverLocalizationInfo(driverIdentifier);
  }

  void IDorsanexChannelManager.WriteVariableByUrl(Guid driverIdentifier, String url, String?[] values)
  {
    WriteVariableByUrl(driverIdentifier, url, values);
  }

  SnapshotConfigurationBaseInfo IDorsanexChannelManager.GetDriverSnapshotConfiguration(Guid driverIdentifier, Guid snapshotIdentifier)
  {
    return GetDriverSnapshotConfiguration(driverIdentifier, snapshotIdentifier);
  }

  SnapshotConfigurationBaseInfo[] IDorsanexChannelManager.GetDriverSnapshotConfigurations(Guid driverIdentifier)
  {
    return GetDriverSnapshotConfigurations(driverIdentifier);
  }

  void IDorsanexChannelManager.AddSnapshotToDriver(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    AddDriverSnapshot(driverIdentifier, snapshotConfigurationInfo);
  }

  void IDorsanexChannelManager.UpdateSnapshot(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    UpdateSnapshot(driverIdentifier, snapshotConfigurationInfo);
  }

  DriverStructureInfo IDorsanexChannelManager.Browse(Guid driverIdentifier, string? path)
  {
    return Browse(driverIdentifier, path);
  }

  void IDorsanexChannelManager.RemoveSnapshot(Guid driverIdentifier, Guid snapshotIdentifier)
  {
    RemoveDriverSnapshot(driverIdentifier, snapshotIdentifier);
  }

  /// <summary>
  /// Asks the server for the identifiers it holds. This can differ from the client's local
  /// subscriptionDataById table.
  /// </summary>
  Guid[] IDorsanexChannelManager.GetServerSnapshotSubscriptionIdentifiers()
  {
    return SnapshotSubscriptionService_GetSubscriptionIdentifiers();
  }

  SubscriptionConfigurationInfo[] IDorsanexChannelManager.GetServerSnapshotSubscriptions()
  {
    return SnapshotSubscriptionService_GetSubscriptions();
  }

  /// <summary>
  /// Creates a snapshot subscription in two steps. First it records a
  /// ClientSnapshotSubscriptionData under a new identifier in the base-class table. Then it
  /// registers the subscription with the server, telling it which local UDP port should receive the
  /// data.
  /// </summary>
  DorsanexDorsanexClient.ClientSnapshotSubscriptionData IDorsanexChannelManager.SnapshotSubscribe(Guid driverIdentifier, Guid snapshotIdentifier, TimeSpan minRefreshPeriod,
    TimeSpan maxRefreshPeriod)
  {
    // The identifier is generated on the client, so the local entry and the server registration
    // share it. ExpirationPeriod is fixed at 45000 ms, which is 45 seconds. UdpPort is the port of
    // the base-class snapshot UDP listener.
    var subscriptionInfo = new SubscriptionConfigurationInfo
                           {
                             SubscriptionIdentifier = Guid.NewGuid(),
                             SnapshotIdentifier = snapshotIdentifier,
                             MinRefreshPeriod = minRefreshPeriod,
                             MaxRefreshPeriod = maxRefreshPeriod,
                             ExpirationPeriod = TimeSpan.FromMilliseconds(45000),
                             UdpPort = udpSnapshotClient.Port,
                           };

    // The client-side record is created with the driver identifier, which the server request
    // itself does not carry.
    var data = new DorsanexDorsanexClient.ClientSnapshotSubscriptionData(driverIdentifier, subscriptionInfo.SubscriptionIdentifier, snapshotIdentifier);
    // Locks on the table object itself, so the add is serialized with any other code that locks
    // subscriptionDataById. Dictionary.Add would throw on a duplicate key, but the key here is a
    // fresh Guid.
    lock( subscriptionDataById )
      subscriptionDataById.Add(data.SubscriptionIdentifier, data);

    // The server is called only after the local entry exists. If Subscribe throws, the exception
    // reaches the caller and the table entry added above is left in place.
    SnapshotSubscriptionService_Subscribe(subscriptionInfo);
    return data;
  }

  Guid[] IDorsanexChannelManager.GetServerStateSubscriptionIdentifiers()
  {
    return StateSubscriptionService_GetSubscriptionIdentifiers();
  }

  StateSubscriptionConfigurationInfo[] IDorsanexChannelManager.GetServerStateSubscriptions()
  {
    return StateSubscriptionService_GetSubscriptions();
  }

  /// <summary>
  /// State counterpart of SnapshotSubscribe. The state subscription request carries both the driver
  /// and the state identifier, and uses the state UDP listener's port.
  /// </summary>
  DorsanexDorsanexClient.ClientStateSubscriptionData IDorsanexChannelManager.StateSubscribe(Guid driverIdentifier, Guid driverStateIdentifier, TimeSpan minRefreshPeriod,
    TimeSpan maxRefreshPeriod)
  {
    // Same 45000 ms (45 s) expiration as snapshot subscriptions. UdpPort comes from the base-class
    // udpStateClient listener.
    var subscriptionInfo = new StateSubscriptionConfigurationInfo
                           {
                             SubscriptionIdentifier = Guid.NewGuid(),
                             DriverIdentifier = driverIdentifier,
                             DriverStateIdentifier = driverStateIdentifier,
                             MinRefreshPeriod = minRefreshPeriod,
                             MaxRefreshPeriod = maxRefreshPeriod,
                             ExpirationPeriod = TimeSpan.FromMilliseconds(45000),
                             UdpPort = udpStateClient.Port
                           };

    var data = new DorsanexDorsanexClient.ClientStateSubscriptionData(driverIdentifier, driverStateIdentifier, subscriptionInfo.SubscriptionIdentifier);
    // Uses its own lock and table, stateSubscriptionDataById, separate from the snapshot table.
    lock( stateSubscriptionDataById )
      stateSubscriptionDataById.Add(data.SubscriptionIdentifier, data);

    // As with snapshots, the local entry is added before the server call, so a failing call leaves
    // the entry in place.
    StateSubscriptionService_Subscribe(subscriptionInfo);
    return data;
  }

  /// <summary>
  /// Turns every exception into false. This covers a call made before Run, when the ping client is
  /// still null, and an RPC failure when the server cannot be reached. A true result therefore
  /// means the ping round trip succeeded and mapped to true.
  /// </summary>
  bool IDorsanexChannelManager.IsActive()
  {
    bool result = default;
    try {
      result = IsActive();
    }
    catch( Exception ) {
      result = false;
    }
    return result;
  }

  Contracts.DriverStateConfigurationInfo[] IDorsanexChannelManager.GetDriverStates(Guid driverIdentifier)
  {
    return GetDriverStates(driverIdentifier);
  }

  Contracts.DriverStateConfigurationInfo IDorsanexChannelManager.GetDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    return GetDriverState(driverIdentifier, driverStateIdentifier);
  }

  void IDorsanexChannelManager.AddDriverState(Contracts.DriverStateConfigurationInfo driverStateConfigurationInfo)
  {
    AddDriverState(driverStateConfigurationInfo);
  }

  void IDorsanexChannelManager.RemoveDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    RemoveDriverState(driverIdentifier, driverStateIdentifier);
  }

  void IDorsanexChannelManager.ActivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    ActivateDriverState(driverIdentifier, driverStateIdentifier);
  }

  void IDorsanexChannelManager.DeactivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    DeactivateDriverState(driverIdentifier, driverStateIdentifier);
  }

  void IDorsanexChannelManager.PublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    PublishDriverState(driverIdentifier, driverStateIdentifier);
  }

  void IDorsanexChannelManager.DontPublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    DontPublishDriverState(driverIdentifier, driverStateIdentifier);
  }

  /// <summary>
  /// No dedicated RPC exists for this. The whole driver state is fetched and only its Provider is
  /// returned.
  /// </summary>
  Contracts.StateProviderInfo IDorsanexChannelManager.GetStateProvider(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    var driverState = GetDriverState(driverIdentifier, driverStateIdentifier);
    return driverState.Provider;
  }

  /// <summary>
  /// Creating a provider and replacing one are the same SetStateProvider call.
  /// </summary>
  void IDorsanexChannelManager.CreateStateProvider(Guid driverIdentifier, Guid driverStateIdentifier, Contracts.StateProviderInfo stateProviderInfo)
  {
    SetStateProvider(driverIdentifier, driverStateIdentifier, stateProviderInfo);
  }

  /// <summary>
  /// Removal is sent as SetStateProvider with a null provider. How null is encoded into
  /// StateProviderInfoOneOf depends on the mapper configuration.
  /// </summary>
  void IDorsanexChannelManager.RemoveStateProvider(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    SetStateProvider(driverIdentifier, driverStateIdentifier, null);
  }

  /// <summary>
  /// Fetches the whole driver state and selects the trigger on the client. Single throws
  /// InvalidOperationException when no trigger, or more than one, has the given identifier.
  /// </summary>
  Contracts.StateTriggerInfo IDorsanexChannelManager.GetStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Guid triggerIdentifier)
  {
    var driverState = GetDriverState(driverIdentifier, driverStateIdentifier);
    return driverState.Triggers.Single(t => t.TriggerIdentifier == triggerIdentifier);
  }

  void IDorsanexChannelManager.AddStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Contracts.StateTriggerInfo stateTriggerInfo)
  {
    AddStateTrigger(driverIdentifier, driverStateIdentifier, stateTriggerInfo);
  }

  void IDorsanexChannelManager.RemoveStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Guid triggerIdentifier)
  {
    RemoveStateTrigger(driverIdentifier, driverStateIdentifier, triggerIdentifier);
  }

  Contracts.EventTransportInfo[] IDorsanexChannelManager.GetEventTransports()
  {
    return GetEventTransports();
  }

  Contracts.EventTransportInfo IDorsanexChannelManager.GetEventTransport(Guid transportIdentifier)
  {
    // Downloads the complete transport list on each call and filters it on the client. Single
    // throws when the identifier matches zero or several transports.
    return GetEventTransports().Single(d => d.TransportIdentifier == transportIdentifier);
  }

  void IDorsanexChannelManager.AddEventTransport(Contracts.EventTransportInfo eventTransportInfo)
  {
    AddEventTransport(eventTransportInfo);
  }

  void IDorsanexChannelManager.RemoveEventTransport(Guid eventTransportIdentifier)
  {
    RemoveEventTransport(eventTransportIdentifier);
  }

  Contracts.DriverConfigurationInfo IDorsanexChannelManager.GetDriverByText(string text)
  {
    return GetDriverByText(text);
  }

  /// <summary>
  /// Clears a driver's states and snapshots without uninstalling the driver. Each state is
  /// deactivated before it is removed, and snapshots are removed afterwards, each as its own RPC.
  /// Nothing is rolled back: if one call throws, the earlier removals remain. Empty lists simply
  /// make their loops do nothing.
  /// </summary>
  void IDorsanexChannelManager.RemoveDriverSettings(Guid driverIdentifier)
  {
    var driverStates = GetDriverStates(driverIdentifier);
    foreach( var driverState in driverStates ) {
      DeactivateDriverState(driverIdentifier, driverState.Identifier);
      RemoveDriverState(driverIdentifier, driverState.Identifier);
    }
    // Goes through the interface members, which call GetDriverSnapshotConfigurations and
    // RemoveDriverSnapshot.
    var snapshots = ((IDorsanexChannelManager) this).GetDriverSnapshotConfigurations(driverIdentifier);
    foreach( var snapshot in snapshots )
      ((IDorsanexChannelManager) this).RemoveSnapshot(driverIdentifier, snapshot.Identifier);
  }

  void IDorsanexChannelManager.ImportDriverSettings(Guid driverIdentifier, string text)
  {
    ImportDriverSettings(driverIdentifier, text);
  }

  string IDorsanexChannelManager.ExportDriver(Guid guid)
  {
    return ExportDriver(guid);
  }

  DriverDescription IDorsanexChannelManager.RenameDriver(Guid driverIdentifier, String? newName)
  {
    return RenameDriver(driverIdentifier, newName);
  }

  string IDorsanexChannelManager.GetContractDescription()
  {
    return GetContractDescription();
  }

  /// <summary>
  /// Unlike most operations here, the license and server-info members use the asynchronous gRPC
  /// calls and do not block a thread while waiting.
  /// </summary>
  public async Task<ServerInfo> GetServerInfoAsync()
  {
    return await GetInfoAsync();
  }

  /// <summary>
  /// The token is handed to GetServerLicenseAsync unchanged.
  /// </summary>
  public async Task<ValidationResult> GetLicenseAsync(CancellationToken cancellationToken = default)
  {
    return await GetServerLicenseAsync(cancellationToken);
  }

  public async Task InstallLicenseAsync(string license)
  {
    await InstallServerLicenseAsync(license);
  }

  #region Opc Ua

  /// <summary>
  /// The OPC UA members are pass-throughs to DriverService RPCs. The overloads that take an
  /// instance name switch to the multi-instance RPC variants.
  /// </summary>
  OpcUaEndpointDescriptor[] IDorsanexChannelManager.GetOpcUaEndpoints(OpcUaEndpointsQuery query)
  {
    return GetOpcUaEndpoints(query);
  }

  OpcUaEndpointDescriptor[] IDorsanexChannelManager.GetOpcUaEndpointsByUri(String discoveryUri)
  {
    return GetOpcUaEndpointsByUri(discoveryUri);
  }

  void IDorsanexChannelManager.SetOpcUaDriverEndpoint(OpcUaSetDriverEndpointQuery query)
  {
    SetOpcUaDriverEndpoint(query);
  }

  OpcUaNodeAttribute[] IDorsanexChannelManager.ReadOpcUaNodeFromDriver(Guid driverId, OpcUaNodeQuery opcUaNodeQuery)
  {
    return ReadOpcUaNodeFromDriver(driverId, opcUaNodeQuery);
  }

  OpcUaLicenseCommunicationStatus IDorsanexChannelManager.UpgradeOpcUaDriverLicense(Guid driverIdentifier, byte[] licenseData)
  {
    return UpgradeOpcUaDriverLicense(driverIdentifier, licenseData);
  }

  OpcUaDriverLicenseInfo IDorsanexChannelManager.GetOpcUaDriverLicenseInfo(Guid driverId)
  {
    return GetOpcUaDriverLicenseInfo(driverId);
  }

  DriverStructureInfo IDorsanexChannelManager.BrowseOpcUaFromEndpoint(OpcUaEndpointDescriptor endpoint, string? path)
  {
    return BrowseOpcUaFromEndpoint(endpoint, path);
  }

  OpcUaNodeAttribute[] IDorsanexChannelManager.ReadOpcUaNodeFromEndpoint(OpcUaEndpointDescriptor endpoint, OpcUaNodeQuery query)
  {
    return ReadOpcUaNodeFromEndpoint(endpoint, query);
  }

  DriverDevice IDorsanexChannelManager.GetOpcUaDeviceConfiguration(OpcUaEndpointDescriptor endpoint, OpcUaUserIdentityConfig identity, string? script)
  {
    return GetOpcUaDeviceConfiguration(endpoint, identity, script);
  }

  /// <summary>
  /// The overload with instanceName goes to GetOpcUaMultiInstanceDeviceConfiguration rather than
  /// the single-instance request.
  /// </summary>
  DriverDevice IDorsanexChannelManager.GetOpcUaDeviceConfiguration(OpcUaEndpointDescriptor endpoint, OpcUaUserIdentityConfig identity, string? instanceName, string? script)
  {
    return GetOpcUaMultiInstanceDeviceConfiguration(endpoint, identity, instanceName, script);
  }

  DriverDevice IDorsanexChannelManager.GetOpcUaDeviceConfigurationFromDriver(Guid driverId, string? script)
  {
    return GetOpcUaDeviceConfigurationFromDriver(driverId, script);
  }

  /// <summary>
  /// The overload with instanceName goes to the multi-instance "from driver" RPC.
  /// </summary>
  DriverDevice IDorsanexChannelManager.GetOpcUaDeviceConfigurationFromDriver(Guid driverId, string? instanceName, string? script)
  {
    return GetOpcUaMultiInstanceDeviceConfigurationFromDriver(driverId, instanceName, script);
  }

  DriverStructureInfo IDorsanexChannelManager.GetPathToNodeFromOpcUaDriver(Guid driverId, string nodeId)
  {
    return GetPathToNodeFromOpcUaDriver(driverId, nodeId);
  }

  string[] IDorsanexChannelManager.GetOpcUaProgramDownloadFields(Guid driverId)
  {
    return GetOpcUaProgramDownloadFields(driverId);
  }

  string[] IDorsanexChannelManager.GetOpcUaProgramUploadFields(Guid driverId)
  {
    return GetOpcUaProgramUploadFields(driverId);
  }

  /// <summary>
  /// The interface calls these user token policies, and the private method calls them identity
  /// policies. Both lead to the GetAvailableUserTokenPolicies RPC.
  /// </summary>
  Contracts.OpcUaUserTokenPolicy[] IDorsanexChannelManager.GetAvailableOpcUaUserTokenPolicies(string discoveryUri, string endpointName)
  {
    return GetAvailableOpcUaIdentityPolicies(discoveryUri, endpointName);
  }
  #endregion

  #region Certificate

  CertificateInfo[] IDorsanexChannelManager.GetCertificates()
  {
    return GetCertificates();
  }

  /// <summary>
  /// No count RPC is used. The count is the length of the full mapped certificate list, so each
  /// call downloads every certificate.
  /// </summary>
  public int GetCertificateCount()
  {
    return GetCertificates().Length;
  }

  CertificateInfo IDorsanexChannelManager.GetCertificateBySubject(string subject)
  {
    return GetCertificateBySubject(subject);
  }

  CertificateInfo IDorsanexChannelManager.GetCertificateFromStore(StoreType storeType, string? storePath, string subject)
  {
    return GetCertificateFromStore(storeType, storePath, subject);
  }

  void IDorsanexChannelManager.AddCertificateToDriver(Guid driverId, CertificateInfo certificateInfo)
  {
    AddCertificateToDriver(driverId, certificateInfo);
  }

  void IDorsanexChannelManager.RemoveDriverCertificate(Guid driverId)
  {
    RemoveDriverCertificate(driverId);
  }

  /// <summary>
  /// Empty request. The repeated Result is mapped into a CertificateInfo array.
  /// </summary>
  private CertificateInfo[] GetCertificates()
  {
    var request = new CertificateProviderGetCertificatesRequest();
    var response = сertificateProviderClient.GetCertificates(request);
    return mapper.Map<Contracts.CertificateInfo[]>(response.Result);
  }

  /// <summary>
  /// The subject is wrapped in a NullableString before it is sent to the provider service.
  /// </summary>
  private CertificateInfo GetCertificateBySubject(string subject)
  {
    var request = new CertificateProviderGetCertificateBySubjectRequest { Subject = mapper.Map<NullableString>(subject) };
    var response = сertificateProviderClient.GetCertificateBySubject(request);
    return mapper.Map<Contracts.CertificateInfo>(response.Result);
  }

  /// <summary>
  /// The store type is converted to the protobuf StoreTypeEnum. A null storePath travels as a
  /// NullableString.
  /// </summary>
  private CertificateInfo GetCertificateFromStore(StoreType storeType, string? storePath, string subject)
  {
    var request = new CertificateProviderGetCertificateFromStoreRequest
                  {
                    StoreType = mapper.Map<StoreTypeEnum>(storeType),
                    StorePath = mapper.Map<NullableString>(storePath),
                    Subject = mapper.Map<NullableString>(subject),
                  };
    var response = сertificateProviderClient.GetCertificateFromStore(request);
    return mapper.Map<Contracts.CertificateInfo>(response.Result);
  }

  /// <summary>
  /// Attaches a certificate to a driver through the certificate service. The whole CertificateInfo
  /// is mapped into its protobuf form.
  /// </summary>
  private void AddCertificateToDriver(Guid driverId, CertificateInfo certificateInfo)
  {
    var request = new CertificateServiceAddCertificateToDriverRequest
                  {
                    DriverId = mapper.Map<string>(driverId),
                    CertificateInfo = mapper.Map<ProtoContracts.CertificateInfo>(certificateInfo)
                  };
    certificateServiceClient.AddCertificateToDriver(request);
  }

  /// <summary>
  /// Sends only the driver identifier. The server decides which certificate that removes.
  /// </summary>
  private void RemoveDriverCertificate(Guid driverId)
  {
    var request = new CertificateServiceRemoveDriverCertificateRequest
                  {
                    DriverId = mapper.Map<string>(driverId)
                  };
    certificateServiceClient.RemoveDriverCertificate(request);
  }

  #endregion Certificate

  #region DriverService requests

  /// <summary>
  /// Each method in this region follows the same steps. It maps Guid parameters to strings and
  /// optional strings to NullableString, wraps polymorphic contracts in OneOf messages, makes one
  /// blocking DriverService call, and maps response.Result back.
  /// </summary>
  private Contracts.DriverDescription[] GetDrivers()
  {
    var request = new DriverServiceEmptyRequest();
    var response = driverServiceClient.GetDriverDescriptions(request);
    return mapper.Map<Contracts.DriverDescription[]>(response.Result);
  }

  private Contracts.DriverDescription GetDriverDescription(Guid driverIdentifier)
  {
    var request = new DriverServiceDriverIdRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetDriverDescription(request);
    return mapper.Map<Contracts.DriverDescription>(response.Result);
  }

  /// <summary>
  /// Returns every driver's configuration in one call, using the shared empty request message.
  /// </summary>
  private Contracts.DriverConfigurationInfo[] GetDriverConfigurations()
  {
    var request = new DriverServiceEmptyRequest();
    var response = driverServiceClient.GetDriverConfigurations(request);
    return mapper.Map<Contracts.DriverConfigurationInfo[]>(response.Result);
  }

  private Contracts.DriverConfigurationInfo GetDriverConfiguration(Guid driverIdentifier)
  {
    var request = new DriverServiceDriverIdRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetDriverConfiguration(request);
    return mapper.Map<Contracts.DriverConfigurationInfo>(response.Result);
  }

  /// <summary>
  /// The bool passes through the mapper unchanged. Only the driver identifier needs a real
  /// conversion.
  /// </summary>
  private void DriverChangeEnableState(Guid driverIdentifier, bool enabled)
  {
    var request = new DriverServiceDriverChangeEnableStateRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    Enabled = mapper.Map<bool>(enabled)
                  };
    driverServiceClient.DriverChangeEnableState(request);
  }

  /// <summary>
  /// The configuration is wrapped in DriverConfigurationInfoOneOf so its concrete subtype survives
  /// the wire. The new driver's Guid is mapped back from the response.
  /// </summary>
  private Guid InstallDriver(Contracts.DriverConfigurationInfo driverConfigurationInfo)
  {
    var request = new DriverServiceInstallDriverRequest
                  {
                    DriverConfigurationInfo = mapper.Map<DriverConfigurationInfoOneOf>(driverConfigurationInfo)
                  };
    var response = driverServiceClient.InstallDriver(request);
    return mapper.Map<Guid>(response.Result);
  }

  /// <summary>
  /// DeleteLogFiles is forwarded unchanged to the server.
  /// </summary>
  private void UninstallDriver(Guid driverIdentifier, bool deleteLogFiles)
  {
    var request = new DriverServiceUninstallDriverRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DeleteLogFiles = mapper.Map<bool>(deleteLogFiles)
                  };
    driverServiceClient.UninstallDriver(request);
  }

  /// <summary>
  /// Add and UpdateSnapshot below build the same pair of fields, each with its own request type.
  /// Which one is called determines create versus update.
  /// </summary>
  private void AddDriverSnapshot(Guid driverIdentifier, Contracts.SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    var request = new DriverServiceAddDriverSnapshotRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    SnapshotConfigurationInfo = mapper.Map<SnapshotConfigurationBaseInfoOneOf>(snapshotConfigurationInfo)
                  };
    driverServiceClient.AddDriverSnapshot(request);
  }

  private void UpdateSnapshot(Guid driverIdentifier, Contracts.SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
  {
    var request = new DriverServiceUpdateSnapshotRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    SnapshotConfigurationInfo = mapper.Map<SnapshotConfigurationBaseInfoOneOf>(snapshotConfigurationInfo)
                  };
    driverServiceClient.UpdateSnapshot(request);
  }

  /// <summary>
  /// Removal needs both identifiers because snapshots are addressed within a driver.
  /// </summary>
  private void RemoveDriverSnapshot(Guid driverIdentifier, Guid snapshotIdentifier)
  {
    var request = new DriverServiceRemoveDriverSnapshotRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    SnapshotIdentifier = mapper.Map<string>(snapshotIdentifier)
                  };
    driverServiceClient.RemoveDriverSnapshot(request);
  }

  /// <summary>
  /// The snapshot comes back as the base type SnapshotConfigurationBaseInfo. The mapper picks the
  /// concrete subtype.
  /// </summary>
  private Contracts.SnapshotConfigurationBaseInfo GetDriverSnapshotConfiguration(Guid driverIdentifier, Guid snapshotIdentifier)
  {
    var request = new DriverServiceGetDriverSnapshotConfigurationRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    SnapshotIdentifier = mapper.Map<string>(snapshotIdentifier)
                  };
    var response = driverServiceClient.GetDriverSnapshotConfiguration(request);
    return mapper.Map<Contracts.SnapshotConfigurationBaseInfo>(response.Result);
  }

  private Contracts.SnapshotConfigurationBaseInfo[] GetDriverSnapshotConfigurations(Guid driverIdentifier)
  {
    var request = new DriverServiceDriverIdRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetDriverSnapshotConfigurations(request);
    return mapper.Map<Contracts.SnapshotConfigurationBaseInfo[]>(response.Result);
  }

  /// <summary>
  /// A null path is sent as a NullableString. How the server treats it is decided there.
  /// </summary>
  private Contracts.DriverStructureInfo Browse(Guid driverIdentifier, string? path)
  {
    var request = new DriverServiceBrowseRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    Path = mapper.Map<NullableString>(path)
                  };
    var response = driverServiceClient.Browse(request);
    return mapper.Map<Contracts.DriverStructureInfo>(response.Result);
  }

  /// <summary>
  /// The request has no fields. The server answers with a list of port names.
  /// </summary>
  private string[] GetPortNames()
  {
    var request = new DriverServiceGetPortNamesRequest();
    var response = driverServiceClient.GetPortNames(request);
    return mapper.Map<string[]>(response.Result);
  }

  private string[] GetAvailableOpcServerUrls()
  {
    var request = new DriverServiceGetAvailableOpcServerUrlsRequest();
    var response = driverServiceClient.GetAvailableOpcServerUrls(request);
    return mapper.Map<string[]>(response.Result);
  }

  /// <summary>
  /// Returns the state of one driver. GetMachineStates below returns the states of all drivers
  /// using the shared empty request.
  /// </summary>
  private Contracts.MachineStateInfo GetMachineState(Guid driverIdentifier)
  {
    var request = new DriverServiceGetMachineStateRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetMachineState(request);
    return mapper.Map<Contracts.MachineStateInfo>(response.Result);
  }

  private Contracts.MachineStateInfo[] GetMachineStates()
  {
    var request = new DriverServiceEmptyRequest();
    var response = driverServiceClient.GetMachineStates(request);
    return mapper.Map<Contracts.MachineStateInfo[]>(response.Result);
  }

  private Contracts.DriverInfo GetDriverInfo(Guid driverIdentifier)
  {
    var request = new DriverServiceGetDriverInfoRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetDriverInfo(request);
    return mapper.Map<Contracts.DriverInfo>(response.Result);
  }

  private Contracts.ProgramInfo[] BrowsePrograms(Guid driverIdentifier)
  {
    var request = new DriverServiceBrowseProgramsRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.BrowsePrograms(request);
    return mapper.Map<Contracts.ProgramInfo[]>(response.Result);
  }

  /// <summary>
  /// Unlike UploadProgram, this returns the mapped server response. The interface wrapper discards
  /// it.
  /// </summary>
  private Contracts.SelectProgramResponseInfo SelectProgram(Guid driverIdentifier, Contracts.ProgramInfo program)
  {
    var request = new DriverServiceSelectProgramRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    Program = mapper.Map<ProtoContracts.ProgramInfo>(program)
                  };
    var response = driverServiceClient.SelectProgram(request);
    return mapper.Map<Contracts.SelectProgramResponseInfo>(response.Result);
  }

  private void UploadProgram(Guid driverIdentifier, Contracts.UploadProgramRequestInfo uploadRequest)
  {
    var request = new DriverServiceUploadProgramRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    Request = mapper.Map<ProtoContracts.UploadProgramRequestInfo>(uploadRequest)
                  };
    driverServiceClient.UploadProgram(request);
  }

  /// <summary>
  /// Returns the server's DownloadProgramResponseInfo, mapped from response.Result.
  /// </summary>
  private Contracts.DownloadProgramResponseInfo DownloadProgram(Guid driverIdentifier, Contracts.ProgramInfo program)
  {
    var request = new DriverServiceDownloadProgramRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    Program = mapper.Map<ProtoContracts.ProgramInfo>(program)
                  };
    var response = driverServiceClient.DownloadProgram(request);
    return mapper.Map<Contracts.DownloadProgramResponseInfo>(response.Result);
  }

  private Contracts.CaptureScreenResponse CaptureScreen(Guid driverIdentifier)
  {
    var request = new DriverServiceCaptureScreenRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.CaptureScreen(request);
    return mapper.Map<Contracts.CaptureScreenResponse>(response.Result);
  }

  /// <summary>
  /// The contract flag is converted to the protobuf DriverSupportsEnum, and the server's answer is
  /// mapped back to bool.
  /// </summary>
  private bool IsSupports(Guid driverIdentifier, Contracts.DriverSupports flag)
  {
    var request = new DriverServiceIsSupportsRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    Flag = mapper.Map<DriverSupportsEnum>(flag)
                  };
    var response = driverServiceClient.IsSupports(request);
    return mapper.Map<bool>(response.Result);
  }

  private Contracts.MachineCapabilities GetCapabilities(Guid driverIdentifier)
  {
    var request = new DriverServiceGetCapabilitiesRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetCapabilities(request);
    return mapper.Map<Contracts.MachineCapabilities>(response.Result);
  }

  /// <summary>
  /// The version string comes from the server and is returned after passing through the string map.
  /// </summary>
  private string GetDorsanexServerVersion()
  {
    var request = new DriverServiceGetDorsanexServerVersionRequest();
    var response = driverServiceClient.GetDorsanexServerVersion(request);
    return mapper.Map<string>(response.Result);
  }

  /// <summary>
  /// Same OneOf wrapping as InstallDriver, but no identifier is returned. The configuration itself
  /// identifies the driver.
  /// </summary>
  private void ReconfigureDriver(Contracts.DriverConfigurationInfo driverConfigurationInfo)
  {
    var request = new DriverServiceReconfigureDriverRequest
                  {
                    DriverConfigurationInfo = mapper.Map<DriverConfigurationInfoOneOf>(driverConfigurationInfo)
                  };
    driverServiceClient.ReconfigureDriver(request);
  }

  /// <summary>
  /// Only the common part of a driver's configuration is sent, with the driver identifier as a
  /// separate field.
  /// </summary>
  private void ChangeCommonDriverSettings(Guid driverIdentifier, Contracts.CommonDriverConfigurationInfo commonDriverConfigurationInfo)
  {
    var request = new DriverServiceChangeCommonDriverSettingsRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    CommonDriverConfigurationInfo = mapper.Map<ProtoContracts.CommonDriverConfigurationInfo>(commonDriverConfigurationInfo)
                  };
    driverServiceClient.ChangeCommonDriverSettings(request);
  }

  /// <summary>
  /// The server's reply is a list of strings, returned as an array.
  /// </summary>
  private string[] PingDriverMachine(Guid driverIdentifier)
  {
    var request = new DriverServicePingDriverMachineRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.PingDriverMachine(request);
    return mapper.Map<string[]>(response.Result);
  }

  private Contracts.DriverLocalizationInfo GetDriverLocalizationInfo(Guid driverIdentifier)
  {
    var request = new DriverServiceGetDriverLocalizationInfoRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetDriverLocalizationInfo(request);
    return mapper.Map<Contracts.DriverLocalizationInfo>(response.Result);
  }

  /// <summary>
  /// Values is a read-only protobuf RepeatedField, so the nested initializer adds the mapped items
  /// to the existing collection instead of assigning a new one. Each entry, including null entries,
  /// is mapped to a NullableString.
  /// </summary>
  private void WriteVariableByUrl(Guid driverIdentifier, string url, string?[] values)
  {
    var request = new DriverServiceWriteVariableByUrlRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    Url = mapper.Map<NullableString>(url),
                    Values = { mapper.Map<RepeatedField<NullableString>>(values) }
                  };
    driverServiceClient.WriteVariableByUrl(request);
  }

  /// <summary>
  /// The query object is mapped as a whole. The matching endpoint descriptors come back as an
  /// array.
  /// </summary>
  private Contracts.OpcUaEndpointDescriptor[] GetOpcUaEndpoints(Contracts.OpcUaEndpointsQuery query)
  {
    var request = new DriverServiceGetOpcUaEndpointsRequest
                  {
                    Query = mapper.Map<ProtoContracts.OpcUaEndpointsQuery>(query)
                  };
    var response = driverServiceClient.GetOpcUaEndpoints(request);
    return mapper.Map<Contracts.OpcUaEndpointDescriptor[]>(response.Result);
  }

  /// <summary>
  /// Unlike most string inputs here, the discovery URI is mapped to a plain string, not a
  /// NullableString.
  /// </summary>
  private Contracts.OpcUaEndpointDescriptor[] GetOpcUaEndpointsByUri(string discoveryUri)
  {
    var request = new DriverServiceGetOpcUaEndpointsByUriRequest
                  {
                    DiscoveryUri = mapper.Map<string>(discoveryUri)
                  };
    var response = driverServiceClient.GetOpcUaEndpointsByUri(request);
    return mapper.Map<Contracts.OpcUaEndpointDescriptor[]>(response.Result);
  }

  private void SetOpcUaDriverEndpoint(Contracts.OpcUaSetDriverEndpointQuery query)
  {
    var request = new DriverServiceSetOpcUaDriverEndpointRequest
                  {
                    Query = mapper.Map<ProtoContracts.OpcUaSetDriverEndpointQuery>(query)
                  };
    driverServiceClient.SetOpcUaDriverEndpoint(request);
  }

  /// <summary>
  /// Builds a device configuration from an endpoint without an installed driver. The identity is
  /// wrapped in its OneOf message and the optional script in a NullableString.
  /// </summary>
  private Contracts.DriverDevice GetOpcUaDeviceConfiguration(Contracts.OpcUaEndpointDescriptor endpoint, Contracts.OpcUaUserIdentityConfig identity, string? script)
  {
    var request = new DriverServiceGetOpcUaDeviceConfigurationRequest
                  {
                    Endpoint = mapper.Map<ProtoContracts.OpcUaEndpointDescriptor>(endpoint),
                    Identity = mapper.Map<OpcUaUserIdentityConfigOneOf>(identity),
                    Script = mapper.Map<NullableString>(script)
                  };
    var response = driverServiceClient.GetOpcUaDeviceConfiguration(request);
    return mapper.Map<Contracts.DriverDevice>(response.Result);
  }

  /// <summary>
  /// Multi-instance variant of the endpoint-based request. It adds an instance name and calls a
  /// separate RPC.
  /// </summary>
  private Contracts.DriverDevice GetOpcUaMultiInstanceDeviceConfiguration(Contracts.OpcUaEndpointDescriptor endpoint, Contracts.OpcUaUserIdentityConfig identity,
    string? instanceName, string? script)
  {
    var request = new DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest
                  {
                    Endpoint = mapper.Map<ProtoContracts.OpcUaEndpointDescriptor>(endpoint),
                    Identity = mapper.Map<OpcUaUserIdentityConfigOneOf>(identity),
                    InstanceName = mapper.Map<string>(instanceName),
                    Script = mapper.Map<NullableString>(script)
                  };
    var response = driverServiceClient.GetOpcUaMultiInstanceDeviceConfiguration(request);
    return mapper.Map<Contracts.DriverDevice>(response.Result);
  }

  /// <summary>
  /// Same as the endpoint-based request, but the server takes the endpoint from an existing driver.
  /// </summary>
  private Contracts.DriverDevice GetOpcUaDeviceConfigurationFromDriver(Guid driverId, string? script)
  {
    var request = new DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver
                  {
                    DriverId = mapper.Map<string>(driverId),
                    Script = mapper.Map<NullableString>(script)
                  };
    var response = driverServiceClient.GetOpcUaDeviceConfigurationFromDriver(request);
    return mapper.Map<Contracts.DriverDevice>(response.Result);
  }

  /// <summary>
  /// Driver-based counterpart of the multi-instance request.
  /// </summary>
  private Contracts.DriverDevice GetOpcUaMultiInstanceDeviceConfigurationFromDriver(Guid driverId, string? instanceName, string? script)
  {
    var request = new DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver
                  {
                    DriverId = mapper.Map<string>(driverId),
                    InstanceName = mapper.Map<string>(instanceName),
                    Script = mapper.Map<NullableString>(script)
                  };
    var response = driverServiceClient.GetOpcUaMultiInstanceDeviceConfigurationFromDriver(request);
    return mapper.Map<Contracts.DriverDevice>(response.Result);
  }

  /// <summary>
  /// Both the discovery URI and the endpoint name are mapped as plain strings.
  /// </summary>
  private Contracts.OpcUaUserTokenPolicy[] GetAvailableOpcUaIdentityPolicies(string discoveryUri, string endpointName)
  {
    var request = new DriverServiceGetAvailableUserTokenPoliciesRequest
                  {
                    DiscoveryUri = mapper.Map<string>(discoveryUri),
                    EndpointName = mapper.Map<string>(endpointName)
                  };
    var response = driverServiceClient.GetAvailableUserTokenPolicies(request);
    return mapper.Map<Contracts.OpcUaUserTokenPolicy[]>(response.Result);
  }

  /// <summary>
  /// Reads node attributes through an installed driver. ReadOpcUaNodeFromEndpoint below does the
  /// same against a raw endpoint.
  /// </summary>
  private Contracts.OpcUaNodeAttribute[] ReadOpcUaNodeFromDriver(Guid driverId, Contracts.OpcUaNodeQuery query)
  {
    var request = new DriverServiceReadOpcUaNodeFromDriverRequest
                  {
                    DriverId = mapper.Map<string>(driverId),
                    Query = mapper.Map<ProtoContracts.OpcUaNodeQuery>(query)
                  };
    var response = driverServiceClient.ReadOpcUaNodeFromDriver(request);
    return mapper.Map<Contracts.OpcUaNodeAttribute[]>(response.Result);
  }

  /// <summary>
  /// The raw license bytes are mapped to a protobuf ByteString. The server answers with a
  /// communication status.
  /// </summary>
  private Contracts.OpcUaLicenseCommunicationStatus UpgradeOpcUaDriverLicense(Guid driverIdentifier, byte[] licenseData)
  {
    var request = new DriverServiceUpgradeOpcUaLicenseRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    LicenseData = mapper.Map<ByteString>(licenseData)
                  };
    var response = driverServiceClient.UpgradeOpcUaDriverLicense(request);
    return mapper.Map<Contracts.OpcUaLicenseCommunicationStatus>(response.Result);
  }

  private Contracts.OpcUaDriverLicenseInfo GetOpcUaDriverLicenseInfo(Guid driverIdentifier)
  {
    var request = new DriverServiceGetOpcUaLicenseInfoRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = driverServiceClient.GetOpcUaDriverLicenseInfo(request);
    return mapper.Map<Contracts.OpcUaDriverLicenseInfo>(response.Result);
  }

  /// <summary>
  /// Browses an OPC UA endpoint directly, without a driver. A null path becomes a NullableString.
  /// </summary>
  private Contracts.DriverStructureInfo BrowseOpcUaFromEndpoint(Contracts.OpcUaEndpointDescriptor endpoint, string? path)
  {
    var request = new DriverServiceBrowseOpcUaFromEndpointRequest
                  {
                    Endpoint = mapper.Map<ProtoContracts.OpcUaEndpointDescriptor>(endpoint),
                    Path = mapper.Map<NullableString>(path)
                  };
    var response = driverServiceClient.BrowseOpcUaFromEndpoint(request);
    return mapper.Map<Contracts.DriverStructureInfo>(response.Result);
  }

  /// <summary>
  /// Both identifiers are mapped as plain strings. The result is a DriverStructureInfo describing
  /// the path to the node.
  /// </summary>
  private Contracts.DriverStructureInfo GetPathToNodeFromOpcUaDriver(Guid driverId, string nodeId)
  {
    var request = new DriverServiceGetPathToNodeFromOpcUaDriverRequest
                  {
                    DriverId = mapper.Map<string>(driverId),
                    NodeId = mapper.Map<string>(nodeId)
                  };
    var response = driverServiceClient.GetPathToNodeFromOpcUaDriver(request);
    return mapper.Map<Contracts.DriverStructureInfo>(response.Result);
  }

  /// <summary>
  /// This response exposes its list as Fields rather than Result, so it is mapped from there.
  /// </summary>
  private string[] GetOpcUaProgramDownloadFields(Guid driverId)
  {
    var request = new DriverServiceDriverIdRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverId)
                  };
    var response = driverServiceClient.GetOpcUaProgramDownloadFields(request);
    return mapper.Map<string[]>(response.Fields);
  }

  /// <summary>
  /// Same shape as the download-fields request, but through GetOpcUaProgramUploadFields.
  /// </summary>
  private string[] GetOpcUaProgramUploadFields(Guid driverId)
  {
    var request = new DriverServiceDriverIdRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverId)
                  };
    var response = driverServiceClient.GetOpcUaProgramUploadFields(request);
    return mapper.Map<string[]>(response.Fields);
  }

  /// <summary>
  /// Endpoint-based counterpart of ReadOpcUaNodeFromDriver.
  /// </summary>
  private Contracts.OpcUaNodeAttribute[] ReadOpcUaNodeFromEndpoint(Contracts.OpcUaEndpointDescriptor endpoint, Contracts.OpcUaNodeQuery query)
  {
    var request = new DriverServiceReadOpcUaNodeFromEndpointRequest
                  {
                    Endpoint = mapper.Map<ProtoContracts.OpcUaEndpointDescriptor>(endpoint),
                    Query = mapper.Map<ProtoContracts.OpcUaNodeQuery>(query)
                  };
    var response = driverServiceClient.ReadOpcUaNodeFromEndpoint(request);
    return mapper.Map<Contracts.OpcUaNodeAttribute[]>(response.Result);
  }

  #endregion

  #endregion DriverService_Call

  #region LogSettingsService_Call

  /// <summary>
  /// The log settings members are public rather than interface members, and each is one blocking
  /// LogSettingsService call.
  /// </summary>
  public LogLevel GetServerLogLevel()
  {
    var result = logSettingsServiceClient.GetServerLogLevel(new GetServerLogLevelRequest());
    return mapper.Map<Contracts.LogLevel>(result.LogLevel);
  }

  public LogLevel GetDriverLogLevel(Guid driverIdentifier)
  {
    var result = logSettingsServiceClient.GetDriverLogLevel(new GetDriverLogLevelRequest {DriverIdentifier = mapper.Map<string>(driverIdentifier)});
    return mapper.Map<Contracts.LogLevel>(result.LogLevel);
  }

  public LogLevel GetTransportLogLevel(Guid transportIdentifier)
  {
    var result = logSettingsServiceClient.GetTransportLogLevel(new GetTransportLogLevelRequest {TransportIdentifier = mapper.Map<string>(transportIdentifier)});
    return mapper.Map<Contracts.LogLevel>(result.LogLevel);
  }

  public void SetServerLogLevel(LogLevel level)
  {
    // The explicit source and destination types make AutoMapper convert the contract LogLevel to
    // the protobuf LogLevelEnum.
    logSettingsServiceClient.SetServerLogLevel(new SetServerLogLevelRequest {LogLevel = mapper.Map<Contracts.LogLevel, LogLevelEnum>(level)});
  }

  public void SetDriverLogLevel(Guid driverIdentifier, LogLevel level)
  {
    logSettingsServiceClient.SetDriverLogLevel(new SetDriverLogLevelRequest
                                               {
                                                 DriverIdentifier = mapper.Map<string>(driverIdentifier),
                                                 LogLevel = mapper.Map<Contracts.LogLevel, LogLevelEnum>(level)
                                               });
  }

  public void SetTransportLogLevel(Guid transportIdentifier, LogLevel level)
  {
    logSettingsServiceClient.SetTransportLogLevel(new SetTransportLogLevelRequest
                                                  {
                                                    TransportIdentifier = mapper.Map<string>(transportIdentifier),
                                                    LogLevel = mapper.Map<Contracts.LogLevel, LogLevelEnum>(level)
                                                  });
  }

  /// <summary>
  /// Projects each protobuf file entry into a LogFile by hand instead of through the mapper.
  /// ModifiedDate is a protobuf Timestamp, and ToDateTimeOffset returns it with a zero (UTC)
  /// offset.
  /// </summary>
  private LogFile[] Map(GetLogListResponse response)
  {
    var result = response.Files.Select(x => new LogFile
    {
      FileName = x.FileName,
      ModifiedDate = x.ModifiedDate.ToDateTimeOffset(),
    }).ToArray();
    return result;
  }

  /// <summary>
  /// The server, driver and transport log lists below share the same response shape and all go
  /// through Map.
  /// </summary>
  public LogFile[] GetServerLogList()
  {
    var response = logSettingsServiceClient.GetServerLogList(new GetServerLogListRequest());
    return Map(response);
  }

  public LogFile[] GetDriverLogList(Guid driverIdentifier)
  {
    var response = logSettingsServiceClient.GetDriverLogList(new GetDriverLogListRequest {DriverIdentifier = mapper.Map<string>(driverIdentifier)});
    return Map(response);
  }

  public LogFile[] GetTransportLogList(Guid transportIdentifier)
  {
    var response = logSettingsServiceClient.GetTransportLogList(new GetTransportLogListRequest {TransportIdentifier = mapper.Map<string>(transportIdentifier)});
    return Map(response);
  }

  /// <summary>
  /// The zip responses are mapped as a whole into DataTransferResponse, not through a Result field.
  /// </summary>
  public DataTransferResponse GetServerZipLogs()
  {
    var response = logSettingsServiceClient.GetServerZipLogs(new GetServerZipLogsRequest());
    return mapper.Map<DataTransferResponse>(response);
  }

  public DataTransferResponse GetDriverZipLogs(Guid driverIdentifier)
  {
    var response = logSettingsServiceClient.GetDriverZipLogs(new GetDriverZipLogsRequest {DriverIdentifier = mapper.Map<string>(driverIdentifier)});
    return mapper.Map<DataTransferResponse>(response);
  }

  public DataTransferResponse GetTransportZipLogs(Guid transportIdentifier)
  {
    var response = logSettingsServiceClient.GetTransportZipLogs(new GetTransportZipLogsRequest {TransportIdentifier = mapper.Map<string>(transportIdentifier)});
    return mapper.Map<DataTransferResponse>(response);
  }

  /// <summary>
  /// The file name is placed in the request directly, without the mapper.
  /// </summary>
  public DataTransferResponse GetLogFile(string logFileName)
  {
    var response = logSettingsServiceClient.GetFileZipLog(new GetFileZipLogRequest {FileName = logFileName});
    return mapper.Map<DataTransferResponse>(response);
  }

  /// <summary>
  /// Requests a single archive covering all logs through GetAllZipLog.
  /// </summary>
  public DataTransferResponse GetAllZipLogs()
  {
    var response = logSettingsServiceClient.GetAllZipLog(new GetAllZipLogRequest());
    return mapper.Map<DataTransferResponse>(response);
  }
  #endregion

  #region DriverStateConfigurationService_Call

  /// <summary>
  /// The driver state members have no access modifier and are therefore private. The interface
  /// methods above reach them.
  /// </summary>
  Contracts.DriverStateConfigurationInfo[] GetDriverStates(Guid driverIdentifier)
  {
    var request = new DriverStateConfigurationServiceGetDriverStatesRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };

    var result = driverStateConfigurationServiceClient.GetDriverStates(request);
    return mapper.Map<Contracts.DriverStateConfigurationInfo[]>(result.Result);
  }

  /// <summary>
  /// The full state configuration is mapped into its protobuf form. No identifier is returned.
  /// </summary>
  void AddDriverState(Contracts.DriverStateConfigurationInfo driverStateConfigurationInfo)
  {
    var request = new DriverStateConfigurationServiceAddDriverStateRequest
                  {
                    DriverStateConfigurationInfo = mapper.Map<ProtoContracts.DriverStateConfigurationInfo>(driverStateConfigurationInfo),
                  };

    driverStateConfigurationServiceClient.AddDriverState(request);
  }

  void RemoveDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    var request = new DriverStateConfigurationServiceRemoveDriverStateRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                  };

    driverStateConfigurationServiceClient.RemoveDriverState(request);
  }

  /// <summary>
  /// The trigger is wrapped in StateTriggerInfoOneOf, so its concrete trigger type is kept on the
  /// wire.
  /// </summary>
  void AddStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Contracts.StateTriggerInfo stateTriggerInfo)
  {
    var request = new DriverStateConfigurationServiceAddStateTriggerRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                    StateTriggerInfo = mapper.Map<StateTriggerInfoOneOf>(stateTriggerInfo),
                  };

    driverStateConfigurationServiceClient.AddStateTrigger(request);
  }

  void RemoveStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Guid triggerIdentifier)
  {
    var request = new DriverStateConfigurationServiceRemoveStateTriggerRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                    TriggerIdentifier = mapper.Map<string>(triggerIdentifier),
                  };

    driverStateConfigurationServiceClient.RemoveStateTrigger(request);
  }

  /// <summary>
  /// Used both to set and to clear a provider. RemoveStateProvider passes null here.
  /// </summary>
  void SetStateProvider(Guid driverIdentifier, Guid driverStateIdentifier, Contracts.StateProviderInfo stateProviderInfo)
  {
    var request = new DriverStateConfigurationServiceSetStateProviderRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                    StateProviderInfo = mapper.Map<StateProviderInfoOneOf>(stateProviderInfo),
                  };

    driverStateConfigurationServiceClient.SetStateProvider(request);
  }

  /// <summary>
  /// Activate, Deactivate, Publish and DontPublish all send the same ActivityRequest message. Only
  /// the RPC invoked differs.
  /// </summary>
  void ActivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    var request = new DriverStateConfigurationServiceActivityRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                  };

    driverStateConfigurationServiceClient.ActivateDriverState(request);
  }

  void DeactivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    var request = new DriverStateConfigurationServiceActivityRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                  };

    driverStateConfigurationServiceClient.DeactivateDriverState(request);
  }

  void PublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    var request = new DriverStateConfigurationServiceActivityRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                  };

    driverStateConfigurationServiceClient.PublishDriverState(request);
  }

  void DontPublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    var request = new DriverStateConfigurationServiceActivityRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier),
                  };

    driverStateConfigurationServiceClient.DontPublishDriverState(request);
  }

  /// <summary>
  /// Returns one state with its provider and triggers. GetStateProvider and GetStateTrigger build
  /// on this single fetch.
  /// </summary>
  Contracts.DriverStateConfigurationInfo GetDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
  {
    var request = new DriverStateConfigurationServiceGetDriverStateRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    DriverStateIdentifier = mapper.Map<string>(driverStateIdentifier)
                  };

    var result = driverStateConfigurationServiceClient.GetDriverState(request);
    return mapper.Map<Contracts.DriverStateConfigurationInfo>(result.Result);
  }

  #endregion DriverStateConfigurationService_Call

  #region EventTransportService_Call

  /// <summary>
  /// Returns every transport. GetEventTransport filters this list on the client.
  /// </summary>
  Contracts.EventTransportInfo[] GetEventTransports()
  {
    var request = new EventTransportServiceGetEventTransportsRequest();
    var result = eventTransportServiceClient.GetEventTransports(request);
    return mapper.Map<Contracts.EventTransportInfo[]>(result.Result);
  }

  /// <summary>
  /// The transport is wrapped in EventTransportInfoOneOf to keep its concrete type.
  /// </summary>
  void AddEventTransport(Contracts.EventTransportInfo eventTransportInfo)
  {
    var request = new EventTransportServiceAddEventTransportRequest
                  {
                    EventTransportInfo = mapper.Map<EventTransportInfoOneOf>(eventTransportInfo),
                  };

    eventTransportServiceClient.AddEventTransport(request);
  }

  void RemoveEventTransport(Guid eventTransportIdentifier)
  {
    var request = new EventTransportServiceRemoveEventTransportRequest
                  {
                    EventTransportIdentifier = mapper.Map<string>(eventTransportIdentifier),
                  };

    eventTransportServiceClient.RemoveEventTransport(request);
  }

  #endregion

  #region LicenseManagementService_Call

  /// <summary>
  /// Awaits the asynchronous RPC and maps only the ServerInfo part of the response.
  /// </summary>
  async Task<ServerInfo> GetInfoAsync()
  {
    var request = new LicenseManagementServiceGetServerInfoRequest();
    var response = await licenseManagementServiceClient.GetServerInfoAsync(request);
    return mapper.Map<Contracts.ServerInfo>(response.ServerInfo);
  }

  /// <summary>
  /// The server returns its validation result as a JSON string. It is deserialized with
  /// LicenseManager.serializerSettings into ValidationResult.
  /// </summary>
  async Task<ValidationResult> GetServerLicenseAsync(CancellationToken cancellationToken = default)
  {
    var request = new LicenseManagementServiceValidateLicenseRequest();
    var response = await licenseManagementServiceClient.ValidateLicenseAsync(request);
    var result = JsonConvert.DeserializeObject<ValidationResult>(response.ValidationLicenceResponse, LicenseManager.serializerSettings)!;
    return result;
  }

  /// <summary>
  /// The license text passes through the string map and is sent as is. Nothing is returned.
  /// </summary>
  async Task InstallServerLicenseAsync(string license)
  {
    var request = new LicenseManagementServiceInstallLicenseRequest
                  {
                    License = mapper.Map<string>(license)
                  };
    await licenseManagementServiceClient.InstallLicenseAsync(request);
  }

  #endregion

  #region PingService_Call

  /// <summary>
  /// The raw ping RPC. Exceptions propagate from here, and only the interface wrapper turns them
  /// into false.
  /// </summary>
  private bool IsActive()
  {
    var request = new PingServiceIsActiveRequest();
    var response = pingServiceClient.IsActive(request);
    return mapper.Map<bool>(response.Result);
  }

  #endregion

  #region SettingsService_Call

  /// <summary>
  /// The import text is sent as a NullableString together with the target driver's identifier.
  /// </summary>
  private void ImportDriverSettings(Guid driverIdentifier, string? xmlDriverImport)
  {
    var request = new SettingsServiceImportDriverSettingsRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier),
                    XmlDriverImport = mapper.Map<NullableString>(xmlDriverImport)
                  };
    settingsServiceClient.ImportDriverSettings(request);
  }

  /// <summary>
  /// Returns the server's export of a driver as a string.
  /// </summary>
  private string ExportDriver(Guid driverIdentifier)
  {
    var request = new SettingsServiceExportDriverRequest
                  {
                    DriverIdentifier = mapper.Map<string>(driverIdentifier)
                  };
    var response = settingsServiceClient.ExportDriver(request);
    return mapper.Map<string>(response.Result);
  }

  /// <summary>
  /// Sends the new name as a NullableString and returns the updated description the server sends
  /// back.
  /// </summary>
  private DriverDescription RenameDriver(Guid driverIdentifier, string? newName)
  {
    var request = new SettingsServiceRenameDriverRequest
    {
      DriverIdentifier = mapper.Map<string>(driverIdentifier),
      NewName = mapper.Map<NullableString>(newName)
    };
    var response = settingsServiceClient.RenameDriver(request);
    return mapper.Map<Contracts.DriverDescription>(response.Result);
  }

  /// <summary>
  /// Returns the configuration the server builds from the text. Nothing in this method installs it.
  /// </summary>
  private DriverConfigurationInfo GetDriverByText(string? xmlDriverImport)
  {
    var request = new SettingsServiceGetDriverByTextRequest
                  {
                    XmlDriverImport = mapper.Map<NullableString>(xmlDriverImport)
                  };

    var response = settingsServiceClient.GetDriverByText(request);
    return mapper.Map<Contracts.DriverConfigurationInfo>(response.Result);
  }

  /// <summary>
  /// Returns the server's contract description string, requested with an empty message.
  /// </summary>
  private string GetContractDescription()
  {
    var request = new SettingsServiceGetContractDescriptionRequest();
    var response = settingsServiceClient.GetContractDescription(request);
    return mapper.Map<string>(response.Result);
  }

  /// <summary>
  /// Returns the server's diagnostic data, mapped into the contract DiagnosticData.
  /// </summary>
  private DiagnosticData GetDiagnostic()
  {
    var request = new SettingsServiceGetDiagnosticRequest();
    var response = settingsServiceClient.GetDiagnostic(request);
    return mapper.Map<Contracts.DiagnosticData>(response.Result);
  }

  /// <summary>
  /// The Restart RPC returns no data that is used here.
  /// </summary>
  private void Restart()
  {
    var request = new SettingsServiceRestartRequest();
    settingsServiceClient.Restart(request);
  }

  #endregion

  #region SnapshotSubscriptionService_Call

  /// <summary>
  /// Reads the server's view of snapshot subscriptions, independent of the local table.
  /// </summary>
  private Guid[] SnapshotSubscriptionService_GetSubscriptionIdentifiers()
  {
    var request = new SnapshotSubscriptionServiceGetSubscriptionIdentifiersRequest();
    var response = snapshotSubscriptionServiceClient.GetSubscriptionIdentifiers(request);
    return mapper.Map<Guid[]>(response.Result);
  }

  private SubscriptionConfigurationInfo[] SnapshotSubscriptionService_GetSubscriptions()
  {
    var request = new SnapshotSubscriptionServiceGetSubscriptionsRequest();
    var response = snapshotSubscriptionServiceClient.GetSubscriptions(request);
    return mapper.Map<SubscriptionConfigurationInfo[]>(response.Result);
  }

  /// <summary>
  /// ipAddress defaults to null and is sent as a NullableString. SnapshotSubscribe in this class
  /// does not pass one.
  /// </summary>
  private void SnapshotSubscriptionService_Subscribe(SubscriptionConfigurationInfo configurationInfo, String? ipAddress = null)
  {
    var request = new SnapshotSubscriptionServiceSubscribeRequest
                  {
                    ConfigurationInfo = mapper.Map<ProtoContracts.SubscriptionConfigurationInfo>(configurationInfo),
                    IpAddress = mapper.Map<NullableString>(ipAddress)
                  };
    
    snapshotSubscriptionServiceClient.Subscribe(request);
  }

  /// <summary>
  /// Called by SnapshotUnsubscribe after the base-class step. Only the identifier is sent.
  /// </summary>
  private void SnapshotSubscriptionService_Unsubscribe(Guid subscriptionIdentifier)
  {
    var request = new SnapshotSubscriptionServiceUnsubscribeRequest
                  {
                    SubscriptionIdentifier = mapper.Map<string>(subscriptionIdentifier)
                  };
    snapshotSubscriptionServiceClient.Unsubscribe(request);
  }

  /// <summary>
  /// Reached through RenewSnapshotSubscription. It sends the identifier so the server can renew
  /// that subscription.
  /// </summary>
  private void SnapshotSubscriptionService_Renew(Guid subscriptionIdentifier)
  {
    var request = new SnapshotSubscriptionServiceRenewRequest
                  {
                    SubscriptionIdentifier = mapper.Map<string>(subscriptionIdentifier)
                  };
    snapshotSubscriptionServiceClient.Renew(request);
  }


  #endregion

  #region StateSubscriptionService_Call

  /// <summary>
  /// The state subscription methods mirror the snapshot ones, using the state service and state
  /// request types.
  /// </summary>
  Guid[] StateSubscriptionService_GetSubscriptionIdentifiers()
  {
    var request = new StateSubscriptionServiceGetSubscriptionIdentifiersRequest();
    var response = stateSubscriptionServiceClient.GetSubscriptionIdentifiers(request);
    return mapper.Map<Guid[]>(response.Result);
  }

  StateSubscriptionConfigurationInfo[] StateSubscriptionService_GetSubscriptions()
  {
    var request = new StateSubscriptionServiceGetSubscriptionsRequest();
    var response = stateSubscriptionServiceClient.GetSubscriptions(request);
    return mapper.Map<StateSubscriptionConfigurationInfo[]>(response.Result);
  }

  /// <summary>
  /// As with snapshots, the optional ipAddress is null for the call made by StateSubscribe.
  /// </summary>
  void StateSubscriptionService_Subscribe(StateSubscriptionConfigurationInfo configurationInfo, String? ipAddress = null)
  {
    var request = new StateSubscriptionServiceSubscribeRequest
                  {
                    ConfigurationInfo = mapper.Map<ProtoContracts.StateSubscriptionConfigurationInfo>(configurationInfo),
                    IpAddress = mapper.Map<NullableString>(ipAddress)
                  };

    stateSubscriptionServiceClient.Subscribe(request);
  }

  /// <summary>
  /// Called by StateUnsubscribe after the base-class step.
  /// </summary>
  void StateSubscriptionService_Unsubscribe(Guid subscriptionIdentifier)
  {
    var request = new StateSubscriptionServiceUnsubscribeRequest
                  {
                    SubscriptionIdentifier = mapper.Map<string>(subscriptionIdentifier)
                  };
    stateSubscriptionServiceClient.Unsubscribe(request);
  }

  /// <summary>
  /// Reached through RenewStateSubscription. It sends the identifier so the server can renew that
  /// subscription.
  /// </summary>
  void StateSubscriptionService_Renew(Guid subscriptionIdentifier)
  {
    var request = new StateSubscriptionServiceRenewRequest
                  {
                    SubscriptionIdentifier = mapper.Map<string>(subscriptionIdentifier)
                  };
    stateSubscriptionServiceClient.Renew(request);
  }

  #endregion

  #endregion
}
