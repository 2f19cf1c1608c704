// Stand-in for Ocelot's IInternalConfiguration / InternalConfiguration: the routes in force and the
// global options that go with them.
using System;
using System.Net.Http;

namespace Ocelot.Configuration;

public interface IInternalConfiguration
{
  Route[] Routes { get; }

  string AdministrationPath { get; }

  object AuthenticationOptions { get; }

  CacheOptions CacheOptions { get; }

  Version DownstreamHttpVersion { get; }

  HttpVersionPolicy DownstreamHttpVersionPolicy { get; }

  string DownstreamScheme { get; }

  HttpHandlerOptions HttpHandlerOptions { get; }

  LoadBalancerOptions LoadBalancerOptions { get; }

  object MetadataOptions { get; }

  QoSOptions QoSOptions { get; }

  object RateLimitOptions { get; }

  string RequestId { get; }

  object ServiceProviderConfiguration { get; }

  /// <summary>
  /// Seconds, for routes that set none.
  /// </summary>
  int? Timeout { get; }
}

public class InternalConfiguration : IInternalConfiguration
{
  public InternalConfiguration()
    : this([])
  {
  }

  public InternalConfiguration(Route[] routes)
  {
    Routes = routes ?? [];
  }

  public Route[] Routes { get; }

  public string AdministrationPath { get; init; }

  public object AuthenticationOptions { get; init; }

  public CacheOptions CacheOptions { get; init; }

  public Version DownstreamHttpVersion { get; init; }

  public HttpVersionPolicy DownstreamHttpVersionPolicy { get; init; }

  public string DownstreamScheme { get; init; }

  public HttpHandlerOptions HttpHandlerOptions { get; init; }

  public LoadBalancerOptions LoadBalancerOptions { get; init; }

  public object MetadataOptions { get; init; }

  public QoSOptions QoSOptions { get; init; }

  public object RateLimitOptions { get; init; }

  public string RequestId { get; init; }

  public object ServiceProviderConfiguration { get; init; }

  public int? Timeout { get; init; }
}
