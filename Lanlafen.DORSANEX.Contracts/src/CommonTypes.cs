using System;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts.Common;
using Lanlafen.DORSANEX.Contracts.Security;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Service contract for managing drivers, their snapshots, programs and OPC UA endpoints, each
/// keyed by driver identifier.
/// </summary>
public interface IDriverService
{
    #region Get Info

    /// <summary>
    /// Gets all installed drivers.
    /// </summary>
    /// <returns>Array of installed drivers.</returns>
    DriverDescription[] GetDrivers();

    /// <summary>
    /// Gets available driver info by its identifier.
    /// </summary>
    /// <param name="driverIdentifier">Identifier of a driver to query info.</param>
    DriverDescription GetDriverDescription(Guid driverIdentifier);

    /// <summary>
    /// Returns the stored configuration for one driver, as opposed to the runtime description.
    /// </summary>
    DriverConfigurationInfo GetDriverConfiguration(Guid driverIdentifier);

    /// <summary>
    /// Gets configurations of all available driver
    /// </summary>
    public DriverConfigurationInfo[] GetDriverConfigurations();

    /// <summary>
    /// Gets information about driver.
    /// </summary>
    /// <param name="driverIdentifier">The driver identifier.</param>
    DriverInfo GetDriverInfo(Guid driverIdentifier);

    #endregion

    #region Snapshot configurations

    /// <summary>
    /// Returns snaphots configurations.
    /// </summary>
    /// <param name="driverIdentifier">Driver's identifier.</param>
    /// <returns>Snapshots configurations array.</returns>
    SnapshotConfigurationBaseInfo[] GetDriverSnapshotConfigurations(Guid driverIdentifier);

    /// <summary>
    /// Returns selected snapshot configuration.
    /// </summary>
    /// <param name="driverIdentifier">Driver's identifier.</param>
    /// <param name="snapshotIdentifier">Snapshot's identifier.</param>
    /// <returns>Snapshot configuration.</returns>
    SnapshotConfigurationBaseInfo GetDriverSnapshotConfiguration(Guid driverIdentifier, Guid snapshotIdentifier);

    #endregion

    #region Drivers handling

    /// <summary>
    /// Makes test communication with device and, if the communication is OK, turns the driver in "running" state.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="enabled">The enabled state.</param>
    Task DriverChangeEnableStateAsync(Guid driverIdentifier, bool enabled, CancellationToken cancellationToken);

    /// <summary>
    /// Batch form of DriverChangeEnableStateAsync with the same enabled value applied to every
    /// listed driver.
    /// </summary>
    Task ChangeEnableStateAsync(IEnumerable<Guid> driverIdentifiers, bool enabled, CancellationToken cancellationToken);

    /// <summary>
    /// Installs the driver.
    /// </summary>
    /// <param name="driverConfigurationInfo">Configuration info.</param>
    Task<Guid> InstallDriverAsync(DriverConfigurationInfo driverConfigurationInfo, CancellationToken cancellationToken);

    /// <summary>
    /// Uninstalls the driver.
    /// </summary>
    /// <param name="driverIdentifier">The driver identifier.</param>
    /// <param name="deleteLogFiles">The delete log files.</param>
    void UninstallDriver(Guid driverIdentifier, bool deleteLogFiles);

    #endregion
    
    #region Changing device configuration

    #region Snapshot creating / deleting

    /// <summary>
    /// Adds the driver snapshot.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="snapshotConfigurationInfo">Snapshot configuration info.</param>
    void AddDriverSnapshot(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo);

    /// <summary>
    /// Updates a snapshot.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="snapshotConfigurationInfo">Snapshot configuration info.</param>
    void UpdateSnapshot(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo);

    /// <summary>
    /// Removes the driver snapshot.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="snapshotIdentifier">Snapshot identifier.</param>
    Task RemoveDriverSnapshotAsync(Guid driverIdentifier, Guid snapshotIdentifier, CancellationToken cancellationToken);

    /// <summary>
    /// Browses the structure of the driver's device at the given path for snapshot item selection.
    /// </summary>
    Task<DriverStructureInfo> BrowseAsync(Guid driverIdentifier, string path, CancellationToken cancellationToken);
    
    #endregion

    #endregion

    #region Driver's logic

    /// <summary>
    /// Gets state of the machine.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    DriverStatusInfo GetMachineState(Guid driverIdentifier);

    /// <summary>
    /// Gets state of the machine.
    /// </summary>
    DriverStatusInfo[] GetMachineStates();

    /// <summary>
    /// Browses programs on the machine.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    ProgramInfo[] BrowsePrograms(Guid driverIdentifier);

    /// <summary>
    /// Selects program on the machine.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="program">Program info.</param>
    Task<SelectProgramResponseInfo> SelectProgramAsync(Guid driverIdentifier, ProgramInfo program,
        CancellationToken cancellationToken);

    /// <summary>
    /// Uploudings the program.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="request">The request.</param>
    Task UploadProgramAsync(Guid driverIdentifier, UploadProgramRequestInfo request, CancellationToken cancellationToken);

    /// <summary>
    /// Downloads the program.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="program">Program info.</param>
    Task<DownloadProgramResponseInfo> DownloadProgramAsync(Guid driverIdentifier, ProgramInfo program,
        CancellationToken cancellationToken);

    /// <summary>
    /// Captures machine screen.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    CaptureScreenResponse CaptureScreen(Guid driverIdentifier);

    /// <summary>
    /// Determines whether the specified operation support.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="flag">The flag.</param>
    bool IsSupports(Guid driverIdentifier, DriverSupports flag);

    /// <summary>
    /// Returns the machine capabilities of one driver; DriverSupports flags are queried through
    /// IsSupports.
    /// </summary>
    MachineCapabilities GetCapabilities(Guid driverIdentifier);

    /// <summary>
    /// Applies a full configuration to the driver it identifies.
    /// </summary>
    Task ReconfigureDriverAsync(DriverConfigurationInfo driverConfigurationInfo, CancellationToken cancellationToken);

    /// <summary>
    /// Changes only the settings shared by all driver kinds.
    /// </summary>
    void ChangeCommonDriverSettings(Guid driverIdentifier, CommonDriverConfigurationInfo commonDriverConfigurationInfo);

    /// <summary>
    /// Returns ping result lines for the driver's machine.
    /// </summary>
    string[] PingDriverMachine(Guid driverIdentifier);

    /// <summary>
    /// Returns localization data; the flag DriverSupports.Localization marks drivers that support
    /// it.
    /// </summary>
    DriverLocalizationInfo GetDriverLocalizationInfo(Guid driverIdentifier);

    string[] GetPortNames();

    string[] GetAvailableOpcServerUrls();

    string GetDorsanexServerVersion();

    #endregion

    /// <summary>
    /// Writes values to the variable addressed by the URL; the values are passed as strings.
    /// </summary>
    Task WriteVariableByUrlAsync(Guid driverIdentifier, string url, string[] values, CancellationToken cancellationToken);
    
    #region OPC UA
    
        /// <summary>
        /// Sends the license bytes to the OPC UA driver and reports the communication result.
        /// </summary>
        Task<OpcUaLicenseCommunicationStatus> UpgradeOpcUaDriverLicenseAsync(Guid driverId,
            byte[] licenseData, CancellationToken cancellationToken);

        /// <summary>
        /// Reads the current license state of an OPC UA driver.
        /// </summary>
        Task<OpcUaDriverLicenseInfo> GetOpcUaDriverLicenseInfoAsync(Guid driverId, CancellationToken cancellationToken);

        /// <summary>
        /// Discovers endpoints from the query, without needing an installed driver.
        /// </summary>
        Task<OpcUaEndpointDescriptor[]> GetOpcUaEndpointsAsync(OpcUaEndpointsQuery query, CancellationToken cancellationToken);
        
        /// <summary>
        /// Same discovery, from a discovery URI alone.
        /// </summary>
        Task<OpcUaEndpointDescriptor[]> GetOpcUaEndpointsByUriAsync(string discoveryUri, CancellationToken cancellationToken);
        
        /// <summary>
        /// Binds an OPC UA driver to the endpoint given in the query.
        /// </summary>
        Task SetOpcUaDriverEndpointAsync(OpcUaSetDriverEndpointQuery query, CancellationToken cancellationToken);
        
        /// <summary>
        /// Builds a device configuration from an endpoint by running the script; this overload
        /// takes no instance name.
        /// </summary>
        ValueTask<DriverDevice> GetOpcUaDeviceConfigurationAsync(OpcUaEndpointDescriptor endpoint,
            OpcUaUserIdentityConfig identity,
            string script,
            CancellationToken cancellationToken);

        /// <summary>
        /// Same as above with an explicit instance name.
        /// </summary>
        ValueTask<DriverDevice> GetOpcUaDeviceConfigurationAsync(OpcUaEndpointDescriptor endpoint,
            OpcUaUserIdentityConfig identity,
            string instanceName,
            string script,
            CancellationToken cancellationToken);

        /// <summary>
        /// Builds the device configuration from an installed driver's connection, with an instance
        /// name.
        /// </summary>
        ValueTask<DriverDevice> GetOpcUaDeviceConfigurationFromDriverAsync(Guid driverId,
            string instanceName,
            string script,
            CancellationToken cancellationToken);

        /// <summary>
        /// Same as above without an instance name.
        /// </summary>
        ValueTask<DriverDevice> GetOpcUaDeviceConfigurationFromDriverAsync(Guid driverId, string script,
            CancellationToken cancellationToken);

        /// <summary>
        /// Reads node attributes through an installed driver's session.
        /// </summary>
        Task<OpcUaNodeAttribute[]> ReadOpcUaNodeFromDriverAsync(Guid driverId, OpcUaNodeQuery query, CancellationToken cancellationToken);
        
        /// <summary>
        /// Browses an endpoint directly, without an installed driver.
        /// </summary>
        Task<DriverStructureInfo> BrowseOpcUaFromEndpointAsync(OpcUaEndpointDescriptor endpoint, string path, CancellationToken cancellationToken);

        /// <summary>
        /// Reads node attributes directly from an endpoint.
        /// </summary>
        Task<OpcUaNodeAttribute[]> ReadOpcUaNodeFromEndpointAsync(OpcUaEndpointDescriptor endpoint, OpcUaNodeQuery query, CancellationToken cancellationToken);
        
        /// <summary>
        /// Lists the user token policies an endpoint offers, for choosing an identity.
        /// </summary>
        Task<OpcUaUserTokenPolicy[]> GetAvailableOpcUaIdentityPoliciesAsync(string discoveryUri,
            string endpointName,
            CancellationToken cancellationToken);
        
        /// <summary>
        /// Resolves a node id to its browse path in the driver's structure.
        /// </summary>
        Task<DriverStructureInfo> GetPathToNodeFromOpcUaDriverAsync(
            Guid driverId, string nodeId, CancellationToken cancellationToken);
        
        /// <summary>
        /// Returns the field names a program download needs for this OPC UA driver.
        /// </summary>
        ValueTask<string[]> GetOpcUaProgramDownloadFieldsAsync(
            Guid driverId, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the field names a program upload needs for this OPC UA driver.
        /// </summary>
        ValueTask<string[]> GetOpcUaProgramUploadFieldsAsync(Guid driverId, CancellationToken cancellationToken);
    
    #endregion
}

/// <summary>
/// Service contract for machine state definitions and their triggers, each scoped to a driver.
/// </summary>
public interface IDriverStateConfigurationService
{
    #region Driver states info

    /// <summary>
    /// Returns all state definitions of one driver.
    /// </summary>
    DriverStateConfigurationInfo[] GetDriverStates(Guid driverIdentifier);

    /// <summary>
    /// Adds one state and returns its new identifier; the batch form returns none.
    /// </summary>
    Guid AddDriverState(DriverStateConfigurationInfo driverStateConfigurationInfo);
    void AddDriverStates(DriverStateConfigurationInfo[] driverStateConfigurationInfo);

    /// <summary>
    /// Removes one state of the driver.
    /// </summary>
    void RemoveDriverState(Guid driverIdentifier, Guid driverStateIdentifier);

    /// <summary>
    /// Applies the request to one state and returns the updated definition.
    /// </summary>
    DriverStateConfigurationInfo UpdateDriverState(Guid driverIdentifier, Guid driverStateIdentifier,
        UpdateDriverStateRequest request);

    /// <summary>
    /// Adds a trigger to a state and returns it as stored.
    /// </summary>
    StateTriggerInfo AddDriverStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier,
        StateTriggerInfo stateTriggerInfo);

    /// <summary>
    /// Removes one trigger from a state.
    /// </summary>
    void RemoveDriverStateTrigger(Guid driverIdentifier, Guid driverStateIdentifier, Guid triggerIdentifier);

    void SetStateProvider(Guid driverIdentifier, Guid driverStateIdentifier, StateProviderInfo stateProviderInfo);

    /// <summary>
    /// Activation and publishing are separate calls with separate reversing calls.
    /// </summary>
    void ActivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    void PublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier);

    /// <summary>
    /// Reverses ActivateDriverState; UnpublishDriverState reverses publishing.
    /// </summary>
    void DeactivateDriverState(Guid driverIdentifier, Guid driverStateIdentifier);
    void UnpublishDriverState(Guid driverIdentifier, Guid driverStateIdentifier);

    /// <summary>
    /// Returns one state definition by driver and state identifier.
    /// </summary>
    DriverStateConfigurationInfo GetDriverState(Guid driverIdentifier, Guid driverStateIdentifier);

    #endregion
}

/// <summary>
/// Handles device events
/// </summary>
public interface IEventService
{
    /// <summary>
    /// Receives a batch of device events in one call.
    /// </summary>
    void OnEvents(EventInfo[] eventInfos);
}

/// <summary>
/// Service contract for listing, adding and removing event transports.
/// </summary>
public interface IEventTransportService
{
    /// <summary>
    /// Gets extra information about event transports
    /// </summary>
    EventTransportInfo[] GetEventTransports();

    /// <summary>
    /// Adds new event transport
    /// </summary>
    void AddEventTransport(EventTransportInfo eventTransportInfo);

    /// <summary>
    /// Removes existing event transport
    /// </summary>
    void RemoveEventTransport(Guid eventTransportIdentifier);
    
}
