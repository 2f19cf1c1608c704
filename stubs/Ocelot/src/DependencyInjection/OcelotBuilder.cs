// Stand-in for Ocelot's AddOcelot / IOcelotBuilder: registers the forwarder (Yarp.ReverseProxy) and
// the named delegating handlers that a route lists by type name.
using System;
using System.Collections.Generic;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Ocelot.DependencyInjection;

public interface IOcelotBuilder
{
  IServiceCollection Services { get; }

  IOcelotBuilder AddDelegatingHandler<THandler>() where THandler : DelegatingHandler;
}

/// <summary>
/// The handler types registered through AddDelegatingHandler, by the name a route gives them.
/// </summary>
public sealed class OcelotDelegatingHandlers
{
  public Dictionary<string, Type> Types { get; } = new(StringComparer.Ordinal);
}

internal sealed class OcelotBuilder(IServiceCollection services, OcelotDelegatingHandlers handlers) : IOcelotBuilder
{
  public IServiceCollection Services => services;

  public IOcelotBuilder AddDelegatingHandler<THandler>() where THandler : DelegatingHandler
  {
    services.AddTransient<THandler>();
    handlers.Types[typeof(THandler).Name] = typeof(THandler);
    return this;
  }
}

public static class ServiceCollectionExtensions
{
  public static IOcelotBuilder AddOcelot(this IServiceCollection services)
  {
    var handlers = new OcelotDelegatingHandlers();
    services.TryAddSingleton(handlers);
    services.AddHttpForwarder();
    return new OcelotBuilder(services, handlers);
  }
}
