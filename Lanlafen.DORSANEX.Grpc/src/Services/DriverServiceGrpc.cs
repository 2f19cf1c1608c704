/*
 * Exposes a driver management service over gRPC by turning each protobuf request into the contract
 * types the injected IDriverService expects, calling one service method, and turning its result
 * back into the generated response message. Every handler follows the same path: request fields go
 * through the AutoMapper instance, the service is invoked, and the return value is mapped and
 * wrapped. The two injected dependencies are the only state, and every handler shares them
 * read-only. Synchronous service calls are wrapped with Task.FromResult, while asynchronous ones
 * are awaited and most of them receive the call's cancellation token. None of the handlers calls
 * another, so they can be invoked in any order.
 */
using AutoMapper;
using Google.Protobuf.Collections;
using Grpc.Core;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace Lanlafen.DORSANEX.Grpc.Services;

/// <summary>
/// Each override replaces one RPC of the generated DriverServiceBase; any RPC left without an
/// override falls back to the base implementation, which answers with an Unimplemented status.
/// </summary>
public class DriverServiceGrpc(
    Contracts.IDriverService service,
    IMapper mapper) : ProtoContracts.DriverService.DriverServiceBase
{
    /// <summary>
    /// The right-hand side refers to the primary-constructor parameter, so the field holds the
    /// injected instance for the whole lifetime of this handler object.
    /// </summary>
    private readonly Contracts.IDriverService service = service;
    private readonly IMapper mapper = mapper;

    public override Task<DriverServiceDriverDescriptionArrayResponse> GetDriverDescriptions(DriverServiceEmptyRequest request, ServerCallContext context)
    {
        // The service returns a contract-side collection that the mapper converts element by
        // element into generated DriverDescription messages.
        var descriptions = service.GetDrivers();
        // Repeated fields on generated messages are read-only properties, so they are filled with
        // a collection initializer; the single braced item is a whole RepeatedField, which goes to
        // its Add(IEnumerable) overload and copies every element in order.
        return Task.FromResult(new DriverServiceDriverDescriptionArrayResponse {
            Result = { mapper.Map<RepeatedField<DriverDescription>>(descriptions) }
        });
    }

    public override Task<DriverServiceDriverDescriptionResponse> GetDriverDescription(DriverServiceDriverIdRequest request, ServerCallContext context)
    {
        // The proto identifier becomes a Guid only through a map registered in the mapper
        // configuration; if that map is missing, Map throws at runtime rather than failing at
        // compile time.
        var description = service.GetDriverDescription(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceDriverDescriptionResponse {
            Result = mapper.Map<DriverDescription>(description)
        });
    }

    public override Task<DriverServiceGetDriverConfigurationsResponse> GetDriverConfigurations(DriverServiceEmptyRequest request, ServerCallContext context)
    {
        var configurations = service.GetDriverConfigurations();
        // Each contract configuration becomes one DriverConfigurationInfoOneOf wrapper, and the
        // mapping profile decides which oneof case is set for each concrete configuration type.
        return Task.FromResult(new DriverServiceGetDriverConfigurationsResponse() {
            Result = { mapper.Map<RepeatedField<DriverConfigurationInfoOneOf>>(configurations) }
        });
    }

    public override Task<DriverServiceGetDriverConfigurationResponse> GetDriverConfiguration(DriverServiceDriverIdRequest request, ServerCallContext context)
    {
        // A single configuration is assigned directly to Result because it is a message field, not
        // a repeated one.
        var config = service.GetDriverConfiguration(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceGetDriverConfigurationResponse() {
            Result = mapper.Map<DriverConfigurationInfoOneOf>(config)
        });
    }

    /// <summary>
    /// Methods that return VoidResponse still complete only after the service call has
    /// returned, so a client that receives the reply knows the change has already been applied.
    /// </summary>
    public override async Task<VoidResponse> DriverChangeEnableState(DriverServiceDriverChangeEnableStateRequest request, ServerCallContext context)
    {
        // Any exception from the service, including one caused by cancellation, propagates out of
        // this await, so the client receives an error status instead of a VoidResponse.
        await service.DriverChangeEnableStateAsync(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<bool>(request.Enabled), context.CancellationToken);
        return new VoidResponse();
    }

    public override async Task<DriverServiceInstallDriverResponse> InstallDriver(DriverServiceInstallDriverRequest request, ServerCallContext context)
    {
        // The whole installation request crosses as one mapped Contracts.DriverConfigurationInfo,
        // and whatever InstallDriverAsync returns is sent back to the client as a string.
        var result = await service.InstallDriverAsync(mapper.Map<Contracts.DriverConfigurationInfo>(request.DriverConfigurationInfo), context.CancellationToken);
        return new DriverServiceInstallDriverResponse {
            Result = mapper.Map<string>(result)
        };
    }

    public override Task<VoidResponse> UninstallDriver(DriverServiceUninstallDriverRequest request, ServerCallContext context)
    {
        // This service call is synchronous and takes no token, so it runs to completion on the
        // calling thread before the already-completed task is returned.
        service.UninstallDriver(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<bool>(request.DeleteLogFiles));
        return Task.FromResult(new VoidResponse());
    }

    public override Task<VoidResponse> AddDriverSnapshot(DriverServiceAddDriverSnapshotRequest request, ServerCallContext context)
    {
        // Adding and updating a snapshot take the same inputs, a driver Guid and a mapped
        // SnapshotConfigurationBaseInfo; only the service method called differs.
        service.AddDriverSnapshot(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Contracts.SnapshotConfigurationBaseInfo>(request.SnapshotConfigurationInfo));
        return Task.FromResult(new VoidResponse());
    }

    public override Task<VoidResponse> UpdateSnapshot(DriverServiceUpdateSnapshotRequest request, ServerCallContext context)
    {
        service.UpdateSnapshot(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Contracts.SnapshotConfigurationBaseInfo>(request.SnapshotConfigurationInfo));
        return Task.FromResult(new VoidResponse());
    }

    public override async Task<VoidResponse> RemoveDriverSnapshot(DriverServiceRemoveDriverSnapshotRequest request, ServerCallContext context)
    {
        // Both arguments are Guids, driver first and snapshot second, so swapping them would still
        // compile but would address the wrong entity.
        await service.RemoveDriverSnapshotAsync(mapper.Map<Guid>(request.DriverIdentifier),mapper.Map<Guid>(request.SnapshotIdentifier), context.CancellationToken);
        return new VoidResponse();
    }

    public override Task<DriverServiceGetDriverSnapshotConfigurationResponse> GetDriverSnapshotConfiguration(DriverServiceGetDriverSnapshotConfigurationRequest request, ServerCallContext context)
    {
        // The argument order is the same as for snapshot removal: driver identifier, then snapshot
        // identifier.
        var result = service.GetDriverSnapshotConfiguration(
            mapper.Map<Guid>(request.DriverIdentifier), 
            mapper.Map<Guid>(request.SnapshotIdentifier)
        );

        return Task.FromResult(new DriverServiceGetDriverSnapshotConfigurationResponse() {
            Result = mapper.Map<SnapshotConfigurationBaseInfoOneOf>(result)
        });
    }

    public override Task<DriverServiceGetDriverSnapshotConfigurationsResponse> GetDriverSnapshotConfigurations(DriverServiceDriverIdRequest request, ServerCallContext context)
    {
        // Returns every snapshot configuration of one driver, and each one is wrapped in its own
        // oneof message.
        var result = service.GetDriverSnapshotConfigurations(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceGetDriverSnapshotConfigurationsResponse() {
            Result = { mapper.Map<RepeatedField<SnapshotConfigurationBaseInfoOneOf>>(result) }
        });
    }

    /// <summary>
    /// This is one of the async methods that pass context.CancellationToken down, so a client
    /// cancelling or hitting its deadline can stop the browse in progress. The methods that pass no
    /// token do not observe cancellation.
    /// </summary>
    public override async Task<DriverServiceBrowseResponse> Browse(DriverServiceBrowseRequest request, ServerCallContext context)
    {
        // The requested path is passed through the mapper as a string, and the result is a single
        // DriverStructureInfoOneOf, not a list.
        var result = await service.BrowseAsync(
            mapper.Map<Guid>(request.DriverIdentifier),
            mapper.Map<string>(request.Path),
            context.CancellationToken);

        return new DriverServiceBrowseResponse() {
            Result = mapper.Map<DriverStructureInfoOneOf>(result)
        };
    }

    public override Task<DriverServiceGetPortNamesResponse> GetPortNames(DriverServiceGetPortNamesRequest request, ServerCallContext context)
    {
        // No field of the request is read; the port names come straight from the service and are
        // wrapped as NullableString entries.
        var result = service.GetPortNames();
        return Task.FromResult(new DriverServiceGetPortNamesResponse {
            Result = { mapper.Map<RepeatedField<NullableString>>(result) }
        });
    }

    public override Task<DriverServiceGetAvailableOpcServerUrlsResponse> GetAvailableOpcServerUrls(DriverServiceGetAvailableOpcServerUrlsRequest request, ServerCallContext context)
    {
        // Like GetPortNames, this ignores its request and returns a list of NullableString values.
        var result = service.GetAvailableOpcServerUrls();
        return Task.FromResult(new DriverServiceGetAvailableOpcServerUrlsResponse {
            Result = { mapper.Map<RepeatedField<NullableString>>(result) }
        });
    }

    public override Task<DriverServiceGetMachineStateResponse> GetMachineState(DriverServiceGetMachineStateRequest request, ServerCallContext context)
    {
        // Returns the state of one driver; GetMachineStates below returns the states of all
        // drivers without taking an identifier.
        var result = service.GetMachineState(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceGetMachineStateResponse() {
            Result = mapper.Map<MachineStateInfo>(result)
        });
    }

    public override Task<DriverServiceGetMachineStatesResponse> GetMachineStates(DriverServiceEmptyRequest request, ServerCallContext context)
    {
        var result = service.GetMachineStates();
        return Task.FromResult(new DriverServiceGetMachineStatesResponse() {
            Result = { mapper.Map<RepeatedField<MachineStateInfo>>(result) }
        });
    }

    public override Task<DriverServiceGetDriverInfoResponse> GetDriverInfo(DriverServiceGetDriverInfoRequest request, ServerCallContext context)
    {
        var result = service.GetDriverInfo(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceGetDriverInfoResponse() {
            Result = mapper.Map<DriverInfo>(result)
        });
    }

    public override Task<DriverServiceBrowseProgramsResponse> BrowsePrograms(DriverServiceBrowseProgramsRequest request, ServerCallContext context)
    {
        // The program list of one driver is mapped into repeated ProgramInfo messages whose order
        // follows the service result.
        var result = service.BrowsePrograms(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceBrowseProgramsResponse() {
            Result = { mapper.Map<RepeatedField<ProgramInfo>>(result) }
        });
    }

    public override async Task<DriverServiceSelectProgramResponse> SelectProgram(DriverServiceSelectProgramRequest request, ServerCallContext context)
    {
        var result = await service.SelectProgramAsync(
            mapper.Map<Guid>(request.DriverIdentifier),
            mapper.Map<Contracts.ProgramInfo>(request.Program),
            CancellationToken.None);

        return new DriverServiceSelectProgramResponse() {
            Result = mapper.Map<SelectProgramResponseInfo>(result)
        };
    }

    public override async Task<VoidResponse> UploadProgram(DriverServiceUploadProgramRequest request, ServerCallContext context)
    {
        // The mapped upload request carries the transfer details; the handler returns only after
        // the service has finished.
        await service.UploadProgramAsync(
            mapper.Map<Guid>(request.DriverIdentifier),
            mapper.Map<Contracts.UploadProgramRequestInfo>(request.Request), 
            context.CancellationToken);

        return new VoidResponse();
    }

    public override async Task<DriverServiceDownloadProgramResponse> DownloadProgram(DriverServiceDownloadProgramRequest request, ServerCallContext context)
    {
        // The program to fetch is given as a Contracts.ProgramInfo, and the service result comes
        // back mapped to DownloadProgramResponseInfo.
        var result = await service.DownloadProgramAsync(
            mapper.Map<Guid>(request.DriverIdentifier),
            mapper.Map<Contracts.ProgramInfo>(request.Program),
            context.CancellationToken);

        return new DriverServiceDownloadProgramResponse() {
            Result = mapper.Map<DownloadProgramResponseInfo>(result)
        };
    }

    public override Task<DriverServiceCaptureScreenResponse> CaptureScreen(DriverServiceCaptureScreenRequest request, ServerCallContext context)
    {
        // Screen capture runs synchronously inside the call, so the reply is built only after the
        // service returns the captured data.
        var result = service.CaptureScreen(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceCaptureScreenResponse() {
            Result = mapper.Map<CaptureScreenResponse>(result)
        });
    }

    public override Task<DriverServiceIsSupportsResponse> IsSupports(DriverServiceIsSupportsRequest request, ServerCallContext context)
    {
        // The requested capability flag is converted to the Contracts.DriverSupports type before
        // the query, and the answer is mapped back to a plain bool.
        var result = service.IsSupports(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Contracts.DriverSupports>(request.Flag));
        return Task.FromResult(new DriverServiceIsSupportsResponse() {
            Result = mapper.Map<bool>(result)
        });
    }

    public override Task<DriverServiceGetCapabilitiesResponse> GetCapabilities(DriverServiceGetCapabilitiesRequest request, ServerCallContext context)
    {
        var result = service.GetCapabilities(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceGetCapabilitiesResponse() {
            Result = mapper.Map<MachineCapabilities>(result)
        });
    }

    public override Task<DriverServiceGetDorsanexServerVersionResponse> GetDorsanexServerVersion(DriverServiceGetDorsanexServerVersionRequest request, ServerCallContext context)
    {
        // This takes no driver identifier, and the version is sent as a NullableString.
        var result = service.GetDorsanexServerVersion();
        return Task.FromResult(new DriverServiceGetDorsanexServerVersionResponse() {
            Result = mapper.Map<NullableString>(result)
        });
    }

    public override async Task<VoidResponse> ReconfigureDriver(DriverServiceReconfigureDriverRequest request, ServerCallContext context)
    {
        // No separate driver identifier is passed; the mapped configuration is the only input the
        // service receives for reconfiguration.
        await service.ReconfigureDriverAsync(mapper.Map<Contracts.DriverConfigurationInfo>(request.DriverConfigurationInfo), context.CancellationToken);
        return new VoidResponse();
    }

    public override Task<VoidResponse> ChangeCommonDriverSettings(DriverServiceChangeCommonDriverSettingsRequest request, ServerCallContext context)
    {
        // Common settings are applied synchronously and without a token, so the empty reply is
        // created only after the service call has returned.
        service.ChangeCommonDriverSettings(mapper.Map<Guid>(request.DriverIdentifier), mapper.Map<Contracts.CommonDriverConfigurationInfo>(request.CommonDriverConfigurationInfo));
        return Task.FromResult(new VoidResponse());
    }

    public override Task<DriverServicePingDriverMachineResponse> PingDriverMachine(DriverServicePingDriverMachineRequest request, ServerCallContext context)
    {
        // The ping outcome is a sequence of strings, each wrapped as a NullableString in the
        // repeated result.
        var result = service.PingDriverMachine(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServicePingDriverMachineResponse {
            Result = { mapper.Map<RepeatedField<NullableString>>(result) }
        });
    }

    public override Task<DriverServiceGetDriverLocalizationInfoResponse> GetDriverLocalizationInfo(DriverServiceGetDriverLocalizationInfoRequest request, ServerCallContext context)
    {
        // The localization data of one driver is mapped into a single DriverLocalizationInfo
        // message.
        var result = service.GetDriverLocalizationInfo(mapper.Map<Guid>(request.DriverIdentifier));
        return Task.FromResult(new DriverServiceGetDriverLocalizationInfoResponse() {
            Result = mapper.Map<DriverLocalizationInfo>(result)
        });
    }

    public override async Task<VoidResponse> WriteVariableByUrl(DriverServiceWriteVariableByUrlRequest request, ServerCallContext context)
    {
        // The values are converted to a string[] whose order follows the repeated request field,
        // together with the driver and target URL.
        await service.WriteVariableByUrlAsync(
            mapper.Map<Guid>(request.DriverIdentifier),
            mapper.Map<string>(request.Url),
            mapper.Map<string[]>(request.Values),
            context.CancellationToken);

        return new VoidResponse();
    }

    public override async Task<DriverServiceGetOpcUaEndpointsResponse> GetOpcUaEndpoints(DriverServiceGetOpcUaEndpointsRequest request, ServerCallContext context)
    {
        // The whole query message is mapped to one Contracts.OpcUaEndpointsQuery, and every
        // endpoint found becomes one OpcUaEndpointDescriptor in the reply.
        var result = await service.GetOpcUaEndpointsAsync(mapper.Map<Contracts.OpcUaEndpointsQuery>(request.Query), context.CancellationToken);
        return new DriverServiceGetOpcUaEndpointsResponse {
            Result = { mapper.Map<RepeatedField<OpcUaEndpointDescriptor>>(result) }
        };
    }

    public override async Task<DriverServiceGetOpcUaEndpointsByUriResponse> GetOpcUaEndpointsByUri(DriverServiceGetOpcUaEndpointsByUriRequest request, ServerCallContext context)
    {
        // Unlike GetOpcUaEndpoints, this needs only a discovery URI string, not a structured
        // query.
        var result = await service.GetOpcUaEndpointsByUriAsync(mapper.Map<string>(request.DiscoveryUri), context.CancellationToken);
        return new DriverServiceGetOpcUaEndpointsByUriResponse {
            Result = { mapper.Map<RepeatedField<OpcUaEndpointDescriptor>>(result) }
        };
    }

    public override async Task<DriverServiceGetOpcUaDeviceConfigurationResponse> GetOpcUaDeviceConfiguration(DriverServiceGetOpcUaDeviceConfigurationRequest request, ServerCallContext context)
    {
        // The endpoint, user identity and script are all mapped separately and passed to the
        // service overload without an instance name.
        var result = await service.GetOpcUaDeviceConfigurationAsync(
            mapper.Map<Contracts.OpcUaEndpointDescriptor>(request.Endpoint),
            mapper.Map<Contracts.OpcUaUserIdentityConfig>(request.Identity),
            mapper.Map<string>(request.Script),
            context.CancellationToken);

        return new DriverServiceGetOpcUaDeviceConfigurationResponse() {
            Result = mapper.Map<DriverDevice>(result)
        };
    }

    public override async Task<DriverServiceGetOpcUaDeviceConfigurationResponse> GetOpcUaMultiInstanceDeviceConfiguration(DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest request, ServerCallContext context)
    {
        // This calls an overload of the same service method with the instance name between
        // identity and script; both are strings, so swapping them would still compile but would
        // pass the wrong values.
        var result = await service.GetOpcUaDeviceConfigurationAsync(
            mapper.Map<Contracts.OpcUaEndpointDescriptor>(request.Endpoint),
            mapper.Map<Contracts.OpcUaUserIdentityConfig>(request.Identity),
            mapper.Map<string>(request.InstanceName),
            mapper.Map<string>(request.Script),
            context.CancellationToken);

        // Four handlers share this response type, so a change to
        // DriverServiceGetOpcUaDeviceConfigurationResponse affects all of them.
        return new DriverServiceGetOpcUaDeviceConfigurationResponse() {
            Result = mapper.Map<DriverDevice>(result)
        };
    }

    public override async Task<DriverServiceGetOpcUaDeviceConfigurationResponse> GetOpcUaDeviceConfigurationFromDriver(DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver request, ServerCallContext context)
    {
        // Instead of an explicit endpoint and identity, this variant names an existing driver by
        // its Guid.
        var result = await service.GetOpcUaDeviceConfigurationFromDriverAsync(
            mapper.Map<Guid>(request.DriverId),
            mapper.Map<string>(request.Script),
            context.CancellationToken);

        return new DriverServiceGetOpcUaDeviceConfigurationResponse() {
            Result = mapper.Map<DriverDevice>(result)
        };
    }

    public override async Task<DriverServiceGetOpcUaDeviceConfigurationResponse> GetOpcUaMultiInstanceDeviceConfigurationFromDriver(DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver request, ServerCallContext context)
    {
        // Here too the instance name comes before the script, and both are strings.
        var result = await service.GetOpcUaDeviceConfigurationFromDriverAsync(
            mapper.Map<Guid>(request.DriverId),
            mapper.Map<string>(request.InstanceName),
            mapper.Map<string>(request.Script),
            context.CancellationToken);

        return new DriverServiceGetOpcUaDeviceConfigurationResponse() {
            Result = mapper.Map<DriverDevice>(result)
        };
    }

    public override async Task<DriverServiceReadOpcUaNodeFromDriverResponse> ReadOpcUaNodeFromDriver(DriverServiceReadOpcUaNodeFromDriverRequest request, ServerCallContext context)
    {
        // Each attribute the service reads becomes one OpcUaNodeAttribute in the repeated result.
        var result = await service.ReadOpcUaNodeFromDriverAsync(
            mapper.Map<Guid>(request.DriverId),
            mapper.Map<Contracts.OpcUaNodeQuery>(request.Query),
            context.CancellationToken);

        return new DriverServiceReadOpcUaNodeFromDriverResponse {
            Result = { mapper.Map<RepeatedField<OpcUaNodeAttribute>>(result) }
        };
    }

    public override async Task<DriverServiceUpgradeOpcUaLicenseResponse> UpgradeOpcUaDriverLicense(DriverServiceUpgradeOpcUaLicenseRequest request, ServerCallContext context)
    {
        // The license payload is converted to a byte[] by the mapper before the call, and the
        // service answer is mapped to OpcUaLicenseCommunicationStatus.
        var result = await service.UpgradeOpcUaDriverLicenseAsync(
            mapper.Map<Guid>(request.DriverIdentifier),
            mapper.Map<byte[]>(request.LicenseData),
            context.CancellationToken);

        return new DriverServiceUpgradeOpcUaLicenseResponse() {
            Result = mapper.Map<OpcUaLicenseCommunicationStatus>(result)
        };
    }

    public override async Task<DriverServiceGetOpcUaLicenseInfoResponse> GetOpcUaDriverLicenseInfo(DriverServiceGetOpcUaLicenseInfoRequest request, ServerCallContext context)
    {
        // Only the driver identifier is needed to query the current license information.
        var result = await service.GetOpcUaDriverLicenseInfoAsync(mapper.Map<Guid>(request.DriverIdentifier), context.CancellationToken);
        return new DriverServiceGetOpcUaLicenseInfoResponse() {
            Result = mapper.Map<OpcUaDriverLicenseInfo>(result)
        };
    }

    public override async Task<DriverServiceGetPathToNodeFromOpcUaDriverResponse> GetPathToNodeFromOpcUaDriver(DriverServiceGetPathToNodeFromOpcUaDriverRequest request, ServerCallContext context)
    {
        // The node id string is resolved by the service into a DriverStructureInfoOneOf, the same
        // result type that Browse returns.
        var result = await service.GetPathToNodeFromOpcUaDriverAsync(
            mapper.Map<Guid>(request.DriverId),
            mapper.Map<string>(request.NodeId),
            context.CancellationToken);

        return new DriverServiceGetPathToNodeFromOpcUaDriverResponse() {
            Result = mapper.Map<DriverStructureInfoOneOf>(result)
        };
    }

    public override async Task<OpcUaDriverNcTransferFieldsResponse> GetOpcUaProgramDownloadFields(DriverServiceDriverIdRequest request, ServerCallContext context)
    {
        var result = await service.GetOpcUaProgramDownloadFieldsAsync(mapper.Map<Guid>(request.DriverIdentifier), context.CancellationToken);
        // This response names its repeated field Fields, not Result, and it holds plain strings
        // with no NullableString wrapper.
        return new OpcUaDriverNcTransferFieldsResponse() {
            Fields = { mapper.Map<RepeatedField<string>>(result) }
        };
    }

    public override async Task<OpcUaDriverNcTransferFieldsResponse> GetOpcUaProgramUploadFields(DriverServiceDriverIdRequest request, ServerCallContext context)
    {
        // This mirrors the download-fields handler above and returns the same response type,
        // filled from the upload-fields service call.
        var result = await service.GetOpcUaProgramUploadFieldsAsync(mapper.Map<Guid>(request.DriverIdentifier), context.CancellationToken);
        return new OpcUaDriverNcTransferFieldsResponse() {
            Fields = { mapper.Map<RepeatedField<string>>(result) }
        };
    }

    public override async Task<DriverServiceBrowseOpcUaFromEndpointResponse> BrowseOpcUaFromEndpoint(DriverServiceBrowseOpcUaFromEndpointRequest request, ServerCallContext context)
    {
        // This browses from an endpoint descriptor rather than from an installed driver, so no
        // driver Guid is involved.
        var result = await service.BrowseOpcUaFromEndpointAsync(
            mapper.Map<Contracts.OpcUaEndpointDescriptor>(request.Endpoint),
            mapper.Map<string>(request.Path),
            context.CancellationToken);

        return new DriverServiceBrowseOpcUaFromEndpointResponse() {
            Result = mapper.Map<DriverStructureInfoOneOf>(result)
        };
    }

    public override async Task<DriverServiceReadOpcUaNodeFromEndpointResponse> ReadOpcUaNodeFromEndpoint(DriverServiceReadOpcUaNodeFromEndpointRequest request, ServerCallContext context)
    {
        // This mirrors ReadOpcUaNodeFromDriver, but the target is described by an endpoint
        // descriptor instead of a driver identifier.
        var result = await service.ReadOpcUaNodeFromEndpointAsync(
            mapper.Map<Contracts.OpcUaEndpointDescriptor>(request.Endpoint),
            mapper.Map<Contracts.OpcUaNodeQuery>(request.Query),
            context.CancellationToken);

        return new DriverServiceReadOpcUaNodeFromEndpointResponse() {
            Result = { mapper.Map<RepeatedField<OpcUaNodeAttribute>>(result) }
        };
    }

    public override async Task<DriverServiceGetAvailableUserTokenPoliciesResponse> GetAvailableUserTokenPolicies(DriverServiceGetAvailableUserTokenPoliciesRequest request, ServerCallContext context)
    {
        // The RPC is named for user token policies, but it calls
        // GetAvailableOpcUaIdentityPoliciesAsync with the discovery URI and endpoint name.
        var result = await service.GetAvailableOpcUaIdentityPoliciesAsync(
            mapper.Map<string>(request.DiscoveryUri),
            mapper.Map<string>(request.EndpointName),
            context.CancellationToken);
        
        // Mapping into a local first and adding it afterwards has the same effect as the inline
        // initializers used elsewhere: the elements are copied into the response's read-only
        // repeated field.
        var mapped = mapper.Map<Google.Protobuf.Collections.RepeatedField<OpcUaUserTokenPolicy>>(result);

        return new DriverServiceGetAvailableUserTokenPoliciesResponse() {
            Result = { mapped }
        };
    }

    public override async Task<VoidResponse> SetOpcUaDriverEndpoint(DriverServiceSetOpcUaDriverEndpointRequest request, ServerCallContext context)
    {
        // The endpoint change is described by one mapped Contracts.OpcUaSetDriverEndpointQuery,
        // and the empty reply is sent only after the service has finished.
        await service.SetOpcUaDriverEndpointAsync(mapper.Map<Contracts.OpcUaSetDriverEndpointQuery>(request.Query), context.CancellationToken);
        return new VoidResponse();
    }
}
