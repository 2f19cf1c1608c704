/*
 * Registers the driver service's remote calls with a gRPC service binder. BindService makes one
 * AddMethod call per operation, 47 in all, and each one is unary, taking one request message and
 * returning one response. Each call pairs a static method descriptor of the DriverService class
 * with the matching handler on a DriverServiceBase object. When no implementation object is
 * passed, every descriptor is still added, but with a null handler. The warnings disabled here
 * stay off to the end of the file, because nothing restores them.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
  public static partial class DriverService
  {
    /// <summary>Register service method with a service binder with or without implementation. Useful when customizing the service binding logic.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, DriverServiceBase serviceImpl)
    {
      // The conditional is what makes a null serviceImpl legal. Building the delegate from
      // serviceImpl.GetDriverDescriptions on a null reference would throw, so the null test runs
      // first, and every later line repeats the same guard. The empty request type used here is
      // shared with GetDriverConfigurations and GetMachineStates, so adding a field to that
      // message changes the input of all three calls.
      serviceBinder.AddMethod(__Method_GetDriverDescriptions, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionArrayResponse>(serviceImpl.GetDriverDescriptions));
      // AddMethod takes the descriptor and the UnaryServerMethod delegate with the same request
      // and response type arguments. If __Method_GetDriverDescription and the handler disagree on
      // a message type, this line fails to compile instead of failing at run time. The id-based
      // request seen here is reused by five registrations in this method.
      serviceBinder.AddMethod(__Method_GetDriverDescription, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionResponse>(serviceImpl.GetDriverDescription));
      // List and single lookups come in pairs. This plural call takes the empty request, while the
      // single form on the next line takes the id request, mirroring the description pair above.
      serviceBinder.AddMethod(__Method_GetDriverConfigurations, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationsResponse>(serviceImpl.GetDriverConfigurations));
      serviceBinder.AddMethod(__Method_GetDriverConfiguration, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationResponse>(serviceImpl.GetDriverConfiguration));
      // This is the first of ten registrations whose response type is VoidResponse. The others are
      // UninstallDriver, the three snapshot writes, UploadProgram, ReconfigureDriver,
      // ChangeCommonDriverSettings, WriteVariableByUrl and SetOpcUaDriverEndpoint. Any change to
      // that message reaches all of those handlers at once.
      serviceBinder.AddMethod(__Method_DriverChangeEnableState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverChangeEnableStateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.DriverChangeEnableState));
      // InstallDriver has a response type of its own, while UninstallDriver on the next line
      // answers with the shared VoidResponse. A result returned from installing therefore has no
      // counterpart on uninstall.
      serviceBinder.AddMethod(__Method_InstallDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverResponse>(serviceImpl.InstallDriver));
      serviceBinder.AddMethod(__Method_UninstallDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUninstallDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.UninstallDriver));
      // This line and the next two register the snapshot write calls, each with its own request
      // type and all answering with VoidResponse. Reading snapshot configuration is registered
      // separately below.
      serviceBinder.AddMethod(__Method_AddDriverSnapshot, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceAddDriverSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.AddDriverSnapshot));
      serviceBinder.AddMethod(__Method_UpdateSnapshot, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpdateSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.UpdateSnapshot));
      serviceBinder.AddMethod(__Method_RemoveDriverSnapshot, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceRemoveDriverSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.RemoveDriverSnapshot));
      // The single snapshot read has its own request type. The plural form on the next line reuses
      // the id request instead, so it is keyed the same way as the driver lookups rather than by a
      // snapshot request.
      serviceBinder.AddMethod(__Method_GetDriverSnapshotConfiguration, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationResponse>(serviceImpl.GetDriverSnapshotConfiguration));
      serviceBinder.AddMethod(__Method_GetDriverSnapshotConfigurations, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationsResponse>(serviceImpl.GetDriverSnapshotConfigurations));
      // Browse and BrowsePrograms further down are separate registrations with distinct request
      // and response types. Editing one pair of messages leaves the other handler's signature
      // unchanged.
      serviceBinder.AddMethod(__Method_Browse, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseResponse>(serviceImpl.Browse));
      // GetPortNames and GetAvailableOpcServerUrls each have a dedicated request type, unlike the
      // list calls that share the empty request. Their inputs can therefore grow without affecting
      // any other call.
      serviceBinder.AddMethod(__Method_GetPortNames, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesResponse>(serviceImpl.GetPortNames));
      serviceBinder.AddMethod(__Method_GetAvailableOpcServerUrls, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsResponse>(serviceImpl.GetAvailableOpcServerUrls));
      // GetMachineState takes its own request, while GetMachineStates on the next line falls back
      // to the shared empty request.
      serviceBinder.AddMethod(__Method_GetMachineState, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateResponse>(serviceImpl.GetMachineState));
      serviceBinder.AddMethod(__Method_GetMachineStates, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStatesResponse>(serviceImpl.GetMachineStates));
      serviceBinder.AddMethod(__Method_GetDriverInfo, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoResponse>(serviceImpl.GetDriverInfo));
      // The program calls registered from here through DownloadProgram each use request types of
      // their own. Their response types differ, though: UploadProgram answers with VoidResponse,
      // and the other three have dedicated responses.
      serviceBinder.AddMethod(__Method_BrowsePrograms, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsResponse>(serviceImpl.BrowsePrograms));
      serviceBinder.AddMethod(__Method_SelectProgram, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramResponse>(serviceImpl.SelectProgram));
      serviceBinder.AddMethod(__Method_UploadProgram, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUploadProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.UploadProgram));
      serviceBinder.AddMethod(__Method_DownloadProgram, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramResponse>(serviceImpl.DownloadProgram));
      // CaptureScreen, IsSupports, GetCapabilities and GetDorsanexServerVersion each pair a
      // dedicated request with a dedicated response, so none of them shares a message with another
      // registration.
      serviceBinder.AddMethod(__Method_CaptureScreen, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenResponse>(serviceImpl.CaptureScreen));
      serviceBinder.AddMethod(__Method_IsSupports, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsResponse>(serviceImpl.IsSupports));
      serviceBinder.AddMethod(__Method_GetCapabilities, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesResponse>(serviceImpl.GetCapabilities));
      serviceBinder.AddMethod(__Method_GetDorsanexServerVersion, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionResponse>(serviceImpl.GetDorsanexServerVersion));
      // ReconfigureDriver and ChangeCommonDriverSettings both change state and answer with
      // VoidResponse, unlike PingDriverMachine after them, which returns its own response type.
      serviceBinder.AddMethod(__Method_ReconfigureDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReconfigureDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.ReconfigureDriver));
      serviceBinder.AddMethod(__Method_ChangeCommonDriverSettings, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceChangeCommonDriverSettingsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.ChangeCommonDriverSettings));
      serviceBinder.AddMethod(__Method_PingDriverMachine, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineResponse>(serviceImpl.PingDriverMachine));
      serviceBinder.AddMethod(__Method_GetDriverLocalizationInfo, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoResponse>(serviceImpl.GetDriverLocalizationInfo));
      // WriteVariableByUrl is the only call in this list that names a variable write, and it
      // shares the VoidResponse answer of the other write calls.
      serviceBinder.AddMethod(__Method_WriteVariableByUrl, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceWriteVariableByUrlRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.WriteVariableByUrl));
      // The two endpoint lookups are separate registrations with distinct request and response
      // types. The ByUri variant does not reuse the plain variant's messages.
      serviceBinder.AddMethod(__Method_GetOpcUaEndpoints, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsResponse>(serviceImpl.GetOpcUaEndpoints));
      serviceBinder.AddMethod(__Method_GetOpcUaEndpointsByUri, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriResponse>(serviceImpl.GetOpcUaEndpointsByUri));
      serviceBinder.AddMethod(__Method_SetOpcUaDriverEndpoint, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSetOpcUaDriverEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.SetOpcUaDriverEndpoint));
      // Reading a node from a driver and reading a node from an endpoint, two lines below, use
      // different request and response types. Handlers for the two paths are therefore not
      // interchangeable even though their names are alike.
      serviceBinder.AddMethod(__Method_ReadOpcUaNodeFromDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverResponse>(serviceImpl.ReadOpcUaNodeFromDriver));
      serviceBinder.AddMethod(__Method_BrowseOpcUaFromEndpoint, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointResponse>(serviceImpl.BrowseOpcUaFromEndpoint));
      serviceBinder.AddMethod(__Method_ReadOpcUaNodeFromEndpoint, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointResponse>(serviceImpl.ReadOpcUaNodeFromEndpoint));
      // The handler and descriptor names contain Driver, but the request and response message
      // names do not. Searching by the handler name alone will not find the message types bound
      // here.
      serviceBinder.AddMethod(__Method_UpgradeOpcUaDriverLicense, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseResponse>(serviceImpl.UpgradeOpcUaDriverLicense));
      serviceBinder.AddMethod(__Method_GetOpcUaDriverLicenseInfo, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoResponse>(serviceImpl.GetOpcUaDriverLicenseInfo));
      serviceBinder.AddMethod(__Method_GetAvailableUserTokenPolicies, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesResponse>(serviceImpl.GetAvailableUserTokenPolicies));
      serviceBinder.AddMethod(__Method_GetPathToNodeFromOpcUaDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverResponse>(serviceImpl.GetPathToNodeFromOpcUaDriver));
      // This call and the next share both their request and response types, so only the descriptor
      // tells them apart. Swapping the two handler names across these lines would still compile,
      // and download requests would silently reach the upload handler.
      serviceBinder.AddMethod(__Method_GetOpcUaProgramDownloadFields, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse>(serviceImpl.GetOpcUaProgramDownloadFields));
      serviceBinder.AddMethod(__Method_GetOpcUaProgramUploadFields, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse>(serviceImpl.GetOpcUaProgramUploadFields));
      // This line and the three after it all answer with the same device configuration response,
      // but each takes a distinct request type. The variants differ by multi-instance and
      // from-driver, so a change to the shared response message reaches all four handlers.
      serviceBinder.AddMethod(__Method_GetOpcUaDeviceConfiguration, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(serviceImpl.GetOpcUaDeviceConfiguration));
      serviceBinder.AddMethod(__Method_GetOpcUaMultiInstanceDeviceConfiguration, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(serviceImpl.GetOpcUaMultiInstanceDeviceConfiguration));
      serviceBinder.AddMethod(__Method_GetOpcUaDeviceConfigurationFromDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(serviceImpl.GetOpcUaDeviceConfigurationFromDriver));
      // Once this last AddMethod returns, every descriptor has been handed to the binder.
      // BindService keeps no state of its own, so calling it again with the same binder adds each
      // descriptor a second time, and how that is handled is up to the binder.
      serviceBinder.AddMethod(__Method_GetOpcUaMultiInstanceDeviceConfigurationFromDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(serviceImpl.GetOpcUaMultiInstanceDeviceConfigurationFromDriver));
    }

  }
}
#endregion
