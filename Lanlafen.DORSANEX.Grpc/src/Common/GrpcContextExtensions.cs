/*
 * Gives interceptors a way to attach a deadline to an outgoing call's context before passing the
 * call on.
 */
using System;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace Lanlafen.DORSANEX.Grpc.Common
{
    public static class GrpcContextExtensions
    {
        public static ClientInterceptorContext<TRequest, TResponse> WithDeadline<TRequest, TResponse>(this ClientInterceptorContext<TRequest, TResponse> context, DateTime deadline)
            where TRequest : class
            where TResponse : class
        {
            CallOptions options = context.Options.WithDeadline(deadline);
            // A new context is built with the same method and host; only the call options change.
            return new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, options);
        }
    }
}
