/*
 * Classifies a request by its path. IsSignalRRequest matches the hub prefixes and IsAPIRequest
 * matches "/api"; both return false when the request has no path.
 */
using System;
using Microsoft.AspNetCore.Http;

namespace Lanlafen.DORSANEX.Web
{
  public static class HttpContextExtension
  {
    public static bool IsSignalRRequest(this HttpContext context)
    {
      var path = context.Request.Path;
      // "/dorsanex-server" paths count as SignalR only when they also end with "/signalr". Matching is
      // case-insensitive for every prefix.
      return path.HasValue
             && (path.StartsWithSegments("/dorsanexHub", StringComparison.OrdinalIgnoreCase)
                 || path.StartsWithSegments("/operatorHub", StringComparison.OrdinalIgnoreCase)
                 || path.StartsWithSegments("/signalr", StringComparison.OrdinalIgnoreCase)
                 || (path.StartsWithSegments("/dorsanex-server", StringComparison.OrdinalIgnoreCase) && path.Value.EndsWith("/signalr", StringComparison.OrdinalIgnoreCase)));
    }

    public static bool IsAPIRequest(this HttpContext context)
    {
      var path = context.Request.Path;
      // StartsWithSegments matches whole segments, so "/api" and "/api/x" qualify but "/apix" does
      // not. Without a comparison argument it is also case-insensitive.
      return path.HasValue && path.StartsWithSegments("/api");
    }
  }
}
