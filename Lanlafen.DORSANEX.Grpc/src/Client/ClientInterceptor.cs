/*
 * Adds the current culture as a locale header and a deadline to each unary gRPC client call, then
 * passes the call on. It logs any exception with the method name, host and port. An RpcException
 * that carries a non-empty status detail is rethrown in another form; any other exception
 * propagates unchanged.
 */
using System;
using DORSANEX.Core.Localization;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Grpc.Common;
using Lanlafen.DORSANEX.Grpc.Services;

namespace Lanlafen.DORSANEX.Grpc.Client;

public class ClientInterceptor(
  string ipAddress,
  ushort port,
  ILogger logger,
  IOptionsMonitor<GrpcClientOptions> grpcClientOptions) : Interceptor
{
  /// <summary>
  /// The deadline is an absolute UTC time: the current time plus a timeout. The timeout is looked
  /// up first by service name and then by method name, and the default is used if either lookup
  /// misses. For example, a 5-second entry for that service and method gives UtcNow + 5s.
  /// </summary>
  private DateTime GetDeadline<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context)
    where TRequest : class
    where TResponse : class
  {
    // CurrentValue is read on every call, so a reloaded configuration applies from the next call
    // onward.
    var options = grpcClientOptions.CurrentValue;
    if (options.Timeout.Services.TryGetValue(context.Method.ServiceName, out var serviceOptions)
      && serviceOptions.TryGetValue(context.Method.Name, out var methodTimeout))
      return DateTime.UtcNow + methodTimeout;

    return DateTime.UtcNow + options.Timeout.Default;
  }

  private ClientInterceptorContext<TRequest, TResponse> ModifyContext<TRequest, TResponse>(
    ClientInterceptorContext<TRequest, TResponse> context)
    where TRequest : class
    where TResponse: class =>
      context.WithLocaleHeader(LocalizationManager.CurrentCulture).WithDeadline(GetDeadline(context));

  public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(
    TRequest request,
    ClientInterceptorContext<TRequest, TResponse> context,
    AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
  {
    // Only exceptions thrown while the call is being started are caught here. The returned call
    // object is handed back as is.
    try {
      return base.AsyncUnaryCall(request, ModifyContext(context), continuation);
    }
    catch (Exception e) {
      logger.LogError(e, "Error calling {methodName} on host {ipAddress}:{port} via GRPC:", context.Method.FullName,
        ipAddress, port);

      // A non-empty detail becomes the message of a plain Exception. That Exception keeps neither
      // the status code nor the original exception. An empty detail rethrows the original with its
      // stack intact.
      if (e is RpcException { Status.Detail.Length: > 0 } rpcException)
        throw new Exception(rpcException.Status.Detail);
      else
        throw;
    }
  }

  public override TResponse BlockingUnaryCall<TRequest, TResponse>(TRequest request,
    ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
  {
    try {
      return base.BlockingUnaryCall(request, ModifyContext(context), continuation);
    }
    catch (Exception e) {
      logger.LogError(e, "Error calling {methodName} on host {ipAddress}:{port} via GRPC:", context.Method.FullName,
        ipAddress, port);

      // This is the same non-empty-detail test as in the async path, but here the exception is
      // passed to GrpcExceptionHandler instead of being wrapped in place.
      if (e is not (RpcException { Status.Detail.Length: > 0 }))
        throw;
      
      throw GrpcExceptionHandler.UnwrapRpcException(e as RpcException);
    }
  }
}
