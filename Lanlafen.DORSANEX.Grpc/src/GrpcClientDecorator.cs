using Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc;

/// <summary>
/// Base of a server client that wraps one generated gRPC client: the channel manager hands it its
/// call invoker through Initialize, and the generated client is built on that invoker.
/// </summary>
public abstract class GrpcClientDecorator<TClient> : IGrpcClient
  where TClient : ClientBase<TClient>
{
  /// <summary>
  /// Null until Initialize has run.
  /// </summary>
  protected TClient GrpcClient { get; private set; }

  public void Initialize(CallInvoker invoker)
  {
    GrpcClient = (TClient) Activator.CreateInstance(typeof(TClient), invoker);
  }
}
