#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
  public static partial class DriverService
  {
    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ServicesReflection.Descriptor.Services[3]; }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(DriverServiceBase serviceImpl)
    {
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetDriverDescriptions, serviceImpl.GetDriverDescriptions)
          .AddMethod(__Method_GetDriverDescription, serviceImpl.GetDriverDescription)
          .AddMethod(__Method_GetDriverConfigurations, serviceImpl.GetDriverConfigurations)
          .AddMethod(__Method_GetDriverConfiguration, serviceImpl.GetDriverConfiguration)
          .AddMethod(__Method_DriverChangeEnableState, serviceImpl.DriverChangeEnableState)
          .AddMethod(__Method_InstallDriver, serviceImpl.InstallDriver)
          .AddMethod(__Method_UninstallDriver, serviceImpl.UninstallDriver)
          .AddMethod(__Method_AddDriverSnapshot, serviceImpl.AddDriverSnapshot)
          .AddMethod(__Method_UpdateSnapshot, serviceImpl.UpdateSnapshot)
          .AddMethod(__Method_RemoveDriverSnapshot, serviceImpl.RemoveDriverSnapshot)
          .AddMethod(__Method_GetDriverSnapshotConfiguration, serviceImpl.GetDriverSnapshotConfiguration)
          .AddMethod(__Method_GetDriverSnapshotConfigurations, serviceImpl.GetDriverSnapshotConfigurations)
          .AddMethod(__Method_Browse, serviceImpl.Browse)
          .AddMethod(__Method_GetPortNames, serviceImpl.GetPortNames)
          .AddMethod(__Method_GetAvailableOpcServerUrls, serviceImpl.GetAvailableOpcServerUrls)
          .AddMethod(__Method_GetMachineState, serviceImpl.GetMachineState)
          .AddMethod(__Method_GetMachineStates, serviceImpl.GetMachineStates)
          .AddMethod(__Method_GetDriverInfo, serviceImpl.GetDriverInfo)
          .AddMethod(__Method_BrowsePrograms, serviceImpl.BrowsePrograms)
          .AddMethod(__Method_SelectProgram, serviceImpl.SelectProgram)
          .AddMethod(__Method_UploadProgram, serviceImpl.UploadProgram)
          .AddMethod(__Method_DownloadProgram, serviceImpl.DownloadProgram)
          .AddMethod(__Method_CaptureScreen, serviceImpl.CaptureScreen)
          .AddMethod(__Method_IsSupports, serviceImpl.IsSupports)
          .AddMethod(__Method_GetCapabilities, serviceImpl.GetCapabilities)
          .AddMethod(__Method_GetDorsanexServerVersion, serviceImpl.GetDorsanexServerVersion)
          .AddMethod(__Method_ReconfigureDriver, serviceImpl.ReconfigureDriver)
          .AddMethod(__Method_ChangeCommonDriverSettings, serviceImpl.ChangeCommonDriverSettings)
          .AddMethod(__Method_PingDriverMachine, serviceImpl.PingDriverMachine)
          .AddMethod(__Method_GetDriverLocalizationInfo, serviceImpl.GetDriverLocalizationInfo)
          .AddMethod(__Method_WriteVariableByUrl, serviceImpl.WriteVariableByUrl)
          .AddMethod(__Method_GetOpcUaEndpoints, serviceImpl.GetOpcUaEndpoints)
          .AddMethod(__Method_GetOpcUaEndpointsByUri, serviceImpl.GetOpcUaEndpointsByUri)
          .AddMethod(__Method_SetOpcUaDriverEndpoint, serviceImpl.SetOpcUaDriverEndpoint)
          .AddMethod(__Method_ReadOpcUaNodeFromDriver, serviceImpl.ReadOpcUaNodeFromDriver)
          .AddMethod(__Method_BrowseOpcUaFromEndpoint, serviceImpl.BrowseOpcUaFromEndpoint)
          .AddMethod(__Method_ReadOpcUaNodeFromEndpoint, serviceImpl.ReadOpcUaNodeFromEndpoint)
          .AddMethod(__Method_UpgradeOpcUaDriverLicense, serviceImpl.UpgradeOpcUaDriverLicense)
          .AddMethod(__Method_GetOpcUaDriverLicenseInfo, serviceImpl.GetOpcUaDriverLicenseInfo)
          .AddMethod(__Method_GetAvailableUserTokenPolicies, serviceImpl.GetAvailableUserTokenPolicies)
          .AddMethod(__Method_GetPathToNodeFromOpcUaDriver, serviceImpl.GetPathToNodeFromOpcUaDriver)
          .AddMethod(__Method_GetOpcUaProgramDownloadFields, serviceImpl.GetOpcUaProgramDownloadFields)
          .AddMethod(__Method_GetOpcUaProgramUploadFields, serviceImpl.GetOpcUaProgramUploadFields)
          .AddMethod(__Method_GetOpcUaDeviceConfiguration, serviceImpl.GetOpcUaDeviceConfiguration)
          .AddMethod(__Method_GetOpcUaMultiInstanceDeviceConfiguration, serviceImpl.GetOpcUaMultiInstanceDeviceConfiguration)
          .AddMethod(__Method_GetOpcUaDeviceConfigurationFromDriver, serviceImpl.GetOpcUaDeviceConfigurationFromDriver)
          .AddMethod(__Method_GetOpcUaMultiInstanceDeviceConfigurationFromDriver, serviceImpl.GetOpcUaMultiInstanceDeviceConfigurationFromDriver).Build();
    }

    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, grpc::SerializationContext context)
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (message is global::Google.Protobuf.IBufferMessage)
      {
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        context.Complete();
        return;
      }
      #endif
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static T __Helper_DeserializeMessage<T>(grpc::DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

  }
}
#endregion
