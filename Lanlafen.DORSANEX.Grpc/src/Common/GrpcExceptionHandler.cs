using System;
using Grpc.Core;

namespace Lanlafen.DORSANEX.Grpc.Services
{
    /// <summary>
    /// Carries a service's exception to the client: the server interceptor turns it into an
    /// RpcException whose status detail is the exception's message, the client interceptor turns
    /// that detail back into an exception.
    /// </summary>
    public static class GrpcExceptionHandler
    {
        public static RpcException CreateRpcException(Exception exception)
        {
            if (exception is RpcException rpcException)
                return rpcException;

            return new RpcException(new Status(StatusCode.Unknown, exception.Message, exception));
        }

        public static Exception UnwrapRpcException(RpcException rpcException)
        {
            return new Exception(rpcException.Status.Detail, rpcException);
        }

        /// <summary>
        /// The text the failed call reports: the status detail, or the status code when it has none.
        /// </summary>
        public static string GetRpcExceptionDetails(RpcException rpcException)
        {
            return string.IsNullOrEmpty(rpcException.Status.Detail)
                ? rpcException.StatusCode.ToString()
                : rpcException.Status.Detail;
        }
    }
}
