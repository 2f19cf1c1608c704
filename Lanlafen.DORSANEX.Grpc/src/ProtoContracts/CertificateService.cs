using System;
using Grpc.Core;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using grpc = global::Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
  public static class CertificateService {
    #pragma warning disable 0414, 1591, 8981
    #region Marshallers
    [GeneratedCode("grpc_csharp_plugin", null)]
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, global::Grpc.Core.SerializationContext context) {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (message is global::Google.Protobuf.IBufferMessage) {
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        context.Complete();
        return;
      }
      #endif
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    [GeneratedCode("grpc_csharp_plugin", null)]
    static T __Helper_DeserializeMessage<T>(global::Grpc.Core.DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T> {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (__Helper_MessageCache<T>.IsBufferMessage) {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    [GeneratedCode("grpc_csharp_plugin", null)]
    private static class __Helper_MessageCache<T>
    {
      public static readonly bool IsBufferMessage = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Google.Protobuf.IBufferMessage)).IsAssignableFrom(typeof(T));
    }

    static readonly string __ServiceName = "CertificateService";

    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest> __Marshaller_CertificateServiceAddCertificateToDriverRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest.Parser));
    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Marshaller_VoidResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse.Parser));
    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest> __Marshaller_CertificateServiceRemoveDriverCertificateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest.Parser));

    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_AddCertificateToDriver = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddCertificateToDriver",
        __Marshaller_CertificateServiceAddCertificateToDriverRequest,
        __Marshaller_VoidResponse);

    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_RemoveDriverCertificate = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveDriverCertificate",
        __Marshaller_CertificateServiceRemoveDriverCertificateRequest,
        __Marshaller_VoidResponse);
    #endregion

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ServicesReflection.Descriptor.Services[1]; }
    }

    /// <summary>Base class for server-side implementations of CertificateService</summary>
    [BindServiceMethod(typeof(CertificateService), "BindService")]
    public abstract class CertificateServiceBase {
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> AddCertificateToDriver(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest request, grpc::ServerCallContext context) {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> RemoveDriverCertificate(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest request, grpc::ServerCallContext context) {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for CertificateService</summary>
    public class CertificateServiceClient : grpc::ClientBase<CertificateServiceClient> {
      /// <summary>Creates a new client for CertificateService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      [GeneratedCode("grpc_csharp_plugin", null)]
      public CertificateServiceClient(grpc::ChannelBase channel) : base(channel) {
      }
      /// <summary>Creates a new client for CertificateService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      [GeneratedCode("grpc_csharp_plugin", null)]
      public CertificateServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker) {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      [GeneratedCode("grpc_csharp_plugin", null)]
      protected CertificateServiceClient() : base() {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      [GeneratedCode("grpc_csharp_plugin", null)]
      protected CertificateServiceClient(ClientBaseConfiguration configuration) : base(configuration) {
      }

      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse AddCertificateToDriver(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return AddCertificateToDriver(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse AddCertificateToDriver(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest request, grpc::CallOptions options) {
        return CallInvoker.BlockingUnaryCall(__Method_AddCertificateToDriver, null, options, request);
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> AddCertificateToDriverAsync(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return AddCertificateToDriverAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> AddCertificateToDriverAsync(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_AddCertificateToDriver, null, options, request);
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse RemoveDriverCertificate(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return RemoveDriverCertificate(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse RemoveDriverCertificate(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest request, grpc::CallOptions options) {
        return CallInvoker.BlockingUnaryCall(__Method_RemoveDriverCertificate, null, options, request);
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> RemoveDriverCertificateAsync(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return RemoveDriverCertificateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> RemoveDriverCertificateAsync(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_RemoveDriverCertificate, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      [GeneratedCode("grpc_csharp_plugin", null)]
      protected override CertificateServiceClient NewInstance(ClientBaseConfiguration configuration) {
        return new CertificateServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(CertificateServiceBase serviceImpl) {
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_AddCertificateToDriver, serviceImpl.AddCertificateToDriver)
          .AddMethod(__Method_RemoveDriverCertificate, serviceImpl.RemoveDriverCertificate).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation. Useful when customizing the service binding logic.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, CertificateServiceBase serviceImpl) {
      serviceBinder.AddMethod(__Method_AddCertificateToDriver, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceAddCertificateToDriverRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.AddCertificateToDriver));
      serviceBinder.AddMethod(__Method_RemoveDriverCertificate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.CertificateServiceRemoveDriverCertificateRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.RemoveDriverCertificate));
    }

  }
}
