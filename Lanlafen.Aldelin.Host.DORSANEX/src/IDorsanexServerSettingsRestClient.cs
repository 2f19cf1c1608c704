/*
 * Declares asynchronous calls made to a remote server. Each takes the target
 * DorsanexServerEndpoint first and an optional cancellation token last. Server-level calls cover
 * ping, driver lists and statuses, licensing, server info and event transports. Driver-level calls
 * add a driver Guid and cover settings import and export, configuration, states, browsing, screen
 * capture, variable writes and program transfer. No method takes a server id, so callers resolve
 * the endpoint before calling.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDorsanexServerSettingsRestClient
    {
        Task PingAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends driver settings as an XML string for the identified driver and completes with no
        /// result.
        /// </summary>
        Task ImportDriverSettingsAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            String xmlDriverImport,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the identified driver's export as a string.
        /// </summary>
        Task<String> ExportDriverAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            CancellationToken cancellationToken = default);

        Task<DriverConfigurationInfo> GetDriverConfigurationAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            CancellationToken cancellationToken = default);

        Task<DriverInfo> GetDriverInfoAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            CancellationToken cancellationToken = default);

        Task<DriverDescription[]> GetDriversAsync(
            DorsanexServerEndpoint endpoint,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Yields a Guid from a supplied configuration; unlike the driver-level calls, it takes no
        /// driver Guid.
        /// </summary>
        Task<Guid> InstallDriverAsync(
            DorsanexServerEndpoint endpoint,
            DriverConfigurationInfo driverConfigurationInfo,
            CancellationToken cancellationToken = default);

        Task<DriverStatusInfo[]> GetDriversStatusAsync(
            DorsanexServerEndpoint endpoint,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns every state configuration of one driver; GetDriverStateAsync below narrows this
        /// to one by a second Guid.
        /// </summary>
        Task<DriverStateConfigurationInfo[]> GetDriverStatesAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            CancellationToken cancellationToken = default);

        Task<DriverStateConfigurationInfo> GetDriverStateAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            Guid driverStateIdentifier,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Browses the driver structure at a string path and returns the structure info.
        /// </summary>
        Task<DriverStructureInfo> BrowseAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            string path,
            CancellationToken cancellationToken = default);

        Task<CaptureScreenResponse> CaptureScreenAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Asks about a single DriverSupports value and answers with a bool.
        /// </summary>
        Task<bool> IsDriverSupportsAsync(
           DorsanexServerEndpoint endpoint,
           Guid driverIdentifier,
           DriverSupports driverSupports,
           CancellationToken cancellationToken = default);

        /// <summary>
        /// Values travel as a string array, so the caller formats non-string values before the
        /// write.
        /// </summary>
        Task WriteVariableByUrlAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            string url,
            string[] values,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Upload takes a request object and returns nothing, while select and download below take
        /// a ProgramInfo and return response info.
        /// </summary>
        Task UploadProgramAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            UploadProgramRequestInfo request,
            CancellationToken cancellationToken = default);

        Task<SelectProgramResponseInfo> SelectProgramAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            ProgramInfo programInfo,
            CancellationToken cancellationToken = default);

        Task<DownloadProgramResponseInfo> DownloadProgramAsync(
            DorsanexServerEndpoint endpoint,
            Guid driverIdentifier,
            ProgramInfo programInfo,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends the license as a string; ValidateLicenseAsync below takes no license and returns
        /// validation fields.
        /// </summary>
        Task InstallLicenseAsync(
            DorsanexServerEndpoint endpoint,
            string license,
            CancellationToken cancellationToken = default);

        Task<ValidationField[]> ValidateLicenseAsync(
            DorsanexServerEndpoint endpoint,
            CancellationToken cancellationToken = default);

        Task<ServerInfo> GetServerInfoAsync(
            DorsanexServerEndpoint endpoint,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Lists event transports; AddEventTransportAsync below takes the same info type to add
        /// one.
        /// </summary>
        Task<EventTransportInfo[]> GetEventTransportsAsync(
            DorsanexServerEndpoint endpoint,
            CancellationToken cancellationToken = default);

        Task AddEventTransportAsync(
            DorsanexServerEndpoint endpoint,
            EventTransportInfo eventTransportInfo,
            CancellationToken cancellationToken = default);

    }
}
