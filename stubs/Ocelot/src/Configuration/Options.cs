// Stand-ins for Ocelot's route option classes that Lanlafen.DORSANEX.Web sets: downstream address, load balancer, cache,
// QoS and the HTTP handler settings of the downstream connection.
using System;

namespace Ocelot.Configuration;

public class DownstreamHostAndPort
{
  public DownstreamHostAndPort(string host, int port)
  {
    Host = host;
    Port = port;
  }

  public string Host { get; }

  public int Port { get; }
}

/// <summary>
/// A route has one downstream address here, so every type forwards to it.
/// </summary>
public class LoadBalancerOptions
{
  public LoadBalancerOptions(string type, string key, int expiryInMs)
  {
    Type = type;
    Key = key;
    ExpiryInMs = expiryInMs;
  }

  public string Type { get; }

  public string Key { get; }

  public int ExpiryInMs { get; }
}

/// <summary>
/// Null time to live: nothing is cached.
/// </summary>
public class CacheOptions
{
  public CacheOptions(int? ttlSeconds, string region, string header, bool? enableContentHashing)
  {
    TtlSeconds = ttlSeconds;
    Region = region;
    Header = header;
    EnableContentHashing = enableContentHashing;
  }

  public int? TtlSeconds { get; }

  public string Region { get; }

  public string Header { get; }

  public bool? EnableContentHashing { get; }
}

/// <summary>
/// No circuit breaker is set by Lanlafen.DORSANEX.Web.
/// </summary>
public class QoSOptions
{
}

public class HttpHandlerOptions
{
  public bool AllowAutoRedirect { get; set; }

  public bool UseCookieContainer { get; set; }

  public bool UseTracing { get; set; }

  public bool UseProxy { get; set; }

  /// <summary>
  /// 0: no limit.
  /// </summary>
  public int MaxConnectionsPerServer { get; set; }

  public TimeSpan PooledConnectionLifeTime { get; set; }
}
