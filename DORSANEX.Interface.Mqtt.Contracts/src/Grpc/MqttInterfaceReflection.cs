#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace DORSANEX.Interface.Mqtt.Contracts.Grpc {

  /// <summary>Holder for reflection information generated from Protos/MqttInterface.proto</summary>
  public static partial class MqttInterfaceReflection {

    #region Descriptor
    /// <summary>File descriptor for Protos/MqttInterface.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before this getter's first use, so the value
      // returned is the fully built descriptor; if that constructor threw, every access throws
      // TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and never reassigned, so every caller shares the same
    /// descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs exactly once, and the runtime guards it against concurrent first access, so the
    /// descriptor is never built twice.
    /// </summary>
    static MqttInterfaceReflection() {
      // The chunks are concatenated in order before decoding, and together they form one
      // serialized descriptor. Changing, reordering or dropping any chunk either makes
      // FromBase64String throw FormatException or yields bytes that fail to parse as a descriptor.
      // The block should only change by regenerating it from the proto file, never by hand.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Chlwcm90by9NcXR0SW50ZXJmYWNlLnByb3RvGh5nb29nbGUvcHJvdG9idWYv",
            "ZHVyYXRpb24ucHJvdG8aHlByb3RvQ29udHJhY3RzL0NvbnRyYWN0cy5wcm90",
            "bxonUHJvdG9Db250cmFjdHMvRXh0ZXJuYWxJbnRlcmZhY2VzLnByb3RvImMK",
            "DE1xdHRUbHNPbmVPZhItCg5DZXJ0aWZpY2F0ZVRscxgBIAEoCzITLk1xdHRD",
            "ZXJ0aWZpY2F0ZVRsc0gAEhsKBU5vVGxzGAIgASgLMgouTXF0dE5vVGxzSABC",
            "BwoFVmFsdWUiCwoJTXF0dE5vVGxzIoEBChJNcXR0Q2VydGlmaWNhdGVUbHMS",
            "JAoLU3ViamVjdE5hbWUYASABKAsyDy5OdWxsYWJsZVN0cmluZxIjChtBY2Nl",
            "cHRVbnRydXN0ZWRDZXJ0aWZpY2F0ZXMYAiABKAgSIAoYVmFsaWRhdGVSZXZv",
            "Y2F0aW9uU3RhdHVzGAMgASgIIkEKE01xdHRDb25uZWN0aW9uT25lT2YSIQoD",
            "VGNwGAEgASgLMhIuTXF0dFRjcENvbm5lY3Rpb25IAEIHCgVWYWx1ZSJAChFN",
            "cXR0VGNwQ29ubmVjdGlvbhIdCgRIb3N0GAEgASgLMg8uTnVsbGFibGVTdHJp",
            "bmcSDAoEUG9ydBgCIAEoBSKOAQoXTXF0dEF1dGhlbnRpY2F0aW9uT25lT2YS",
            "LgoJQW5vbnltb3VzGAEgASgLMhkuTXF0dEFub255bW91c0NyZWRlbnRpYWxz",
            "SAASOgoLQ3JlZGVudGlhbHMYAiABKAsyIy5NcXR0VXNlck5hbWVBbmRQYXNz",
            "d29yZENyZWRlbnRpYWxzSABCBwoFVmFsdWUiGgoYTXF0dEFub255bW91c0Ny",
            "ZWRlbnRpYWxzImoKIk1xdHRVc2VyTmFtZUFuZFBhc3N3b3JkQ3JlZGVudGlh",
            "bHMSIQoIVXNlck5hbWUYASABKAsyDy5OdWxsYWJsZVN0cmluZxIhCghQYXNz",
            "d29yZBgCIAEoCzIPLk51bGxhYmxlU3RyaW5nIoUEChpNcXR0SW50ZXJmYWNl",
            "Q29uZmlndXJhdGlvbhIxCg9Qcm90b2NvbFZlcnNpb24YASABKA4yGC5NcXR0",
            "UHJvdG9jb2xWZXJzaW9uRW51bRIqCgdUaW1lb3V0GAIgASgLMhkuZ29vZ2xl",
            "LnByb3RvYnVmLkR1cmF0aW9uEhUKDU1heFBhY2tldFNpemUYAyABKAUSIgoa",
            "RGlzYWJsZVBhY2tldEZyYWdtZW50YXRpb24YBCABKAgSKAoKQ29ubmVjdGlv",
            "bhgFIAEoCzIULk1xdHRDb25uZWN0aW9uT25lT2YSMAoOQXV0aGVudGljYXRp",
            "b24YBiABKAsyGC5NcXR0QXV0aGVudGljYXRpb25PbmVPZhI5ChVRdWFsaXR5",
            "T2ZTZXJ2aWNlTGV2ZWwYByABKA4yGi5RdWFsaXR5T2ZTZXJ2aWNlTGV2ZWxF",
            "bnVtEhoKA1RscxgIIAEoCzINLk1xdHRUbHNPbmVPZhIhCghDbGllbnRJZBgJ",
            "IAEoCzIPLk51bGxhYmxlU3RyaW5nEiQKC1RvcGljUHJlZml4GAogASgLMg8u",
            "TnVsbGFibGVTdHJpbmcSFgoOUmV0YWluTWVzc2FnZXMYCyABKAgSOQoWTWVz",
            "c2FnZXNFeHBpcnlJbnRlcnZhbBgMIAEoCzIZLmdvb2dsZS5wcm90b2J1Zi5E",
            "dXJhdGlvbiIgCh5NcXR0SW50ZXJmYWNlU2VydmljZUdldFJlcXVlc3QiSwoc",
            "TXF0dEludGVyZmFjZVNlcnZpY2VSZXNwb25zZRIrCgZSZXN1bHQYASABKAsy",
            "Gy5NcXR0SW50ZXJmYWNlQ29uZmlndXJhdGlvbiI/Ci1NcXR0SW50ZXJmYWNl",
            "U2VydmljZUNoYW5nZUVuYWJsZWRTdGF0ZVJlcXVlc3QSDgoGRW5hYmxlGAEg",
            "ASgIIlkKLk1xdHRJbnRlcmZhY2VTZXJ2aWNlQ2hhbmdlRW5hYmxlZFN0YXRl",
            "UmVzcG9uc2USJwoGUmVzdWx0GAEgASgLMhcuRXh0ZXJuYWxJbnRlcmZhY2VT",
            "dGF0ZSJXCiFNcXR0SW50ZXJmYWNlU2VydmljZVVwZGF0ZVJlcXVlc3QSMgoN",
            "Q29uZmlndXJhdGlvbhgBIAEoCzIbLk1xdHRJbnRlcmZhY2VDb25maWd1cmF0",
            "aW9uKjcKF01xdHRQcm90b2NvbFZlcnNpb25FbnVtEggKBFYzMDAQABIICgRW",
            "MzExEAESCAoEVjUwMBACKo8BChlRdWFsaXR5T2ZTZXJ2aWNlTGV2ZWxFbnVt",
            "EiQKIFF1YWxpdHlPZlNlcnZpY2VMZXZlbF9BdE1vc3RPbmNlEAASJQohUXVh",
            "bGl0eU9mU2VydmljZUxldmVsX0F0TGVhc3RPbmNlEAESJQohUXVhbGl0eU9m",
            "U2VydmljZUxldmVsX0V4YWN0bHlPbmNlEAIyqwUKFE1xdHRJbnRlcmZhY2VT",
            "ZXJ2aWNlEnUKEkNoYW5nZUVuYWJsZWRTdGF0ZRIuLk1xdHRJbnRlcmZhY2VT",
            "ZXJ2aWNlQ2hhbmdlRW5hYmxlZFN0YXRlUmVxdWVzdBovLk1xdHRJbnRlcmZh",
            "Y2VTZXJ2aWNlQ2hhbmdlRW5hYmxlZFN0YXRlUmVzcG9uc2USOwoGVXBkYXRl",
            "EiIuTXF0dEludGVyZmFjZVNlcnZpY2VVcGRhdGVSZXF1ZXN0Gg0uVm9pZFJl",
            "c3BvbnNlEkUKA0dldBIfLk1xdHRJbnRlcmZhY2VTZXJ2aWNlR2V0UmVxdWVz",
            "dBodLk1xdHRJbnRlcmZhY2VTZXJ2aWNlUmVzcG9uc2USXAoIR2V0U3RhdGUS",
            "KC5FeHRlcm5hbEludGVyZmFjZVN0YXRlU2VydmljZUdldFJlcXVlc3QaJi5F",
            "eHRlcm5hbEludGVyZmFjZVN0YXRlU2VydmljZVJlc3BvbnNlEmEKHUdldERy",
            "aXZlcnNTdGF0ZXNDb25maWd1cmF0aW9uEiAuRXh0ZXJuYWxEcml2ZXJzU3Rh",
            "dGVzR2V0UmVxdWVzdBoeLkV4dGVybmFsRHJpdmVyc1N0YXRlc1Jlc3BvbnNl",
            "EmcKIFVwZGF0ZURyaXZlcnNTdGF0ZXNDb25maWd1cmF0aW9uEiMuRXh0ZXJu",
            "YWxEcml2ZXJzU3RhdGVzVXBkYXRlUmVxdWVzdBoeLkV4dGVybmFsRHJpdmVy",
            "c1N0YXRlc1Jlc3BvbnNlEm4KGUJ1aWxkRGVmYXVsdENvbmZpZ3VyYXRpb24S",
            "Mi5FeHRlcm5hbEludGVyZmFjZUJ1aWxkRGVmYXVsdENvbmZpZ3VyYXRpb25S",
            "ZXF1ZXN0Gh0uTXF0dEludGVyZmFjZVNlcnZpY2VSZXNwb25zZUIkqgIhRFBB",
            "LkludGVyZmFjZS5NcXR0LkNvbnRyYWN0cy5HcnBjYgZwcm90bzM="));
      // The dependency array supplies the already built descriptors for the Duration well-known
      // type and the two shared contract files, so references to their types inside this
      // descriptor can be resolved. The GeneratedClrTypeInfo argument binds the two enums first,
      // then fourteen message entries, which the library matches by position to the messages in
      // the serialized file. In each entry the property-name array lists one name per field in
      // field order. For example, MqttInterfaceConfiguration lists twelve names, from
      // ProtocolVersion to MessagesExpiryInterval. The three OneOf wrappers also name their single
      // oneof, Value. Adding, removing or reordering a field or message without regenerating this
      // code breaks that positional match.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ExternalInterfacesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttProtocolVersionEnum), typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.QualityOfServiceLevelEnum), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTlsOneOf), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTlsOneOf.Parser, new[]{ "CertificateTls", "NoTls" }, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttNoTls), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttNoTls.Parser, null, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttCertificateTls), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttCertificateTls.Parser, new[]{ "SubjectName", "AcceptUntrustedCertificates", "ValidateRevocationStatus" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttConnectionOneOf), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttConnectionOneOf.Parser, new[]{ "Tcp" }, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTcpConnection), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttTcpConnection.Parser, new[]{ "Host", "Port" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAuthenticationOneOf), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAuthenticationOneOf.Parser, new[]{ "Anonymous", "Credentials" }, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAnonymousCredentials), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttAnonymousCredentials.Parser, null, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttUserNameAndPasswordCredentials), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttUserNameAndPasswordCredentials.Parser, new[]{ "UserName", "Password" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceConfiguration), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceConfiguration.Parser, new[]{ "ProtocolVersion", "Timeout", "MaxPacketSize", "DisablePacketFragmentation", "Connection", "Authentication", "QualityOfServiceLevel", "Tls", "ClientId", "TopicPrefix", "RetainMessages", "MessagesExpiryInterval" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceGetRequest), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceGetRequest.Parser, null, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceResponse), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceResponse.Parser, new[]{ "Result" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceChangeEnabledStateRequest), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceChangeEnabledStateRequest.Parser, new[]{ "Enable" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceChangeEnabledStateResponse), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceChangeEnabledStateResponse.Parser, new[]{ "Result" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceUpdateRequest), global::DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceServiceUpdateRequest.Parser, new[]{ "Configuration" }, null, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
