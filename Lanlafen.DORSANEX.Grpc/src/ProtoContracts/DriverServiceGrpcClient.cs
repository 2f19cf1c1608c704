using System;
using System.Threading;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
  public static partial class DriverService
  {
    public partial class DriverServiceClient : global::Grpc.Core.ClientBase<DriverServiceClient>
    {
      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetMachineStatesResponse> GetMachineStatesAsync(DriverServiceEmptyRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetMachineStates, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetDriverInfoResponse GetDriverInfo(DriverServiceGetDriverInfoRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetDriverInfo(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetDriverInfoResponse GetDriverInfo(DriverServiceGetDriverInfoRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetDriverInfo, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetDriverInfoResponse> GetDriverInfoAsync(DriverServiceGetDriverInfoRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetDriverInfoAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetDriverInfoResponse> GetDriverInfoAsync(DriverServiceGetDriverInfoRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetDriverInfo, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceBrowseProgramsResponse BrowsePrograms(DriverServiceBrowseProgramsRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return BrowsePrograms(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceBrowseProgramsResponse BrowsePrograms(DriverServiceBrowseProgramsRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_BrowsePrograms, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceBrowseProgramsResponse> BrowseProgramsAsync(DriverServiceBrowseProgramsRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return BrowseProgramsAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceBrowseProgramsResponse> BrowseProgramsAsync(DriverServiceBrowseProgramsRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_BrowsePrograms, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceSelectProgramResponse SelectProgram(DriverServiceSelectProgramRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return SelectProgram(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceSelectProgramResponse SelectProgram(DriverServiceSelectProgramRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_SelectProgram, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceSelectProgramResponse> SelectProgramAsync(DriverServiceSelectProgramRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return SelectProgramAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceSelectProgramResponse> SelectProgramAsync(DriverServiceSelectProgramRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_SelectProgram, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual VoidResponse UploadProgram(DriverServiceUploadProgramRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return UploadProgram(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual VoidResponse UploadProgram(DriverServiceUploadProgramRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_UploadProgram, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<VoidResponse> UploadProgramAsync(DriverServiceUploadProgramRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return UploadProgramAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<VoidResponse> UploadProgramAsync(DriverServiceUploadProgramRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_UploadProgram, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceDownloadProgramResponse DownloadProgram(DriverServiceDownloadProgramRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return DownloadProgram(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceDownloadProgramResponse DownloadProgram(DriverServiceDownloadProgramRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_DownloadProgram, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceDownloadProgramResponse> DownloadProgramAsync(DriverServiceDownloadProgramRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return DownloadProgramAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceDownloadProgramResponse> DownloadProgramAsync(DriverServiceDownloadProgramRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_DownloadProgram, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceCaptureScreenResponse CaptureScreen(DriverServiceCaptureScreenRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return CaptureScreen(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceCaptureScreenResponse CaptureScreen(DriverServiceCaptureScreenRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_CaptureScreen, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceCaptureScreenResponse> CaptureScreenAsync(DriverServiceCaptureScreenRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return CaptureScreenAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceCaptureScreenResponse> CaptureScreenAsync(DriverServiceCaptureScreenRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_CaptureScreen, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceIsSupportsResponse IsSupports(DriverServiceIsSupportsRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return IsSupports(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceIsSupportsResponse IsSupports(DriverServiceIsSupportsRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_IsSupports, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceIsSupportsResponse> IsSupportsAsync(DriverServiceIsSupportsRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return IsSupportsAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceIsSupportsResponse> IsSupportsAsync(DriverServiceIsSupportsRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_IsSupports, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetCapabilitiesResponse GetCapabilities(DriverServiceGetCapabilitiesRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetCapabilities(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetCapabilitiesResponse GetCapabilities(DriverServiceGetCapabilitiesRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetCapabilities, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetCapabilitiesResponse> GetCapabilitiesAsync(DriverServiceGetCapabilitiesRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetCapabilitiesAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetCapabilitiesResponse> GetCapabilitiesAsync(DriverServiceGetCapabilitiesRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetCapabilities, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetDorsanexServerVersionResponse GetDorsanexServerVersion(DriverServiceGetDorsanexServerVersionRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetDorsanexServerVersion(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetDorsanexServerVersionResponse GetDorsanexServerVersion(DriverServiceGetDorsanexServerVersionRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetDorsanexServerVersion, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetDorsanexServerVersionResponse> GetDorsanexServerVersionAsync(DriverServiceGetDorsanexServerVersionRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetDorsanexServerVersionAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetDorsanexServerVersionResponse> GetDorsanexServerVersionAsync(DriverServiceGetDorsanexServerVersionRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetDorsanexServerVersion, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual VoidResponse ReconfigureDriver(DriverServiceReconfigureDriverRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return ReconfigureDriver(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual VoidResponse ReconfigureDriver(DriverServiceReconfigureDriverRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_ReconfigureDriver, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<VoidResponse> ReconfigureDriverAsync(DriverServiceReconfigureDriverRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return ReconfigureDriverAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<VoidResponse> ReconfigureDriverAsync(DriverServiceReconfigureDriverRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_ReconfigureDriver, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual VoidResponse ChangeCommonDriverSettings(DriverServiceChangeCommonDriverSettingsRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return ChangeCommonDriverSettings(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual VoidResponse ChangeCommonDriverSettings(DriverServiceChangeCommonDriverSettingsRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_ChangeCommonDriverSettings, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<VoidResponse> ChangeCommonDriverSettingsAsync(DriverServiceChangeCommonDriverSettingsRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return ChangeCommonDriverSettingsAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<VoidResponse> ChangeCommonDriverSettingsAsync(DriverServiceChangeCommonDriverSettingsRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_ChangeCommonDriverSettings, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServicePingDriverMachineResponse PingDriverMachine(DriverServicePingDriverMachineRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return PingDriverMachine(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServicePingDriverMachineResponse PingDriverMachine(DriverServicePingDriverMachineRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_PingDriverMachine, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServicePingDriverMachineResponse> PingDriverMachineAsync(DriverServicePingDriverMachineRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return PingDriverMachineAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServicePingDriverMachineResponse> PingDriverMachineAsync(DriverServicePingDriverMachineRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_PingDriverMachine, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetDriverLocalizationInfoResponse GetDriverLocalizationInfo(DriverServiceGetDriverLocalizationInfoRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetDriverLocalizationInfo(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual DriverServiceGetDriverLocalizationInfoResponse GetDriverLocalizationInfo(DriverServiceGetDriverLocalizationInfoRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_GetDriverLocalizationInfo, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetDriverLocalizationInfoResponse> GetDriverLocalizationInfoAsync(DriverServiceGetDriverLocalizationInfoRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return GetDriverLocalizationInfoAsync(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Grpc.Core.AsyncUnaryCall<DriverServiceGetDriverLocalizationInfoResponse> GetDriverLocalizationInfoAsync(DriverServiceGetDriverLocalizationInfoRequest request, global::Grpc.Core.CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_GetDriverLocalizationInfo, null, options, request);
      }

      [System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual VoidResponse WriteVariableByUrl(DriverServiceWriteVariableByUrlRequest request, global::Grpc.Core.Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default(CancellationToken))
      {
        return WriteVariableByUrl(request, new global::Grpc.Core.CallOptions(headers, deadline, cancellationToken));
      }
    }
  }
}
