/*
 * Builds an Ocelot websocket route that takes only GET and uses fixed HTTP handler options. It can
 * pin the downstream path to the outgoing route.
 */
using System;
using System.Collections.Generic;
using Ocelot.Configuration;
using Ocelot.Configuration.Builder;

namespace Lanlafen.DORSANEX.Web;

public class OcelotSocketReRouteBuilder(Uri uri, 
  string key,
  string incomingRoute,
  string outgoingRoute,
  bool useExactPath = false) 
  : BaseOcelotReRouteBuilder(uri, key, incomingRoute, outgoingRoute)
{

  protected override DownstreamRouteBuilder InitializeDownstreamReRouteBuilder()
  {
    var r = base.InitializeDownstreamReRouteBuilder()
      .WithHttpHandlerOptions(new HttpHandlerOptions {
        AllowAutoRedirect = false,
        UseCookieContainer = false,
        UseTracing = false,
        UseProxy = true,
        MaxConnectionsPerServer = 0,
        // Do not keep Microservice's DNS/IP resolution between stopped/started service instances.
        PooledConnectionLifeTime = TimeSpan.Zero
      });
    // With useExactPath the downstream path is the outgoing route without a trailing slash:
    // "signalr/" becomes "signalr".
    return (useExactPath) is false
      ? r
      : r.WithDownstreamPathTemplate(outgoingRoute.TrimEnd('/'));
  }

  /// <summary>
  /// A websocket handshake begins with a GET request, so no other method is routed.
  /// </summary>
  protected override IEnumerable<string> GetUpstreamHttpMethods() =>
    ["GET"];
}
