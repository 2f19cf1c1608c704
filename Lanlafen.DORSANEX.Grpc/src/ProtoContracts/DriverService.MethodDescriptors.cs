/*
 * Builds the wire-level contract of the DriverService RPC interface. It holds one protobuf
 * marshaller per message type and one unary method descriptor per RPC, each in a private static
 * readonly field of the partial DriverService class. Each marshaller pairs
 * __Helper_SerializeMessage with a lambda that hands the matching type's static Parser to
 * __Helper_DeserializeMessage. Each descriptor binds a route name under the shared __ServiceName
 * to one request marshaller and one response marshaller. Static initializers run top to bottom
 * within this file, so the service name and every marshaller must stay above the descriptors that
 * read them. Several message types serve many routes, so editing one marshaller changes every RPC
 * that names it.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
  public static partial class DriverService
  {
/// <summary>
/// Every descriptor below uses this as the first segment of its route. Method joins it as "/" +
/// service + "/" + name, so GetDriverDescriptions is reached at
/// "/DriverService/GetDriverDescriptions". The value carries no package prefix, so the path has no
/// dotted part, and client and server must both use this exact string for calls to meet. It sits
/// above every descriptor because C# runs static field initializers of one class part in textual
/// order; a descriptor placed earlier would capture null here.
/// </summary>
private static readonly string __ServiceName = "DriverService";

    /// <summary>
    /// Every marshaller in this block has the same shape. grpc::Marshallers.Create takes
    /// __Helper_SerializeMessage to turn an outgoing message into bytes. It also takes a lambda
    /// that receives the deserialization context and forwards it, with the target type's static
    /// protobuf Parser, to __Helper_DeserializeMessage. This one is the request side of three
    /// routes: GetDriverDescriptions, GetDriverConfigurations and GetMachineStates. A change to
    /// DriverServiceEmptyRequest therefore reaches all three calls at once.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest> __Marshaller_DriverServiceEmptyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest.Parser));
    /// <summary>
    /// Protobuf bytes name no message type, so the Parser picked in this lambda alone decides how
    /// the reply bytes are read. The reply of GetDriverDescriptions is always parsed as
    /// DriverServiceDriverDescriptionArrayResponse. If a descriptor were paired with a marshaller
    /// of the wrong type, fields could be read under the wrong meaning rather than being rejected
    /// by a type check.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionArrayResponse> __Marshaller_DriverServiceDriverDescriptionArrayResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionArrayResponse.Parser));
    /// <summary>
    /// The most widely shared request marshaller in this class. It feeds five routes:
    /// GetDriverDescription, GetDriverConfiguration, GetDriverSnapshotConfigurations,
    /// GetOpcUaProgramDownloadFields and GetOpcUaProgramUploadFields. Adding or renumbering a field
    /// in DriverServiceDriverIdRequest changes the request of all five at the same time, and every
    /// server handler behind them must accept the new layout.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest> __Marshaller_DriverServiceDriverIdRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest.Parser));
    /// <summary>
    /// Reply side of GetDriverDescription, the single-driver route keyed by
    /// DriverServiceDriverIdRequest. It is distinct from the array reply above, which serves the
    /// plural route with an empty request, so the two description routes never share a response
    /// marshaller.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionResponse> __Marshaller_DriverServiceDriverDescriptionResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionResponse.Parser));
    /// <summary>
    /// Reply of GetDriverConfigurations, the plural route that takes the empty request. Its type
    /// name differs from the next field's by a single "s", so check which one a descriptor names
    /// when editing either route.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationsResponse> __Marshaller_DriverServiceGetDriverConfigurationsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationsResponse.Parser));
    /// <summary>
    /// Reply of GetDriverConfiguration, the singular route keyed by DriverServiceDriverIdRequest.
    /// Swapping this marshaller with the plural one above would make each route parse the other's
    /// bytes without any compile error, because both are plain Marshaller fields of message types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationResponse> __Marshaller_DriverServiceGetDriverConfigurationResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationResponse.Parser));
    /// <summary>
    /// Request of DriverChangeEnableState, whose reply is the shared VoidResponse. Any outcome the
    /// call has to report back cannot travel in the reply body, since that message is shared with
    /// nine other routes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverChangeEnableStateRequest> __Marshaller_DriverServiceDriverChangeEnableStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverChangeEnableStateRequest.Parser));
    /// <summary>
    /// The reply marshaller of ten routes: DriverChangeEnableState, UninstallDriver,
    /// AddDriverSnapshot, UpdateSnapshot, RemoveDriverSnapshot, UploadProgram, ReconfigureDriver,
    /// ChangeCommonDriverSettings, WriteVariableByUrl and SetOpcUaDriverEndpoint. Unlike most types
    /// here, VoidResponse carries no DriverService prefix. A field added to it appears in the reply
    /// of all ten.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Marshaller_VoidResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse.Parser));
    /// <summary>
    /// Request of InstallDriver. It has its own marshaller although UninstallDriver uses a separate
    /// request type, so install and uninstall payloads can change independently.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverRequest> __Marshaller_DriverServiceInstallDriverRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverRequest.Parser));
    /// <summary>
    /// Reply of InstallDriver. Install has a dedicated response type, while UninstallDriver answers
    /// with the shared VoidResponse, so only install can return data in its reply body.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverResponse> __Marshaller_DriverServiceInstallDriverResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverResponse.Parser));
    /// <summary>
    /// Request of UninstallDriver. It is kept separate from DriverServiceDriverIdRequest even
    /// though other per-driver routes share that type, so this payload's fields do not follow
    /// changes to the shared id request.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUninstallDriverRequest> __Marshaller_DriverServiceUninstallDriverRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUninstallDriverRequest.Parser));
    /// <summary>
    /// Request of AddDriverSnapshot, which replies with VoidResponse. The three snapshot write
    /// routes (add, update, remove) each have their own request type but share the empty reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceAddDriverSnapshotRequest> __Marshaller_DriverServiceAddDriverSnapshotRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceAddDriverSnapshotRequest.Parser));
    /// <summary>
    /// Request of the UpdateSnapshot route. Unlike the add and remove routes, both the type name
    /// and the route string lack the word "Driver", so searches for "DriverSnapshot" will not find
    /// this call.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpdateSnapshotRequest> __Marshaller_DriverServiceUpdateSnapshotRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpdateSnapshotRequest.Parser));
    /// <summary>
    /// Request of RemoveDriverSnapshot, the last of the three snapshot write routes. Like the other
    /// two it replies with VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceRemoveDriverSnapshotRequest> __Marshaller_DriverServiceRemoveDriverSnapshotRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceRemoveDriverSnapshotRequest.Parser));
    /// <summary>
    /// Request of GetDriverSnapshotConfiguration, the singular snapshot read. The plural read
    /// GetDriverSnapshotConfigurations has no matching plural request type; it takes
    /// DriverServiceDriverIdRequest instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationRequest> __Marshaller_DriverServiceGetDriverSnapshotConfigurationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationRequest.Parser));
    /// <summary>
    /// Reply of GetDriverSnapshotConfiguration. It pairs only with the request above, so that route
    /// is the only user of this marshaller.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationResponse> __Marshaller_DriverServiceGetDriverSnapshotConfigurationResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationResponse.Parser));
    /// <summary>
    /// Reply of GetDriverSnapshotConfigurations. Its request side is the shared
    /// DriverServiceDriverIdRequest, so this is the only marshaller of that route that belongs to
    /// it alone.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationsResponse> __Marshaller_DriverServiceGetDriverSnapshotConfigurationsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationsResponse.Parser));
    /// <summary>
    /// Request of the Browse route. It is separate from BrowseProgramsRequest and
    /// BrowseOpcUaFromEndpointRequest, so the three browse routes share no request layout.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseRequest> __Marshaller_DriverServiceBrowseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseRequest.Parser));
    /// <summary>
    /// Reply of Browse. Like its request, it is used by that one route only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseResponse> __Marshaller_DriverServiceBrowseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseResponse.Parser));
    /// <summary>
    /// Request of GetPortNames. It has its own type even though the call may need few inputs, so
    /// inputs can later be added without touching DriverServiceEmptyRequest and its three routes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesRequest> __Marshaller_DriverServiceGetPortNamesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesRequest.Parser));
    /// <summary>
    /// Reply of GetPortNames, paired only with the request marshaller above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesResponse> __Marshaller_DriverServiceGetPortNamesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesResponse.Parser));
    /// <summary>
    /// Request of GetAvailableOpcServerUrls, a route with its own request and response types that
    /// shares neither with the other OPC routes below.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsRequest> __Marshaller_DriverServiceGetAvailableOpcServerUrlsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsRequest.Parser));
    /// <summary>
    /// Reply of GetAvailableOpcServerUrls. This is the only descriptor that names this marshaller.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsResponse> __Marshaller_DriverServiceGetAvailableOpcServerUrlsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsResponse.Parser));
    /// <summary>
    /// Request of GetMachineState, the singular machine-state read. The plural route
    /// GetMachineStates takes the shared empty request rather than a plural form of this type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateRequest> __Marshaller_DriverServiceGetMachineStateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateRequest.Parser));
    /// <summary>
    /// Reply of GetMachineState. It is a different type from the plural reply below, so the single
    /// and all-machines reads can diverge in shape.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateResponse> __Marshaller_DriverServiceGetMachineStateResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateResponse.Parser));
    /// <summary>
    /// Reply of GetMachineStates, whose request is DriverServiceEmptyRequest. That makes it one of
    /// three routes whose input is the same empty message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStatesResponse> __Marshaller_DriverServiceGetMachineStatesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStatesResponse.Parser));
    /// <summary>
    /// Request of GetDriverInfo. It does not use DriverServiceDriverIdRequest even though other
    /// per-driver reads do, so its fields are defined only by DriverServiceGetDriverInfoRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoRequest> __Marshaller_DriverServiceGetDriverInfoRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoRequest.Parser));
    /// <summary>
    /// Reply of GetDriverInfo, used by that route only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoResponse> __Marshaller_DriverServiceGetDriverInfoResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoResponse.Parser));
    /// <summary>
    /// Request of BrowsePrograms, one of the program routes (browse, select, upload, download),
    /// each of which has a dedicated request type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsRequest> __Marshaller_DriverServiceBrowseProgramsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsRequest.Parser));
    /// <summary>
    /// Reply of BrowsePrograms, paired only with the request above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsResponse> __Marshaller_DriverServiceBrowseProgramsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsResponse.Parser));
    /// <summary>
    /// Request of SelectProgram. Select has its own reply type below, unlike UploadProgram, which
    /// replies with VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramRequest> __Marshaller_DriverServiceSelectProgramRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramRequest.Parser));
    /// <summary>
    /// Reply of SelectProgram, used by that route only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramResponse> __Marshaller_DriverServiceSelectProgramResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramResponse.Parser));
    /// <summary>
    /// Request of UploadProgram. There is no UploadProgramResponse marshaller: this route answers
    /// with VoidResponse. Download, by contrast, has a dedicated reply, so only download returns a
    /// payload.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUploadProgramRequest> __Marshaller_DriverServiceUploadProgramRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUploadProgramRequest.Parser));
    /// <summary>
    /// Request of DownloadProgram. It is distinct from the upload request above, so the two
    /// transfer directions take separate inputs.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramRequest> __Marshaller_DriverServiceDownloadProgramRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramRequest.Parser));
    /// <summary>
    /// Reply of DownloadProgram. It is the program route's only transfer-direction reply that is
    /// not VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramResponse> __Marshaller_DriverServiceDownloadProgramResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramResponse.Parser));
    /// <summary>
    /// Request of CaptureScreen, a route with a dedicated request and reply pair.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenRequest> __Marshaller_DriverServiceCaptureScreenRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenRequest.Parser));
    /// <summary>
    /// Reply of CaptureScreen. Because the call is unary, the whole reply travels as one message;
    /// nothing here splits it into a stream of chunks.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenResponse> __Marshaller_DriverServiceCaptureScreenResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenResponse.Parser));
    /// <summary>
    /// Request of the IsSupports route. The route string keeps the name "IsSupports" exactly, and
    /// both ends must match it letter for letter.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsRequest> __Marshaller_DriverServiceIsSupportsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsRequest.Parser));
    /// <summary>
    /// Reply of IsSupports, used by that route alone.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsResponse> __Marshaller_DriverServiceIsSupportsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsResponse.Parser));
    /// <summary>
    /// Request of GetCapabilities. It is separate from IsSupports, so the two routes share no
    /// message type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesRequest> __Marshaller_DriverServiceGetCapabilitiesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesRequest.Parser));
    /// <summary>
    /// Reply of GetCapabilities, paired only with the request above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesResponse> __Marshaller_DriverServiceGetCapabilitiesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesResponse.Parser));
    /// <summary>
    /// Request of GetDorsanexServerVersion, a route with its own request type rather than the
    /// shared empty request.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionRequest> __Marshaller_DriverServiceGetDorsanexServerVersionRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionRequest.Parser));
    /// <summary>
    /// Reply of GetDorsanexServerVersion, used by that route only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionResponse> __Marshaller_DriverServiceGetDorsanexServerVersionResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionResponse.Parser));
    /// <summary>
    /// Request of ReconfigureDriver, which replies with VoidResponse. Any result of reconfiguring
    /// cannot be carried in the reply body.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReconfigureDriverRequest> __Marshaller_DriverServiceReconfigureDriverRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReconfigureDriverRequest.Parser));
    /// <summary>
    /// Request of ChangeCommonDriverSettings, which also replies with VoidResponse. It is one of
    /// the ten routes that share that reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceChangeCommonDriverSettingsRequest> __Marshaller_DriverServiceChangeCommonDriverSettingsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceChangeCommonDriverSettingsRequest.Parser));
    /// <summary>
    /// Request of PingDriverMachine. The ping route has a dedicated reply below, so, unlike the
    /// void routes, it can return data.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineRequest> __Marshaller_DriverServicePingDriverMachineRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineRequest.Parser));
    /// <summary>
    /// Reply of PingDriverMachine, paired only with the request above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineResponse> __Marshaller_DriverServicePingDriverMachineResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineResponse.Parser));
    /// <summary>
    /// Request of GetDriverLocalizationInfo, a route with a dedicated request and reply pair.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoRequest> __Marshaller_DriverServiceGetDriverLocalizationInfoRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoRequest.Parser));
    /// <summary>
    /// Reply of GetDriverLocalizationInfo, used by that route only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoResponse> __Marshaller_DriverServiceGetDriverLocalizationInfoResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoResponse.Parser));
    /// <summary>
    /// Request of WriteVariableByUrl, which replies with VoidResponse. No value is returned in the
    /// reply body after the write.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceWriteVariableByUrlRequest> __Marshaller_DriverServiceWriteVariableByUrlRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceWriteVariableByUrlRequest.Parser));
    /// <summary>
    /// Request of GetOpcUaEndpoints. It is separate from the by-URI variant below, so the two
    /// endpoint lookups take different inputs.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsRequest> __Marshaller_DriverServiceGetOpcUaEndpointsRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsRequest.Parser));
    /// <summary>
    /// Reply of GetOpcUaEndpoints. It is a different type from the by-URI reply, so the two lookups
    /// do not share a reply layout.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsResponse> __Marshaller_DriverServiceGetOpcUaEndpointsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsResponse.Parser));
    /// <summary>
    /// Request of GetOpcUaEndpointsByUri, the second endpoint lookup route.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriRequest> __Marshaller_DriverServiceGetOpcUaEndpointsByUriRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriRequest.Parser));
    /// <summary>
    /// Reply of GetOpcUaEndpointsByUri, used by that route only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriResponse> __Marshaller_DriverServiceGetOpcUaEndpointsByUriResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriResponse.Parser));
    /// <summary>
    /// Request of SetOpcUaDriverEndpoint, the only OPC UA route here that replies with
    /// VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSetOpcUaDriverEndpointRequest> __Marshaller_DriverServiceSetOpcUaDriverEndpointRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSetOpcUaDriverEndpointRequest.Parser));
    /// <summary>
    /// Request of ReadOpcUaNodeFromDriver. The FromDriver and FromEndpoint read routes use separate
    /// request types, so their inputs differ.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverRequest> __Marshaller_DriverServiceReadOpcUaNodeFromDriverRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverRequest.Parser));
    /// <summary>
    /// Reply of ReadOpcUaNodeFromDriver. It is distinct from the FromEndpoint reply further down.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverResponse> __Marshaller_DriverServiceReadOpcUaNodeFromDriverResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverResponse.Parser));
    /// <summary>
    /// Request of BrowseOpcUaFromEndpoint. There is no matching FromDriver browse route in this
    /// class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointRequest> __Marshaller_DriverServiceBrowseOpcUaFromEndpointRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointRequest.Parser));
    /// <summary>
    /// Reply of BrowseOpcUaFromEndpoint, paired only with the request above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointResponse> __Marshaller_DriverServiceBrowseOpcUaFromEndpointResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointResponse.Parser));
    /// <summary>
    /// Request of ReadOpcUaNodeFromEndpoint, the endpoint-side counterpart of the FromDriver read.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointRequest> __Marshaller_DriverServiceReadOpcUaNodeFromEndpointRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointRequest.Parser));
    /// <summary>
    /// Reply of ReadOpcUaNodeFromEndpoint, used by that route alone.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointResponse> __Marshaller_DriverServiceReadOpcUaNodeFromEndpointResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointResponse.Parser));
    /// <summary>
    /// Request of the route named "UpgradeOpcUaDriverLicense". The type name lacks the word
    /// "Driver" that the route string has, so a search by route name will not find this marshaller.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseRequest> __Marshaller_DriverServiceUpgradeOpcUaLicenseRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseRequest.Parser));
    /// <summary>
    /// Reply of UpgradeOpcUaDriverLicense. Like its request, the type name omits "Driver".
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseResponse> __Marshaller_DriverServiceUpgradeOpcUaLicenseResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseResponse.Parser));
    /// <summary>
    /// Request of the route named "GetOpcUaDriverLicenseInfo". As with the upgrade route, the
    /// message type name drops "Driver".
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoRequest> __Marshaller_DriverServiceGetOpcUaLicenseInfoRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoRequest.Parser));
    /// <summary>
    /// Reply of GetOpcUaDriverLicenseInfo, used by that route only.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoResponse> __Marshaller_DriverServiceGetOpcUaLicenseInfoResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoResponse.Parser));
    /// <summary>
    /// Request of GetAvailableUserTokenPolicies, a route with its own request and reply types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesRequest> __Marshaller_DriverServiceGetAvailableUserTokenPoliciesRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesRequest.Parser));
    /// <summary>
    /// Reply of GetAvailableUserTokenPolicies, paired only with the request above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesResponse> __Marshaller_DriverServiceGetAvailableUserTokenPoliciesResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesResponse.Parser));
    /// <summary>
    /// Request of GetPathToNodeFromOpcUaDriver.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverRequest> __Marshaller_DriverServiceGetPathToNodeFromOpcUaDriverRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverRequest.Parser));
    /// <summary>
    /// Reply of GetPathToNodeFromOpcUaDriver, used by that route alone.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverResponse> __Marshaller_DriverServiceGetPathToNodeFromOpcUaDriverResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverResponse.Parser));
    /// <summary>
    /// Reply shared by GetOpcUaProgramDownloadFields and GetOpcUaProgramUploadFields, both of which
    /// take DriverServiceDriverIdRequest. The download and upload field routes therefore have
    /// identical request and reply types and differ only in route string. Like VoidResponse, this
    /// type has no DriverService prefix.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse> __Marshaller_OpcUaDriverNcTransferFieldsResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse.Parser));
    /// <summary>
    /// Request of GetOpcUaDeviceConfiguration. It is the first of four device-configuration routes,
    /// each with its own request type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequest> __Marshaller_DriverServiceGetOpcUaDeviceConfigurationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequest.Parser));
    /// <summary>
    /// Reply shared by all four device-configuration routes: GetOpcUaDeviceConfiguration,
    /// GetOpcUaMultiInstanceDeviceConfiguration, GetOpcUaDeviceConfigurationFromDriver and
    /// GetOpcUaMultiInstanceDeviceConfigurationFromDriver. There is no separate multi-instance
    /// reply type. A field change here alters the reply of all four.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse> __Marshaller_DriverServiceGetOpcUaDeviceConfigurationResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse.Parser));
    /// <summary>
    /// Request of GetOpcUaMultiInstanceDeviceConfiguration. Its reply is the shared single-device
    /// configuration response above, not a multi-instance type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest> __Marshaller_DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest.Parser));
    /// <summary>
    /// Request of GetOpcUaDeviceConfigurationFromDriver. In this type name the "FromDriver" suffix
    /// comes after "Request", while in the route string it ends the name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver> __Marshaller_DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver.Parser));
    /// <summary>
    /// Request of GetOpcUaMultiInstanceDeviceConfigurationFromDriver, the fourth user of the shared
    /// device-configuration reply. This is the last marshaller, so every marshaller is initialized
    /// before the first descriptor below reads one.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver> __Marshaller_DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver.Parser));

    /// <summary>
    /// Each descriptor below takes five arguments: MethodType.Unary, meaning one request and one
    /// reply message per call with no streaming; __ServiceName; the route string; the request
    /// marshaller; and the reply marshaller. Only the route string goes on the wire. Renaming
    /// __Method_GetDriverDescriptions is therefore a local change, while editing
    /// "GetDriverDescriptions" breaks calls to any server still using the old name. This route maps
    /// the shared empty request to the description array.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionArrayResponse> __Method_GetDriverDescriptions = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionArrayResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverDescriptions",
        __Marshaller_DriverServiceEmptyRequest,
        __Marshaller_DriverServiceDriverDescriptionArrayResponse);

    /// <summary>
    /// "/DriverService/GetDriverDescription" differs from the plural route above only by the final
    /// "s". A typo in either string silently reaches the other RPC, whose reply would then be
    /// parsed with this route's marshaller. The request is the shared driver-id message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionResponse> __Method_GetDriverDescription = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverDescriptionResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverDescription",
        __Marshaller_DriverServiceDriverIdRequest,
        __Marshaller_DriverServiceDriverDescriptionResponse);

    /// <summary>
    /// Plural configuration read. It sends the shared empty request, so callers pass no selection,
    /// and receives DriverServiceGetDriverConfigurationsResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationsResponse> __Method_GetDriverConfigurations = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverConfigurations",
        __Marshaller_DriverServiceEmptyRequest,
        __Marshaller_DriverServiceGetDriverConfigurationsResponse);

    /// <summary>
    /// Singular configuration read keyed by the shared driver-id request. Its reply marshaller is
    /// the singular configuration response, not the plural one above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationResponse> __Method_GetDriverConfiguration = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverConfigurationResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverConfiguration",
        __Marshaller_DriverServiceDriverIdRequest,
        __Marshaller_DriverServiceGetDriverConfigurationResponse);

    /// <summary>
    /// Route "DriverChangeEnableState" with an empty VoidResponse reply. A completed call signals
    /// success only through the call status, not through the reply body.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverChangeEnableStateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_DriverChangeEnableState = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverChangeEnableStateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DriverChangeEnableState",
        __Marshaller_DriverServiceDriverChangeEnableStateRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// InstallDriver pairs its dedicated request and reply marshallers. It is the only
    /// install/uninstall route whose reply can carry data.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverResponse> __Method_InstallDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceInstallDriverResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "InstallDriver",
        __Marshaller_DriverServiceInstallDriverRequest,
        __Marshaller_DriverServiceInstallDriverResponse);

    /// <summary>
    /// UninstallDriver replies with VoidResponse. The request type is dedicated rather than the
    /// shared driver-id message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUninstallDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_UninstallDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUninstallDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UninstallDriver",
        __Marshaller_DriverServiceUninstallDriverRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// First of three snapshot write routes, all replying with VoidResponse. The route string is
    /// "AddDriverSnapshot".
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceAddDriverSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_AddDriverSnapshot = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceAddDriverSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddDriverSnapshot",
        __Marshaller_DriverServiceAddDriverSnapshotRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// The route string is "UpdateSnapshot", without "Driver", unlike its add and remove siblings.
    /// A server must register this exact shorter name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpdateSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_UpdateSnapshot = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpdateSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateSnapshot",
        __Marshaller_DriverServiceUpdateSnapshotRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// Route "RemoveDriverSnapshot", the third snapshot write. Its reply is VoidResponse like the
    /// other two.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceRemoveDriverSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_RemoveDriverSnapshot = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceRemoveDriverSnapshotRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveDriverSnapshot",
        __Marshaller_DriverServiceRemoveDriverSnapshotRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// Singular snapshot configuration read with its own request and reply marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationResponse> __Method_GetDriverSnapshotConfiguration = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverSnapshotConfiguration",
        __Marshaller_DriverServiceGetDriverSnapshotConfigurationRequest,
        __Marshaller_DriverServiceGetDriverSnapshotConfigurationResponse);

    /// <summary>
    /// Plural snapshot read. It reuses the shared driver-id request, so its input has the same
    /// layout as GetDriverDescription's, and replies with the plural snapshot configurations
    /// message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationsResponse> __Method_GetDriverSnapshotConfigurations = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverSnapshotConfigurationsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverSnapshotConfigurations",
        __Marshaller_DriverServiceDriverIdRequest,
        __Marshaller_DriverServiceGetDriverSnapshotConfigurationsResponse);

    /// <summary>
    /// Route "Browse" with its dedicated request and reply pair. It is unrelated in message types
    /// to BrowsePrograms and BrowseOpcUaFromEndpoint.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseResponse> __Method_Browse = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Browse",
        __Marshaller_DriverServiceBrowseRequest,
        __Marshaller_DriverServiceBrowseResponse);

    /// <summary>
    /// Route "GetPortNames", unary, with its own request and reply marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesResponse> __Method_GetPortNames = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPortNamesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetPortNames",
        __Marshaller_DriverServiceGetPortNamesRequest,
        __Marshaller_DriverServiceGetPortNamesResponse);

    /// <summary>
    /// Route "GetAvailableOpcServerUrls", unary, pairing its dedicated request and reply types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsResponse> __Method_GetAvailableOpcServerUrls = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableOpcServerUrlsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetAvailableOpcServerUrls",
        __Marshaller_DriverServiceGetAvailableOpcServerUrlsRequest,
        __Marshaller_DriverServiceGetAvailableOpcServerUrlsResponse);

    /// <summary>
    /// Singular machine-state read with a dedicated request. Compare GetMachineStates just below,
    /// which sends the empty message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateResponse> __Method_GetMachineState = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetMachineState",
        __Marshaller_DriverServiceGetMachineStateRequest,
        __Marshaller_DriverServiceGetMachineStateResponse);

    /// <summary>
    /// Plural machine-state read. The shared empty request means callers pass no filter, and the
    /// reply marshaller is the plural machine states response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStatesResponse> __Method_GetMachineStates = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceEmptyRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetMachineStatesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetMachineStates",
        __Marshaller_DriverServiceEmptyRequest,
        __Marshaller_DriverServiceGetMachineStatesResponse);

    /// <summary>
    /// Route "GetDriverInfo", with a dedicated request rather than the shared driver-id message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoResponse> __Method_GetDriverInfo = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverInfoResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverInfo",
        __Marshaller_DriverServiceGetDriverInfoRequest,
        __Marshaller_DriverServiceGetDriverInfoResponse);

    /// <summary>
    /// Route "BrowsePrograms", the first of four program routes, each with its own request type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsResponse> __Method_BrowsePrograms = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseProgramsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BrowsePrograms",
        __Marshaller_DriverServiceBrowseProgramsRequest,
        __Marshaller_DriverServiceBrowseProgramsResponse);

    /// <summary>
    /// Route "SelectProgram", which returns a dedicated reply rather than VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramResponse> __Method_SelectProgram = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSelectProgramResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SelectProgram",
        __Marshaller_DriverServiceSelectProgramRequest,
        __Marshaller_DriverServiceSelectProgramResponse);

    /// <summary>
    /// Route "UploadProgram" replies with VoidResponse. Whatever the upload produces cannot travel
    /// in the reply body.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUploadProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_UploadProgram = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUploadProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UploadProgram",
        __Marshaller_DriverServiceUploadProgramRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// Route "DownloadProgram" returns a dedicated reply. Being unary, the whole reply arrives as
    /// one message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramResponse> __Method_DownloadProgram = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDownloadProgramResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DownloadProgram",
        __Marshaller_DriverServiceDownloadProgramRequest,
        __Marshaller_DriverServiceDownloadProgramResponse);

    /// <summary>
    /// Route "CaptureScreen", unary, with its dedicated request and reply marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenResponse> __Method_CaptureScreen = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceCaptureScreenResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CaptureScreen",
        __Marshaller_DriverServiceCaptureScreenRequest,
        __Marshaller_DriverServiceCaptureScreenResponse);

    /// <summary>
    /// Route "IsSupports", paired with its own request and reply. The string must keep this exact
    /// spelling to match the server.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsResponse> __Method_IsSupports = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceIsSupportsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "IsSupports",
        __Marshaller_DriverServiceIsSupportsRequest,
        __Marshaller_DriverServiceIsSupportsResponse);

    /// <summary>
    /// Route "GetCapabilities", separate in both message types from IsSupports.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesResponse> __Method_GetCapabilities = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetCapabilitiesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetCapabilities",
        __Marshaller_DriverServiceGetCapabilitiesRequest,
        __Marshaller_DriverServiceGetCapabilitiesResponse);

    /// <summary>
    /// Route "GetDorsanexServerVersion", with dedicated request and reply types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionResponse> __Method_GetDorsanexServerVersion = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDorsanexServerVersionResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDorsanexServerVersion",
        __Marshaller_DriverServiceGetDorsanexServerVersionRequest,
        __Marshaller_DriverServiceGetDorsanexServerVersionResponse);

    /// <summary>
    /// Route "ReconfigureDriver", whose reply is the shared VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReconfigureDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_ReconfigureDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReconfigureDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ReconfigureDriver",
        __Marshaller_DriverServiceReconfigureDriverRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// Route "ChangeCommonDriverSettings", also replying with VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceChangeCommonDriverSettingsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_ChangeCommonDriverSettings = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceChangeCommonDriverSettingsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ChangeCommonDriverSettings",
        __Marshaller_DriverServiceChangeCommonDriverSettingsRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// Route "PingDriverMachine", with its own reply type rather than the void reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineResponse> __Method_PingDriverMachine = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServicePingDriverMachineResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "PingDriverMachine",
        __Marshaller_DriverServicePingDriverMachineRequest,
        __Marshaller_DriverServicePingDriverMachineResponse);

    /// <summary>
    /// Route "GetDriverLocalizationInfo", pairing its dedicated request and reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoResponse> __Method_GetDriverLocalizationInfo = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetDriverLocalizationInfoResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDriverLocalizationInfo",
        __Marshaller_DriverServiceGetDriverLocalizationInfoRequest,
        __Marshaller_DriverServiceGetDriverLocalizationInfoResponse);

    /// <summary>
    /// Route "WriteVariableByUrl", which replies with VoidResponse. A caller that needs the written
    /// value must read it through another route.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceWriteVariableByUrlRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_WriteVariableByUrl = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceWriteVariableByUrlRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "WriteVariableByUrl",
        __Marshaller_DriverServiceWriteVariableByUrlRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// Route "GetOpcUaEndpoints", the first of two endpoint lookups, each with its own types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsResponse> __Method_GetOpcUaEndpoints = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaEndpoints",
        __Marshaller_DriverServiceGetOpcUaEndpointsRequest,
        __Marshaller_DriverServiceGetOpcUaEndpointsResponse);

    /// <summary>
    /// Route "GetOpcUaEndpointsByUri", the second endpoint lookup, with separate request and reply
    /// types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriResponse> __Method_GetOpcUaEndpointsByUri = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaEndpointsByUriResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaEndpointsByUri",
        __Marshaller_DriverServiceGetOpcUaEndpointsByUriRequest,
        __Marshaller_DriverServiceGetOpcUaEndpointsByUriResponse);

    /// <summary>
    /// Route "SetOpcUaDriverEndpoint". It is the only OPC UA route in this class that replies with
    /// VoidResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSetOpcUaDriverEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_SetOpcUaDriverEndpoint = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceSetOpcUaDriverEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetOpcUaDriverEndpoint",
        __Marshaller_DriverServiceSetOpcUaDriverEndpointRequest,
        __Marshaller_VoidResponse);

    /// <summary>
    /// Route "ReadOpcUaNodeFromDriver", with its dedicated request and reply marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverResponse> __Method_ReadOpcUaNodeFromDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromDriverResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ReadOpcUaNodeFromDriver",
        __Marshaller_DriverServiceReadOpcUaNodeFromDriverRequest,
        __Marshaller_DriverServiceReadOpcUaNodeFromDriverResponse);

    /// <summary>
    /// Route "BrowseOpcUaFromEndpoint", pairing its own request and reply types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointResponse> __Method_BrowseOpcUaFromEndpoint = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceBrowseOpcUaFromEndpointResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BrowseOpcUaFromEndpoint",
        __Marshaller_DriverServiceBrowseOpcUaFromEndpointRequest,
        __Marshaller_DriverServiceBrowseOpcUaFromEndpointResponse);

    /// <summary>
    /// Route "ReadOpcUaNodeFromEndpoint". Its types differ from the FromDriver read above.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointResponse> __Method_ReadOpcUaNodeFromEndpoint = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceReadOpcUaNodeFromEndpointResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ReadOpcUaNodeFromEndpoint",
        __Marshaller_DriverServiceReadOpcUaNodeFromEndpointRequest,
        __Marshaller_DriverServiceReadOpcUaNodeFromEndpointResponse);

    /// <summary>
    /// The field name, the route string and the message types do not line up here. The route is
    /// "UpgradeOpcUaDriverLicense" while the messages are DriverServiceUpgradeOpcUaLicenseRequest
    /// and DriverServiceUpgradeOpcUaLicenseResponse. Only the route string must match the server.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseResponse> __Method_UpgradeOpcUaDriverLicense = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceUpgradeOpcUaLicenseResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpgradeOpcUaDriverLicense",
        __Marshaller_DriverServiceUpgradeOpcUaLicenseRequest,
        __Marshaller_DriverServiceUpgradeOpcUaLicenseResponse);

    /// <summary>
    /// The same mismatch as the upgrade route: the route is "GetOpcUaDriverLicenseInfo", while the
    /// marshallers are for DriverServiceGetOpcUaLicenseInfoRequest and its response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoResponse> __Method_GetOpcUaDriverLicenseInfo = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaLicenseInfoResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaDriverLicenseInfo",
        __Marshaller_DriverServiceGetOpcUaLicenseInfoRequest,
        __Marshaller_DriverServiceGetOpcUaLicenseInfoResponse);

    /// <summary>
    /// Route "GetAvailableUserTokenPolicies", with dedicated request and reply marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesResponse> __Method_GetAvailableUserTokenPolicies = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetAvailableUserTokenPoliciesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetAvailableUserTokenPolicies",
        __Marshaller_DriverServiceGetAvailableUserTokenPoliciesRequest,
        __Marshaller_DriverServiceGetAvailableUserTokenPoliciesResponse);

    /// <summary>
    /// Route "GetPathToNodeFromOpcUaDriver", pairing its own request and reply types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverResponse> __Method_GetPathToNodeFromOpcUaDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetPathToNodeFromOpcUaDriverResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetPathToNodeFromOpcUaDriver",
        __Marshaller_DriverServiceGetPathToNodeFromOpcUaDriverRequest,
        __Marshaller_DriverServiceGetPathToNodeFromOpcUaDriverResponse);

    /// <summary>
    /// "GetOpcUaProgramDownloadFields" takes the shared driver-id request and returns
    /// OpcUaDriverNcTransferFieldsResponse. Its upload twin below uses exactly the same two
    /// marshallers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse> __Method_GetOpcUaProgramDownloadFields = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaProgramDownloadFields",
        __Marshaller_DriverServiceDriverIdRequest,
        __Marshaller_OpcUaDriverNcTransferFieldsResponse);

    /// <summary>
    /// Identical in types to the download fields route above. The two calls are told apart only by
    /// the route string "GetOpcUaProgramUploadFields".
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse> __Method_GetOpcUaProgramUploadFields = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceDriverIdRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.OpcUaDriverNcTransferFieldsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaProgramUploadFields",
        __Marshaller_DriverServiceDriverIdRequest,
        __Marshaller_OpcUaDriverNcTransferFieldsResponse);

    /// <summary>
    /// Route "GetOpcUaDeviceConfiguration", the first of four routes that reply with the shared
    /// device-configuration response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse> __Method_GetOpcUaDeviceConfiguration = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaDeviceConfiguration",
        __Marshaller_DriverServiceGetOpcUaDeviceConfigurationRequest,
        __Marshaller_DriverServiceGetOpcUaDeviceConfigurationResponse);

    /// <summary>
    /// The multi-instance route has its own request type but replies with the single-device
    /// configuration response, so both routes yield the same reply layout.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse> __Method_GetOpcUaMultiInstanceDeviceConfiguration = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaMultiInstanceDeviceConfiguration",
        __Marshaller_DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequest,
        __Marshaller_DriverServiceGetOpcUaDeviceConfigurationResponse);

    /// <summary>
    /// Route "GetOpcUaDeviceConfigurationFromDriver". Its request type places "FromDriver" after
    /// "Request", and its reply is the shared device-configuration response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse> __Method_GetOpcUaDeviceConfigurationFromDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaDeviceConfigurationFromDriver",
        __Marshaller_DriverServiceGetOpcUaDeviceConfigurationRequestFromDriver,
        __Marshaller_DriverServiceGetOpcUaDeviceConfigurationResponse);

    /// <summary>
    /// Last descriptor, "GetOpcUaMultiInstanceDeviceConfigurationFromDriver". It is the fourth
    /// route on the shared device-configuration reply, so a change to that message reaches all
    /// four.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    private static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse> __Method_GetOpcUaMultiInstanceDeviceConfigurationFromDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverServiceGetOpcUaDeviceConfigurationResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetOpcUaMultiInstanceDeviceConfigurationFromDriver",
        __Marshaller_DriverServiceGetOpcUaMultiInstanceDeviceConfigurationRequestFromDriver,
        __Marshaller_DriverServiceGetOpcUaDeviceConfigurationResponse);

  }
}
#endregion
