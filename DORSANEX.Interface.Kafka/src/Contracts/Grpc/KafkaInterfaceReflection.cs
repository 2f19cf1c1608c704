#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace DORSANEX.Interface.Kafka.Contracts.Grpc {

  /// <summary>Holder for reflection information generated from Proto/KafkaInterface.proto</summary>
  public static class KafkaInterfaceReflection {

    #region Descriptor
    /// <summary>File descriptor for Proto/KafkaInterface.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Every message and enum descriptor for this contract is reached through this property, so
      // message reflection and the service definitions depend on it being initialised first.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never changed afterwards, so all callers share
    /// one descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The static constructor runs once, on first access to any member of this class, so the
    /// descriptor is built lazily and the runtime makes that thread-safe; an exception here
    /// surfaces as a TypeInitializationException on every later access.
    /// </summary>
    static KafkaInterfaceReflection() {
      // The descriptor bytes are split into many literals only for readability; they are joined
      // before decoding, so a change to any one piece corrupts the whole descriptor and
      // FromBase64String or descriptor parsing throws.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Chpwcm90by9LYWZrYUludGVyZmFjZS5wcm90bxoeZ29vZ2xlL3Byb3RvYnVm",
            "L2R1cmF0aW9uLnByb3RvGh5Qcm90b0NvbnRyYWN0cy9Db250cmFjdHMucHJv",
            "dG8aHVByb3RvQ29udHJhY3RzL1NlcnZpY2VzLnByb3RvGidQcm90b0NvbnRy",
            "YWN0cy9FeHRlcm5hbEludGVyZmFjZXMucHJvdG8iyQIKG0thZmthSW50ZXJm",
            "YWNlQ29uZmlndXJhdGlvbhIYChBCb290c3RyYXBTZXJ2ZXJzGAEgASgJEg0K",
            "BVRvcGljGAIgASgJEjUKEFNlY3VyaXR5UHJvdG9jb2wYAyABKAsyGy5LYWZr",
            "YVNlY3VyaXR5UHJvdG9jb2xPbmVPZhIxCg5SZXF1ZXN0VGltZW91dBgEIAEo",
            "CzIZLmdvb2dsZS5wcm90b2J1Zi5EdXJhdGlvbhIjCgpDbGllbnRSYWNrGAUg",
            "ASgLMg8uTnVsbGFibGVTdHJpbmcSEAoIQ2xpZW50SWQYBiABKAkSKgoLUGFy",
            "dGl0aW9uZXIYByABKA4yFS5LYWZrYVBhcnRpdGlvbmVyRW51bRIcCgZCdWZm",
            "ZXIYCCABKAsyDC5LYWZrYUJ1ZmZlchIWCgNRb1MYCSABKAsyCS5LYWZrYVFv",
            "UyKEAQoLS2Fma2FCdWZmZXISMQoOTGluZ2VyRHVyYXRpb24YASABKAsyGS5n",
            "b29nbGUucHJvdG9idWYuRHVyYXRpb24SHwoXUXVldWVCdWZmZXJpbmdNYXhL",
            "Ynl0ZXMYAiABKAUSIQoZUXVldWVCdWZmZXJpbmdNYXhNZXNzYWdlcxgDIAEo",
            "BSJ4CghLYWZrYVFvUxIZChFFbmFibGVJZGVtcG90ZW5jZRgBIAEoCBIyCg9S",
            "ZXRyeUJhY2tvZmZNYXgYAiABKAsyGS5nb29nbGUucHJvdG9idWYuRHVyYXRp",
            "b24SHQoVTWVzc2FnZVNlbmRNYXhSZXRyaWVzGAMgASgFIsEBChhLYWZrYUF1",
            "dGhlbnRpY2F0aW9uT25lT2YSMgoJQW5vbnltb3VzGAEgASgLMh0uS2Fma2FB",
            "bm9ueW1vdXNBdXRoZW50aWNhdGlvbkgAEj4KD0RlbGVnYXRpb25Ub2tlbhgC",
            "IAEoCzIjLkthZmthRGVsZWdhdGlvblRva2VuQXV0aGVudGljYXRpb25IABIo",
            "CgRNdGxzGAMgASgLMhguS2Fma2FNdGxzQXV0aGVudGljYXRpb25IAEIHCgVW",
            "YWx1ZSIeChxLYWZrYUFub255bW91c0F1dGhlbnRpY2F0aW9uIiQKIkthZmth",
            "RGVsZWdhdGlvblRva2VuQXV0aGVudGljYXRpb24iRgoXS2Fma2FNdGxzQXV0",
            "aGVudGljYXRpb24SKwoLUHJvZHVjZXJUbHMYASABKAsyFi5LYWZrYVByb2R1",
            "Y2VyVGxzT25lT2YinQEKHkthZmthU2ltcGxlQXV0aGVudGljYXRpb25PbmVP",
            "ZhIyCglBbm9ueW1vdXMYASABKAsyHS5LYWZrYUFub255bW91c0F1dGhlbnRp",
            "Y2F0aW9uSAASPgoPRGVsZWdhdGlvblRva2VuGAIgASgLMiMuS2Fma2FEZWxl",
            "Z2F0aW9uVG9rZW5BdXRoZW50aWNhdGlvbkgAQgcKBVZhbHVlIvUBChpLYWZr",
            "YVNlY3VyaXR5UHJvdG9jb2xPbmVPZhI0CglQbGFpbnRleHQYASABKAsyHy5L",
            "YWZrYVBsYWludGV4dFNlY3VyaXR5UHJvdG9jb2xIABIoCgNTc2wYAiABKAsy",
            "GS5LYWZrYVNzbFNlY3VyaXR5UHJvdG9jb2xIABI8Cg1TYXNsUGxhaW50ZXh0",
            "GAMgASgLMiMuS2Fma2FTYXNsUGxhaW50ZXh0U2VjdXJpdHlQcm90b2NvbEgA",
            "EjAKB1Nhc2xTc2wYBCABKAsyHS5LYWZrYVNhc2xTc2xTZWN1cml0eVByb3Rv",
            "Y29sSABCBwoFVmFsdWUiWQoeS2Fma2FQbGFpbnRleHRTZWN1cml0eVByb3Rv",
            "Y29sEjcKDkF1dGhlbnRpY2F0aW9uGAEgASgLMh8uS2Fma2FTaW1wbGVBdXRo",
            "ZW50aWNhdGlvbk9uZU9mInEKGEthZmthU3NsU2VjdXJpdHlQcm90b2NvbBIi",
            "CglCcm9rZXJUbHMYASABKAsyDy5LYWZrYUJyb2tlclRscxIxCg5BdXRoZW50",
            "aWNhdGlvbhgCIAEoCzIZLkthZmthQXV0aGVudGljYXRpb25PbmVPZiJVCiJL",
            "YWZrYVNhc2xQbGFpbnRleHRTZWN1cml0eVByb3RvY29sEi8KDVNhc2xNZWNo",
            "YW5pc20YASABKAsyGC5LYWZrYVNhc2xNZWNoYW5pc21PbmVPZiJzChxLYWZr",
            "YVNhc2xTc2xTZWN1cml0eVByb3RvY29sEi8KDVNhc2xNZWNoYW5pc20YASAB",
            "KAsyGC5LYWZrYVNhc2xNZWNoYW5pc21PbmVPZhIiCglCcm9rZXJUbHMYAiAB",
            "KAsyDy5LYWZrYUJyb2tlclRscyJGChVLYWZrYVByb2R1Y2VyVGxzT25lT2YS",
            "JAoJWDUwOVN0b3JlGAEgASgLMg8uS2Fma2FYNTA5U3RvcmVIAEIHCgVWYWx1",
            "ZSIlCg5LYWZrYVg1MDlTdG9yZRITCgtTdWJqZWN0TmFtZRgBIAEoCSJaCg5L",
            "YWZrYUJyb2tlclRscxIXCg9DaGVja0RvbWFpbk5hbWUYASABKAgSLwoNQ2FD",
            "ZXJ0aWZpY2F0ZRgCIAEoCzIYLkthZmthQ2FDZXJ0aWZpY2F0ZU9uZU9mIkoK",
            "F0thZmthQ2FDZXJ0aWZpY2F0ZU9uZU9mEiYKCVg1MDlTdG9yZRgBIAEoCzIR",
            "LkthZmthQ2FYNTA5U3RvcmVIAEIHCgVWYWx1ZSInChBLYWZrYUNhWDUwOVN0",
            "b3JlEhMKC1N1YmplY3ROYW1lGAEgASgJIrEBChdLYWZrYVNhc2xNZWNoYW5p",
            "c21PbmVPZhIpCgVQbGFpbhgBIAEoCzIYLkthZmthU2FzbFBsYWluTWVjaGFu",
            "aXNtSAASMAoGU2hhMjU2GAIgASgLMh4uS2Fma2FTYXNsU2NyYW1TaGEyNTZN",
            "ZWNoYW5pc21IABIwCgZTaGE1MTIYAyABKAsyHi5LYWZrYVNhc2xTY3JhbVNo",
            "YTUxMk1lY2hhbmlzbUgAQgcKBVZhbHVlIj0KF0thZmthU2FzbFBsYWluTWVj",
            "aGFuaXNtEhAKCFBhc3N3b3JkGAEgASgJEhAKCFVzZXJOYW1lGAIgASgJIkMK",
            "HUthZmthU2FzbFNjcmFtU2hhMjU2TWVjaGFuaXNtEhAKCFBhc3N3b3JkGAEg",
            "ASgJEhAKCFVzZXJOYW1lGAIgASgJIkMKHUthZmthU2FzbFNjcmFtU2hhNTEy",
            "TWVjaGFuaXNtEhAKCFBhc3N3b3JkGAEgASgJEhAKCFVzZXJOYW1lGAIgASgJ",
            "IhsKGUthZmthR2V0U3RhdGlzdGljc1JlcXVlc3QiFgoUS2Fma2FHZXRTdGF0",
            "ZVJlcXVlc3QiEQoPS2Fma2FHZXRSZXF1ZXN0Ii0KF0thZmthU3RhdGlzdGlj",
            "c1Jlc3BvbnNlEhIKClN0YXRpc3RpY3MYASABKAkiTQodS2Fma2FJbnRlcmZh",
            "Y2VTZXJ2aWNlUmVzcG9uc2USLAoGUmVzdWx0GAEgASgLMhwuS2Fma2FJbnRl",
            "cmZhY2VDb25maWd1cmF0aW9uIkAKLkthZmthSW50ZXJmYWNlU2VydmljZUNo",
            "YW5nZUVuYWJsZWRTdGF0ZVJlcXVlc3QSDgoGRW5hYmxlGAEgASgIIloKL0th",
            "ZmthSW50ZXJmYWNlU2VydmljZUNoYW5nZUVuYWJsZWRTdGF0ZVJlc3BvbnNl",
            "EicKBlJlc3VsdBgBIAEoCzIXLkV4dGVybmFsSW50ZXJmYWNlU3RhdGUiWQoi",
            "S2Fma2FJbnRlcmZhY2VTZXJ2aWNlVXBkYXRlUmVxdWVzdBIzCg1Db25maWd1",
            "cmF0aW9uGAEgASgLMhwuS2Fma2FJbnRlcmZhY2VDb25maWd1cmF0aW9uKmgK",
            "FEthZmthUGFydGl0aW9uZXJFbnVtEgoKBlJhbmRvbRAAEg4KCkNvbnNpc3Rl",
            "bnQQARIUChBDb25zaXN0ZW50UmFuZG9tEAISCwoHTXVybXVyMhADEhEKDU11",
            "cm11cjJSYW5kb20QBDLpBQoVS2Fma2FJbnRlcmZhY2VTZXJ2aWNlEncKEkNo",
            "YW5nZUVuYWJsZWRTdGF0ZRIvLkthZmthSW50ZXJmYWNlU2VydmljZUNoYW5n",
            "ZUVuYWJsZWRTdGF0ZVJlcXVlc3QaMC5LYWZrYUludGVyZmFjZVNlcnZpY2VD",
            "aGFuZ2VFbmFibGVkU3RhdGVSZXNwb25zZRI8CgZVcGRhdGUSIy5LYWZrYUlu",
            "dGVyZmFjZVNlcnZpY2VVcGRhdGVSZXF1ZXN0Gg0uVm9pZFJlc3BvbnNlEjcK",
            "A0dldBIQLkthZmthR2V0UmVxdWVzdBoeLkthZmthSW50ZXJmYWNlU2Vydmlj",
            "ZVJlc3BvbnNlEkUKDUdldFN0YXRpc3RpY3MSGi5LYWZrYUdldFN0YXRpc3Rp",
            "Y3NSZXF1ZXN0GhguS2Fma2FTdGF0aXN0aWNzUmVzcG9uc2USXAoIR2V0U3Rh",
            "dGUSKC5FeHRlcm5hbEludGVyZmFjZVN0YXRlU2VydmljZUdldFJlcXVlc3Qa",
            "Ji5FeHRlcm5hbEludGVyZmFjZVN0YXRlU2VydmljZVJlc3BvbnNlEmEKHUdl",
            "dERyaXZlcnNTdGF0ZXNDb25maWd1cmF0aW9uEiAuRXh0ZXJuYWxEcml2ZXJz",
            "U3RhdGVzR2V0UmVxdWVzdBoeLkV4dGVybmFsRHJpdmVyc1N0YXRlc1Jlc3Bv",
            "bnNlEmcKIFVwZGF0ZURyaXZlcnNTdGF0ZXNDb25maWd1cmF0aW9uEiMuRXh0",
            "ZXJuYWxEcml2ZXJzU3RhdGVzVXBkYXRlUmVxdWVzdBoeLkV4dGVybmFsRHJp",
            "dmVyc1N0YXRlc1Jlc3BvbnNlEm8KGUJ1aWxkRGVmYXVsdENvbmZpZ3VyYXRp",
            "b24SMi5FeHRlcm5hbEludGVyZmFjZUJ1aWxkRGVmYXVsdENvbmZpZ3VyYXRp",
            "b25SZXF1ZXN0Gh4uS2Fma2FJbnRlcmZhY2VTZXJ2aWNlUmVzcG9uc2VCJaoC",
            "IkRQQS5JbnRlcmZhY2UuS2Fma2EuQ29udHJhY3RzLkdycGNiBnByb3RvMw=="));
      // The dependency array must list every file imported by the serialized descriptor, and in
      // the order the descriptor declares them; resolution of cross-file type references such as
      // Duration or the shared external-interface messages fails at startup if one is missing or
      // misplaced.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ContractsReflection.Descriptor, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ServicesReflection.Descriptor, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ExternalInterfacesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] { typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaPartitionerEnum), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceConfiguration), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceConfiguration.Parser, new[]{ "BootstrapServers", "Topic", "SecurityProtocol", "RequestTimeout", "ClientRack", "ClientId", "Partitioner", "Buffer", "QoS" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaBuffer), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaBuffer.Parser, new[]{ "LingerDuration", "QueueBufferingMaxKbytes", "QueueBufferingMaxMessages" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaQoS), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaQoS.Parser, new[]{ "EnableIdempotence", "RetryBackoffMax", "MessageSendMaxRetries" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaAuthenticationOneOf), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaAuthenticationOneOf.Parser, new[]{ "Anonymous", "DelegationToken", "Mtls" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaAnonymousAuthentication), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaAnonymousAuthentication.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaDelegationTokenAuthentication), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaDelegationTokenAuthentication.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaMtlsAuthentication), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaMtlsAuthentication.Parser, new[]{ "ProducerTls" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSimpleAuthenticationOneOf), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSimpleAuthenticationOneOf.Parser, new[]{ "Anonymous", "DelegationToken" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSecurityProtocolOneOf), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSecurityProtocolOneOf.Parser, new[]{ "Plaintext", "Ssl", "SaslPlaintext", "SaslSsl" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaPlaintextSecurityProtocol), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaPlaintextSecurityProtocol.Parser, new[]{ "Authentication" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSslSecurityProtocol), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSslSecurityProtocol.Parser, new[]{ "BrokerTls", "Authentication" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslPlaintextSecurityProtocol), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslPlaintextSecurityProtocol.Parser, new[]{ "SaslMechanism" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslSslSecurityProtocol), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslSslSecurityProtocol.Parser, new[]{ "SaslMechanism", "BrokerTls" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaProducerTlsOneOf), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaProducerTlsOneOf.Parser, new[]{ "X509Store" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaX509Store), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaX509Store.Parser, new[]{ "SubjectName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaBrokerTls), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaBrokerTls.Parser, new[]{ "CheckDomainName", "CaCertificate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaCaCertificateOneOf), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaCaCertificateOneOf.Parser, new[]{ "X509Store" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaCaX509Store), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaCaX509Store.Parser, new[]{ "SubjectName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslMechanismOneOf), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslMechanismOneOf.Parser, new[]{ "Plain", "Sha256", "Sha512" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslPlainMechanism), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslPlainMechanism.Parser, new[]{ "Password", "UserName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslScramSha256Mechanism), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslScramSha256Mechanism.Parser, new[]{ "Password", "UserName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslScramSha512Mechanism), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaSaslScramSha512Mechanism.Parser, new[]{ "Password", "UserName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaGetStatisticsRequest), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaGetStatisticsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaGetStateRequest), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaGetStateRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaGetRequest), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaGetRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaStatisticsResponse), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaStatisticsResponse.Parser, new[]{ "Statistics" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceResponse), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceResponse.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceChangeEnabledStateRequest), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceChangeEnabledStateRequest.Parser, new[]{ "Enable" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceChangeEnabledStateResponse), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceChangeEnabledStateResponse.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceUpdateRequest), global::DORSANEX.Interface.Kafka.Contracts.Grpc.KafkaInterfaceServiceUpdateRequest.Parser, new[]{ "Configuration" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
