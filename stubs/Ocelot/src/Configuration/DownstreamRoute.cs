// Stand-in for Ocelot's DownstreamRoute: where and how a matched request is forwarded.
using System;
using System.Collections.Generic;
using Ocelot.Values;

namespace Ocelot.Configuration;

public class DownstreamRoute
{
  public string Key { get; init; }

  public string DownstreamScheme { get; init; }

  public List<DownstreamHostAndPort> DownstreamAddresses { get; init; } = new();

  /// <summary>
  /// The downstream path; "{request}" takes what the upstream template's "{request}" matched.
  /// </summary>
  public string DownstreamPathTemplate { get; init; }

  public UpstreamPathTemplate UpstreamPathTemplate { get; init; }

  public string LoadBalancerKey { get; init; }

  public LoadBalancerOptions LoadBalancerOptions { get; init; }

  public CacheOptions CacheOptions { get; init; }

  public QoSOptions QosOptions { get; init; }

  public HttpHandlerOptions HttpHandlerOptions { get; init; }

  /// <summary>
  /// Seconds; null takes the configuration's.
  /// </summary>
  public int? Timeout { get; init; }

  /// <summary>
  /// Names (type names) of the handlers registered through AddDelegatingHandler, in calling order.
  /// </summary>
  public List<string> DelegatingHandlers { get; init; } = new();

  public Version DownstreamHttpVersion { get; init; }
}
