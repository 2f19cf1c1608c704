using Grpc.Core;
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.DORSANEX.Grpc;

/// <summary>
/// A client contract that gets its transport only after construction, through Initialize.
/// </summary>
public interface IGrpcClient : IDorsanexServerClient
{
  /// <summary>
  /// Must be called before any call from IDorsanexServerClient is made; the invoker decides which
  /// channel and interceptors every later call goes through.
  /// </summary>
  void Initialize(CallInvoker invoker);
}
