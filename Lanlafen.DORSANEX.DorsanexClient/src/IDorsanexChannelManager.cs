/*
 * Declares the operations a client can call on a DORSANEX server. They cover installing and
 * configuring drivers, and managing driver states, triggers, state providers, snapshots and event
 * transports. They also cover subscribing to snapshot and state data, reading logs, licenses and
 * diagnostics, and working with OPC UA endpoints and certificates. Nearly every member is
 * synchronous; only GetServerInfoAsync, GetLicenseAsync and InstallLicenseAsync return Task.
 * Besides return values, data and progress reach callers through the three events declared first.
 * Because the interface extends IDisposable, callers should dispose an implementation when they
 * are done with it.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;

namespace Lanlafen.DORSANEX.DorsanexClient
{
  public interface IDorsanexChannelManager : IDisposable
  {
    /// <summary>
    /// The delegate types for these events are nested in DorsanexChannelManagerBase, so any
    /// implementation needs that type for its event signatures.
    /// </summary>
    event DorsanexChannelManagerBase.ClientSnapshotDataHandler ClientSnapshotDataChanged;
    event DorsanexChannelManagerBase.ClientStateDataHandler ClientStateDataChanged;
    event DorsanexChannelManagerBase.DetectEquipmentProgressDataHandler DetectEquipmentProgressChanged;

    /// <summary>
    /// Activation and publication are separate switches on a driver state. ActivateDriverState
    /// pairs with DeactivateDriverState, and PublishDriverState with DontPublishDriverState, each
    /// addressed by the driver and state identifiers.
    /// </summary>
    void ActivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    void PublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    void AddDriverState(DriverStateConfigurationInfo driverStateConfigurationInfo);
    void AddEventTransport(EventTransportInfo eventTransportInfo);
    /// <summary>
    /// A snapshot is added or updated by passing its whole configuration object with the driver
    /// identifier, but RemoveSnapshot needs only the driver and snapshot identifiers.
    /// </summary>
    void AddSnapshotToDriver(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo);
    void UpdateSnapshot(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo);
    /// <summary>
    /// Triggers sit under a driver state, so every trigger member needs three identifiers: driver,
    /// state and trigger.
    /// </summary>
    void AddStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, StateTriggerInfo stateTriggerInfo);
    /// <summary>
    /// Browse and BrowseDriver have the same parameter types and return type, so their signatures
    /// do not tell them apart.
    /// </summary>
    DriverStructureInfo Browse(Guid driverIdentifier, string path);
    DriverStructureInfo BrowseDriver(Guid guid, string path);
    ProgramInfo[] BrowsePrograms(Guid guid);
    /// <summary>
    /// A state provider is addressed only by the driver and state pair, with no identifier of its
    /// own. GetStateProvider and RemoveStateProvider can therefore reach at most one provider per
    /// state.
    /// </summary>
    void CreateStateProvider(Guid driverIdentifier, Guid driverStateIdentifier, StateProviderInfo stateProviderInfo);
    void DeactivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    void DontPublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    /// <summary>
    /// The caller supplies requestId and the call returns nothing, so progress can reach the caller
    /// through DetectEquipmentProgressChanged rather than through a return value.
    /// </summary>
    void DetectEquipment(Guid requestId, DetectRequestInfo detectRequestInfo);
    DownloadProgramResponseInfo DownloadProgram(Guid guid, ProgramInfo program);
    string ExportDriver(Guid guid);
    DriverDescription RenameDriver(Guid driverIdentifier, string newName);
    string[] GetAvailableOpcServerUrls();
    DriverDescription[] GetDriverDescriptions();
    DriverDescription GetDriverDescription(Guid driverIdentifier);
    DriverInfo GetDriverInfo(Guid driverIdentifier);
    DriverConfigurationInfo[] GetDriverConfigurations();
    DriverConfigurationInfo GetDriverConfiguration(Guid driverIdentifier);
    SnapshotConfigurationBaseInfo GetDriverSnapshotConfiguration(Guid driverIdentifier, Guid snapshotIdentifier);
    SnapshotConfigurationBaseInfo[] GetDriverSnapshotConfigurations(Guid driverIdentifier);
    DriverConfigurationInfo GetDriverByText(string text);
    void DriverChangeEnableState(Guid driverIdentifier, bool enabled);
    DriverStateConfigurationInfo GetDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    DriverStateConfigurationInfo[] GetDriverStates(Guid driverIdentifier);
    EventTransportInfo GetEventTransport(Guid transportIdentifier);
    EventTransportInfo[] GetEventTransports();
    MachineStateInfo GetMachineState(Guid driverIdentifier);
    MachineStateInfo[] GetMachineStates();
    string[] GetPortNames();
    Guid[] GetServerSnapshotSubscriptionIdentifiers();
    SubscriptionConfigurationInfo[] GetServerSnapshotSubscriptions();
    Guid[] GetServerStateSubscriptionIdentifiers();
    StateSubscriptionConfigurationInfo[] GetServerStateSubscriptions();
    StateProviderInfo GetStateProvider(Guid driverIdentifier, Guid driverStateIdentifier);
    bool IsActive();
    StateTriggerInfo GetStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Guid triggerIdentifier);
    string GetContractDescription();
    void ImportDriverSettings(Guid driverIdentifier, string text);
    /// <summary>
    /// Returns a Guid, the type that the driver-scoped members here take as their key.
    /// </summary>
    Guid InstallDriver(DriverConfigurationInfo info);
    void RemoveDriverSettings(Guid driverIdentifier);
    void RemoveDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    void RemoveEventTransport(Guid eventTransportIdentifier);
    void RemoveSnapshot(Guid driverIdentifier, Guid snapshotIdentifier);
    void RemoveStateProvider(Guid driverIdentifier, Guid driverStateIdentifier);
    void RemoveStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Guid triggerIdentifier);
    void Run();
    void SelectProgram(Guid guid, ProgramInfo program);
    void Shutdown();
    /// <summary>
    /// Subscribing takes the driver and snapshot identifiers plus a minimum and a maximum refresh
    /// period, while SnapshotUnsubscribe takes one subscription identifier instead. StateSubscribe
    /// and StateUnsubscribe follow the same pattern.
    /// </summary>
    ClientSnapshotSubscriptionData SnapshotSubscribe(Guid driverIdentifier, Guid snapshotIdentifier, TimeSpan minRefreshPeriod, TimeSpan maxRefreshPeriod);
    void SnapshotUnsubscribe(Guid subscriptionIdentifier);
    ClientStateSubscriptionData StateSubscribe(Guid driverIdentifier, Guid driverStateIdentifier, TimeSpan minRefreshPeriod, TimeSpan maxRefreshPeriod);
    void StateUnsubscribe(Guid subscriptionIdentifier);
    /// <summary>
    /// The deleteLogFiles flag is passed with the uninstall request, so the caller decides whether
    /// the driver's log files are deleted too.
    /// </summary>
    void UninstallDriver(Guid guid, bool deleteLogFiles);
    void UploadProgram(Guid guid, UploadProgramRequestInfo request);
    CaptureScreenResponse CaptureScreen(Guid driverIdentifier);
    bool IsDriverSupports(Guid driverIdentifier, DriverSupports flag);
    MachineCapabilities GetCapabilities(Guid driverIdentifier);
    string GetDorsanexServerVersion();
    void ReconfigureDriver( DriverConfigurationInfo driverConfigurationInfo );
    void ChangeCommonDriverSettings(Guid driverIdentifier, CommonDriverConfigurationInfo commonDriverConfigurationInfo);
    DiagnosticData GetServerDiagnostic();
    void RestartServer();
    string[] PingDriverMachine(Guid driverIdentifier);
    DriverLocalizationInfo GetDriverLocalizationInfo(Guid driverIdentifier);
    void WriteVariableByUrl(Guid driverIdentifier, string url, string[] values);
    /// <summary>
    /// Logs come in three parallel scopes, each with get-level, set-level, list and zip members:
    /// server with no key, driver keyed by driver identifier, and transport keyed by transport
    /// identifier. GetLogFile takes a file name instead, and GetAllZipLogs takes no argument.
    /// </summary>
    LogLevel GetServerLogLevel();
    LogLevel GetDriverLogLevel(Guid driverIdentifier);
    LogLevel GetTransportLogLevel(Guid transportIdentifier);
    void SetServerLogLevel(LogLevel level);
    void SetDriverLogLevel(Guid driverIdentifier, LogLevel level);
    void SetTransportLogLevel(Guid transportIdentifier, LogLevel level);
    LogFile[] GetServerLogList();
    LogFile[] GetDriverLogList(Guid driverIdentifier);
    LogFile[] GetTransportLogList(Guid transportIdentifier);
    DataTransferResponse GetServerZipLogs();
    DataTransferResponse GetDriverZipLogs(Guid driverIdentifier);
    DataTransferResponse GetTransportZipLogs(Guid transportIdentifier);
    DataTransferResponse GetLogFile(string logFileName);
    DataTransferResponse GetAllZipLogs();
    Task<ServerInfo> GetServerInfoAsync();
    /// <summary>
    /// This is the only asynchronous member that accepts a CancellationToken, and the token
    /// defaults to none when omitted.
    /// </summary>
    Task<ValidationResult> GetLicenseAsync(CancellationToken cancellationToken = default);
    Task InstallLicenseAsync(string license);
    OpcUaEndpointDescriptor[] GetOpcUaEndpoints(OpcUaEndpointsQuery query);
    OpcUaEndpointDescriptor[] GetOpcUaEndpointsByUri(string discoveryUri);
    void SetOpcUaDriverEndpoint(OpcUaSetDriverEndpointQuery query );
    /// <summary>
    /// The license here is raw bytes, whereas InstallLicenseAsync takes a string.
    /// </summary>
    OpcUaLicenseCommunicationStatus UpgradeOpcUaDriverLicense(Guid driverIdentifier, byte[] licenseData);
    OpcUaDriverLicenseInfo GetOpcUaDriverLicenseInfo(Guid driverId);
    OpcUaNodeAttribute[] ReadOpcUaNodeFromDriver(Guid driverId, OpcUaNodeQuery opcUaNodeQuery);
    DriverStructureInfo BrowseOpcUaFromEndpoint(OpcUaEndpointDescriptor endpoint, string path);
    OpcUaNodeAttribute[] ReadOpcUaNodeFromEndpoint(OpcUaEndpointDescriptor endpoint, OpcUaNodeQuery query );
    /// <summary>
    /// Device configuration can start from an endpoint plus a user identity or from an installed
    /// driver's identifier, and each form has an overload with and without instanceName.
    /// </summary>
    DriverDevice GetOpcUaDeviceConfiguration(OpcUaEndpointDescriptor endpoint, OpcUaUserIdentityConfig identity, string script);
    DriverDevice GetOpcUaDeviceConfiguration(OpcUaEndpointDescriptor endpoint, OpcUaUserIdentityConfig identity, string instanceName, string script);
    DriverDevice GetOpcUaDeviceConfigurationFromDriver(Guid driverId, string script);
    DriverDevice GetOpcUaDeviceConfigurationFromDriver(Guid driverId, string instanceName, string script);
    OpcUaUserTokenPolicy[] GetAvailableOpcUaUserTokenPolicies(string discoveryUri, string endpointName);
    DriverStructureInfo GetPathToNodeFromOpcUaDriver(Guid driverId, string nodeId);
    string[] GetOpcUaProgramDownloadFields(Guid driverId);
    string[] GetOpcUaProgramUploadFields(Guid driverId);
    int GetCertificateCount();
    CertificateInfo[] GetCertificates();
    CertificateInfo GetCertificateBySubject(string subject);
    CertificateInfo GetCertificateFromStore(StoreType storeType, string storePath, string subject);
    void AddCertificateToDriver(Guid driverId, CertificateInfo certificateInfo);
    void RemoveDriverCertificate(Guid driverId);
    /// <summary>
    /// T is constrained to IDorsanexServerClient, so only client contracts such as
    /// IExternalInterfaceClient can be requested. GetClients returns all of them without a type
    /// filter.
    /// </summary>
    T GetClient<T>() where T : IDorsanexServerClient;
    System.Collections.Generic.IEnumerable<IDorsanexServerClient> GetClients();
  }
}
