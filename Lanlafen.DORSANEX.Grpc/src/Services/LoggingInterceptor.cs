/*
 * Wraps every unary gRPC call. It sets the caller's locale for the call, logs any exception and
 * turns it into an RpcException, and always logs the peer, method and elapsed time at debug level.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Grpc.Common;

namespace Lanlafen.DORSANEX.Grpc.Services
{
  public class LoggingInterceptor : Interceptor
  {
    private readonly ILogger logger;

    public LoggingInterceptor(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
    {
      logger = loggerFactory.CreateLogger<LoggingInterceptor>();
    }

    // Override UnaryServerHandler to customize logging behavior
    public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(
      TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
      where TRequest : class
      where TResponse : class
    {
      string fromAddress = context.Peer;
      DateTime start = DateTime.Now;
      // English is used when the call context carries no locale.
      var locale = context.GetLocale() ?? LocalizationManager.En;
      // The scope is disposed when the method exits, after the finally block, so the timing log
      // also runs under this locale.
      using var localizationScope = new LocalizationScope(locale);
      try
      {
        return await continuation(request, context); // Proceed with the actual handler
      }
      catch (Exception x)
      {
        logger.LogError(x, "Exception calling GRPC service");
        throw GrpcExceptionHandler.CreateRpcException(x);
      }
      finally
      {
        logger.LogDebug("{FromAddress} {MethodName} {TotalSeconds:0.###}",
          GetWideString(fromAddress, 15), GetWideString(context.Method, 46),
          (DateTime.Now - start).TotalSeconds);
      }
    }

    /// <summary>
    /// Pads with spaces or cuts to exactly length characters so the log columns stay aligned. For
    /// example, a 9-character peer with length 15 gets 6 spaces, a null peer becomes 15 spaces, and
    /// a 50-character method name keeps only its first 46.
    /// </summary>
    private static string GetWideString(string s, int length) =>
      (s?.Length ?? 0) switch {
        { } l when l >= length => s![..length],
        _ => s + new string(' ', length - (s?.Length ?? 0))
      };
  }
}
