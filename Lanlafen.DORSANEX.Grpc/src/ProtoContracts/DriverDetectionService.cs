using System;
using Grpc.Core;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using grpc = global::Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {
  public static class DriverDetectionService {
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

    static readonly string __ServiceName = "DriverDetectionService";

    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest> __Marshaller_DriverDetectionServiceDetectEquipmentRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest.Parser));
    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Marshaller_VoidResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse.Parser));

    [GeneratedCode("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> __Method_DetectEquipment = new grpc::Method<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DetectEquipment",
        __Marshaller_DriverDetectionServiceDetectEquipmentRequest,
        __Marshaller_VoidResponse);
    #endregion

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ServicesReflection.Descriptor.Services[2]; }
    }

    /// <summary>Base class for server-side implementations of DriverDetectionService</summary>
    [BindServiceMethod(typeof(DriverDetectionService), "BindService")]
    public abstract class DriverDetectionServiceBase {
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::System.Threading.Tasks.Task<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> DetectEquipment(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest request, grpc::ServerCallContext context) {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for DriverDetectionService</summary>
    public class DriverDetectionServiceClient : grpc::ClientBase<DriverDetectionServiceClient> {
      /// <summary>Creates a new client for DriverDetectionService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      [GeneratedCode("grpc_csharp_plugin", null)]
      public DriverDetectionServiceClient(grpc::ChannelBase channel) : base(channel) {
      }
      /// <summary>Creates a new client for DriverDetectionService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      [GeneratedCode("grpc_csharp_plugin", null)]
      public DriverDetectionServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker) {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      [GeneratedCode("grpc_csharp_plugin", null)]
      protected DriverDetectionServiceClient() : base() {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      [GeneratedCode("grpc_csharp_plugin", null)]
      protected DriverDetectionServiceClient(ClientBaseConfiguration configuration) : base(configuration) {
      }

      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse DetectEquipment(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return DetectEquipment(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse DetectEquipment(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest request, grpc::CallOptions options) {
        return CallInvoker.BlockingUnaryCall(__Method_DetectEquipment, null, options, request);
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> DetectEquipmentAsync(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        return DetectEquipmentAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse> DetectEquipmentAsync(global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest request, grpc::CallOptions options) {
        return CallInvoker.AsyncUnaryCall(__Method_DetectEquipment, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      [GeneratedCode("grpc_csharp_plugin", null)]
      protected override DriverDetectionServiceClient NewInstance(ClientBaseConfiguration configuration) {
        return new DriverDetectionServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(DriverDetectionServiceBase serviceImpl) {
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_DetectEquipment, serviceImpl.DetectEquipment).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation. Useful when customizing the service binding logic.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, DriverDetectionServiceBase serviceImpl) {
      serviceBinder.AddMethod(__Method_DetectEquipment, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Lanlafen.DORSANEX.Grpc.ProtoContracts.DriverDetectionServiceDetectEquipmentRequest, global::Lanlafen.DORSANEX.Grpc.ProtoContracts.VoidResponse>(serviceImpl.DetectEquipment));
    }

  }
}
