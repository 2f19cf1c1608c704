// Stand-in for Ocelot's UseOcelot and its request pipeline: finds the route whose upstream template
// and method match the request (highest priority first), builds the downstream address from the
// route's scheme, host, port and path template ("{request}" carries what followed the upstream
// prefix; the query is passed on), and hands the request on to Yarp.ReverseProxy's IHttpForwarder.
// HTTP routes go through the route's delegating handlers; websocket routes (ws/wss) are relayed as
// they are, as Ocelot's websocket proxy does. A request no route matches gets 404.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Ocelot.Configuration;
using Ocelot.Configuration.Repository;
using Ocelot.DependencyInjection;
using Yarp.ReverseProxy.Forwarder;

namespace Ocelot.Middleware;

public static class OcelotMiddlewareExtensions
{
  private const int DefaultTimeoutSeconds = 90;

  private static readonly ConditionalWeakTable<DownstreamRoute, HttpMessageInvoker> Invokers = new();

  public static Task<IApplicationBuilder> UseOcelot(this IApplicationBuilder app)
  {
    // The repository starts from an empty configuration (no global options are read from a file).
    var repository = app.ApplicationServices.GetRequiredService<IInternalConfigurationRepository>();
    repository.AddOrReplace(new InternalConfiguration());
    var forwarder = app.ApplicationServices.GetRequiredService<IHttpForwarder>();
    var handlers = app.ApplicationServices.GetRequiredService<OcelotDelegatingHandlers>();
    var logger = app.ApplicationServices.GetRequiredService<ILoggerFactory>().CreateLogger("Ocelot");

    app.Run(context => ForwardAsync(context, repository, forwarder, handlers, logger));
    return Task.FromResult(app);
  }

  private static async Task ForwardAsync(HttpContext context, IInternalConfigurationRepository repository,
    IHttpForwarder forwarder, OcelotDelegatingHandlers handlers, ILogger logger)
  {
    var configuration = repository.Get();
    var path = context.Request.Path.Value ?? "/";
    var method = new HttpMethod(context.Request.Method);
    var route = configuration?.Routes
      .Where(x => x.UpstreamTemplatePattern != null && x.UpstreamTemplatePattern.Pattern.IsMatch(path))
      .Where(x => x.UpstreamHttpMethod.Count == 0 || x.UpstreamHttpMethod.Contains(method))
      .OrderByDescending(x => x.UpstreamTemplatePattern.Priority)
      .FirstOrDefault();
    if (route == null) {
      logger.LogWarning("No downstream route for {Method} {Path}", context.Request.Method, path);
      context.Response.StatusCode = StatusCodes.Status404NotFound;
      return;
    }

    var downstream = route.DownstreamRoute;
    var address = downstream.DownstreamAddresses.First();
    var isSocket = downstream.DownstreamScheme is "ws" or "wss";
    var scheme = downstream.DownstreamScheme switch { "ws" => "http", "wss" => "https", var s => s };
    var uri = $"{scheme}://{address.Host}:{address.Port}{DownstreamPath(route, context.Request.Path)}{context.Request.QueryString.Value}";

    var requestConfig = new ForwarderRequestConfig {
      ActivityTimeout = TimeSpan.FromSeconds(downstream.Timeout ?? configuration.Timeout ?? DefaultTimeoutSeconds),
      Version = downstream.DownstreamHttpVersion ?? HttpVersion.Version11,
      VersionPolicy = HttpVersionPolicy.RequestVersionOrLower
    };
    var invoker = Invokers.GetValue(downstream, CreateInvoker);
    if (!isSocket)
      invoker = new HttpMessageInvoker(Chain(context.RequestServices, handlers, downstream.DelegatingHandlers, invoker), false);

    var error = await forwarder.SendAsync(context, $"{scheme}://{address.Host}:{address.Port}/", invoker, requestConfig,
      new RouteTransformer(new Uri(uri)));
    if (error != ForwarderError.None)
      logger.LogError(context.Features.Get<IForwarderErrorFeature>()?.Exception,
        "Forwarding {Method} {Path} to {Uri} failed: {Error}", context.Request.Method, path, uri, error);
  }

  /// <summary>
  /// "/vnc/{request}" with path "/vnc/api/x" and template "/api/{request}" gives "/api/api/x".
  /// </summary>
  private static string DownstreamPath(Route route, PathString path)
  {
    var template = route.DownstreamRoute.DownstreamPathTemplate ?? "/";
    var original = route.UpstreamTemplatePattern.OriginalValue ?? string.Empty;
    var at = original.IndexOf("{request}", StringComparison.Ordinal);
    var escaped = path.ToUriComponent();
    var request = at >= 0 && escaped.Length >= at ? escaped.Substring(at) : string.Empty;
    return template.Replace("{request}", request);
  }

  private static HttpMessageInvoker CreateInvoker(DownstreamRoute route)
  {
    var options = route.HttpHandlerOptions ?? new HttpHandlerOptions();
    var handler = new SocketsHttpHandler {
      AllowAutoRedirect = options.AllowAutoRedirect,
      UseCookies = options.UseCookieContainer,
      UseProxy = options.UseProxy,
      PooledConnectionLifetime = options.PooledConnectionLifeTime,
      AutomaticDecompression = DecompressionMethods.None,
      EnableMultipleHttp2Connections = true,
      ConnectTimeout = TimeSpan.FromSeconds(15)
    };
    if (options.MaxConnectionsPerServer > 0)
      handler.MaxConnectionsPerServer = options.MaxConnectionsPerServer;
    return new HttpMessageInvoker(handler, false);
  }

  /// <summary>
  /// The route's handlers, resolved for this request in the order listed, end in the route's shared
  /// connection handler.
  /// </summary>
  private static HttpMessageHandler Chain(IServiceProvider services, OcelotDelegatingHandlers handlers,
    IEnumerable<string> names, HttpMessageInvoker shared)
  {
    HttpMessageHandler last = new SharedInvokerHandler(shared);
    foreach (var name in names.Reverse()) {
      if (!handlers.Types.TryGetValue(name, out var type))
        throw new InvalidOperationException($"The delegating handler '{name}' is not registered (AddDelegatingHandler).");
      var handler = (DelegatingHandler)services.GetRequiredService(type);
      handler.InnerHandler = last;
      last = handler;
    }
    return last;
  }

  /// <summary>
  /// Sends through the shared invoker and leaves it open when the per-request handlers are disposed.
  /// </summary>
  private sealed class SharedInvokerHandler(HttpMessageInvoker invoker) : HttpMessageHandler
  {
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
      invoker.SendAsync(request, cancellationToken);

    protected override void Dispose(bool disposing)
    {
    }
  }

  private sealed class RouteTransformer(Uri uri) : HttpTransformer
  {
    public override async ValueTask TransformRequestAsync(HttpContext httpContext, HttpRequestMessage proxyRequest,
      string destinationPrefix, CancellationToken cancellationToken)
    {
      await base.TransformRequestAsync(httpContext, proxyRequest, destinationPrefix, cancellationToken);
      proxyRequest.RequestUri = uri;
    }
  }
}
