// Stand-in for Ocelot's DownstreamRouteBuilder: the With... calls Lanlafen.DORSANEX.Web's route builders make.
using System;
using System.Collections.Generic;
using Ocelot.Values;

namespace Ocelot.Configuration.Builder;

public class DownstreamRouteBuilder
{
  private string key;
  private string downstreamScheme;
  private List<DownstreamHostAndPort> downstreamAddresses = new();
  private string downstreamPathTemplate;
  private UpstreamPathTemplate upstreamPathTemplate;
  private string loadBalancerKey;
  private LoadBalancerOptions loadBalancerOptions;
  private CacheOptions cacheOptions;
  private QoSOptions qosOptions;
  private HttpHandlerOptions httpHandlerOptions;
  private int? timeout;
  private List<string> delegatingHandlers = new();
  private Version downstreamHttpVersion;

  public DownstreamRouteBuilder WithKey(string key) { this.key = key; return this; }

  public DownstreamRouteBuilder WithDownstreamScheme(string downstreamScheme) { this.downstreamScheme = downstreamScheme; return this; }

  public DownstreamRouteBuilder WithDownstreamAddresses(List<DownstreamHostAndPort> downstreamAddresses) { this.downstreamAddresses = downstreamAddresses; return this; }

  public DownstreamRouteBuilder WithDownstreamPathTemplate(string downstreamPathTemplate) { this.downstreamPathTemplate = downstreamPathTemplate; return this; }

  public DownstreamRouteBuilder WithUpstreamPathTemplate(UpstreamPathTemplate upstreamPathTemplate) { this.upstreamPathTemplate = upstreamPathTemplate; return this; }

  public DownstreamRouteBuilder WithLoadBalancerKey(string loadBalancerKey) { this.loadBalancerKey = loadBalancerKey; return this; }

  public DownstreamRouteBuilder WithLoadBalancerOptions(LoadBalancerOptions loadBalancerOptions) { this.loadBalancerOptions = loadBalancerOptions; return this; }

  public DownstreamRouteBuilder WithCacheOptions(CacheOptions cacheOptions) { this.cacheOptions = cacheOptions; return this; }

  public DownstreamRouteBuilder WithQosOptions(QoSOptions qosOptions) { this.qosOptions = qosOptions; return this; }

  public DownstreamRouteBuilder WithHttpHandlerOptions(HttpHandlerOptions httpHandlerOptions) { this.httpHandlerOptions = httpHandlerOptions; return this; }

  public DownstreamRouteBuilder WithTimeout(int? timeout) { this.timeout = timeout; return this; }

  public DownstreamRouteBuilder WithDelegatingHandlers(List<string> delegatingHandlers) { this.delegatingHandlers = delegatingHandlers; return this; }

  public DownstreamRouteBuilder WithDownstreamHttpVersion(Version downstreamHttpVersion) { this.downstreamHttpVersion = downstreamHttpVersion; return this; }

  public DownstreamRoute Build() => new()
  {
    Key = key,
    DownstreamScheme = downstreamScheme,
    DownstreamAddresses = downstreamAddresses,
    DownstreamPathTemplate = downstreamPathTemplate,
    UpstreamPathTemplate = upstreamPathTemplate,
    LoadBalancerKey = loadBalancerKey,
    LoadBalancerOptions = loadBalancerOptions,
    CacheOptions = cacheOptions,
    QosOptions = qosOptions,
    HttpHandlerOptions = httpHandlerOptions,
    Timeout = timeout,
    DelegatingHandlers = delegatingHandlers,
    DownstreamHttpVersion = downstreamHttpVersion
  };
}
