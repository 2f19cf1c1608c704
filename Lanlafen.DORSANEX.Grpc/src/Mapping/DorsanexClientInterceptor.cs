/*
 * Bounds each blocking unary gRPC call with a deadline from the configured default timeout, and
 * logs any failure with the target host and port before rethrowing it. Other call kinds fall
 * through to the base Interceptor and get no deadline here.
 */
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using System;
using Lanlafen.DORSANEX.Grpc.Common;
using Lanlafen.DORSANEX.Grpc.Client;
using Microsoft.Extensions.Options;

namespace Lanlafen.DORSANEX.Grpc.Mapping
{
    public class DorsanexClientInterceptor : Interceptor
    {
        private readonly string ipAddress;
        private readonly ushort port;
        private readonly ILogger logger;
        private readonly IOptionsMonitor<GrpcClientOptions> grpcClientOptions;

        public DorsanexClientInterceptor(string ipAddress, ushort port, ILogger logger, IOptionsMonitor<GrpcClientOptions> grpcClientOptions)
        {
            this.ipAddress = ipAddress;
            this.port = port;
            this.logger = logger;
            this.grpcClientOptions = grpcClientOptions;
        }

        public override TResponse BlockingUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            try
            {
                // CurrentValue is read on each call, so a reloaded timeout applies from the next
                // call; with the 5-second default, a call started now must finish by now plus 5
                // seconds.
                var contextWithDeadline = context.WithDeadline(DateTime.UtcNow + grpcClientOptions.CurrentValue.Timeout.Default);

                return base.BlockingUnaryCall(request, contextWithDeadline, continuation);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error calling {Method} on host {IpAddress}:{Port} via GRPC:", context.Method.FullName, ipAddress, port);
                // The rethrow keeps the original exception and stack trace, so callers still see
                // deadline and transport errors after logging.
                throw;
            }
        }
    }
}
