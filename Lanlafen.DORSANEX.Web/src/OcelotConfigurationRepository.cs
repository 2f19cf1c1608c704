/*
 * Holds the proxy's route configuration and builds the routes from the stored microservice route
 * settings and from every Server row. Get builds them under a lock on the first call made while
 * the system status is Running. AddOrReplace and UpdateReroutes drop all routes and clear the
 * flag, so the next Get made while Running builds them again. A failed build is logged and retried
 * on each later Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DORSANEX.Core.Repository;
using DORSANEX.Core.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Ocelot.Configuration;
using Ocelot.Configuration.Repository;
using Lanlafen.DORSANEX.Web.Ocelot;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Microservices;
using MicroserviceRouteSettings = Lanlafen.Aldelin.Host.DORSANEX.MicroserviceRouteSettingsDto;
using MicroserviceSettings = Lanlafen.Aldelin.Host.DORSANEX.MicroserviceSettingsDto;
using InternalConfiguration = Ocelot.Configuration.InternalConfiguration;
using Lanlafen.Aldelin.Host.Security;
namespace Lanlafen.DORSANEX.Web;

/// <summary>
/// Holds the Ocelot configuration in memory and rebuilds its routes lazily on the first Get after
/// the system status reaches Running.
/// </summary>
public class OcelotConfigurationRepository : IInternalConfigurationRepository, IOcelotReroutsCache
{
  /// <summary>
  /// Starts empty, so Get made before the status reaches Running returns a configuration with no
  /// routes.
  /// </summary>
  private IInternalConfiguration currentConfiguration = new InternalConfiguration();
  private readonly object locker = new();
  /// <summary>
  /// Set only after a full build succeeds; UpdateReroutes clears it.
  /// </summary>
  private bool IsInitialized = false;
  private readonly IEnumerable<IOcelotReRoutesProvider> reroutesProviders;
  private readonly ISystemSessionExecutor systemSessionExecutor;
  private readonly IInScopeExecutor<IRepository<MicroserviceRouteSettings>> microserviceScope;
  private readonly ISystemStatusProvider packageStatusResolver;
  private readonly IOptionsMonitor<ReverseProxyOptions> reverseProxyOptions;
  private readonly ILogger<OcelotConfigurationRepository> logger;

  public OcelotConfigurationRepository(
    IEnumerable<IOcelotReRoutesProvider> reroutesProviders,
    ISystemSessionExecutor systemSessionExecutor,
    IInScopeExecutor<IRepository<MicroserviceRouteSettings>> microserviceScope,
    ISystemStatusProvider packageStatusResolver,
    IOptionsMonitor<ReverseProxyOptions> reverseProxyOptions,
    ILogger<OcelotConfigurationRepository> logger)
  {
    this.reroutesProviders = reroutesProviders;
    this.systemSessionExecutor = systemSessionExecutor;
    this.microserviceScope = microserviceScope;
    this.packageStatusResolver = packageStatusResolver;
    this.reverseProxyOptions = reverseProxyOptions;
    this.logger = logger;
  }

  /// <summary>
  /// Only the global options of the given configuration survive, because UpdateReroutes replaces
  /// its routes with an empty list.
  /// </summary>
  public string AddOrReplace(IInternalConfiguration internalConfiguration)
  {
    currentConfiguration = internalConfiguration;
    UpdateReroutes();
    return string.Empty;
  }

  public IInternalConfiguration Get()
  {
    // The lock stops two parallel first calls from both building the routes.
    lock (locker) {
      if (IsInitialized is false &&
        packageStatusResolver.SystemStatus == SystemStatus.Running)
        Initialize();

      return currentConfiguration;
    }
  }

  /// <summary>
  /// Routes are removed at once, not rebuilt here; the next Get made while Running does the build.
  /// </summary>
  public void UpdateReroutes()
  {
    lock (locker) {
      IsInitialized = false;
      currentConfiguration = WithRoutes(currentConfiguration, []);
    }
  }

  private void Initialize()
  {
    try {
      // Keeps settings with a non-empty name, groups the routes by their parent settings, then
      // keeps one settings entry per name, the one with the lowest Id. Example: two entries named
      // "orders" with Ids 3 and 7 give routes only for Id 3.
      var microserviceRoutes =
        microserviceScope.ExecuteRead(service =>
          service.Get()
            .Where(x => !string.IsNullOrEmpty(x.ParentSettings.Name))
            .ToArray())
        .GroupBy(x => x.ParentSettings.Id)
        .Select(x => new {
          ParentSettings = x.First().ParentSettings,
          Routes = x.ToArray()
        })
        .GroupBy(x => x.ParentSettings.Name)
        .Select(x => x.OrderBy(v => v.ParentSettings.Id).First());

      var routes = new List<Route>();
      foreach (var route in microserviceRoutes.SelectMany(x => GetReRoutes(x.ParentSettings, x.Routes)))
        routes.Add(route);

      // Server routes come after the microservice routes in the list.
      foreach (var route in GetDorsanexServerReRoutes())
        routes.Add(route);

      currentConfiguration = WithRoutes(currentConfiguration, routes.ToArray());
      // Stays false if anything above throws, so the next Get tries again.
      IsInitialized = true;
    }
    catch (Exception error)
    {
      logger.LogError(error, "Exception during initialization of Ocelot routes");
    }
  }

  /// <summary>
  /// Each provider adds its own routes for one microservice. The timeout goes in as whole seconds,
  /// cut off rather than rounded: 90.9 s becomes 90.
  /// </summary>
  private IEnumerable<Route> GetReRoutes(MicroserviceSettings settings, MicroserviceRouteSettings[] routes)
    =>
    reroutesProviders.SelectMany(x => x.GetReRoutesForMicroservice(settings, routes, (int)reverseProxyOptions.CurrentValue.Timeout.TotalSeconds));

  /// <summary>
  /// Copies every global option named here onto a new configuration with the given routes. A null
  /// configuration gives null options and the default version policy.
  /// </summary>
  private static InternalConfiguration WithRoutes(IInternalConfiguration configuration, Route[] routes) =>
    new InternalConfiguration(routes)
    {
      AdministrationPath = configuration?.AdministrationPath,
      AuthenticationOptions = configuration?.AuthenticationOptions,
      CacheOptions = configuration?.CacheOptions,
      DownstreamHttpVersion = configuration?.DownstreamHttpVersion,
      DownstreamHttpVersionPolicy = configuration?.DownstreamHttpVersionPolicy ?? default,
      DownstreamScheme = configuration?.DownstreamScheme,
      HttpHandlerOptions = configuration?.HttpHandlerOptions,
      LoadBalancerOptions = configuration?.LoadBalancerOptions,
      MetadataOptions = configuration?.MetadataOptions,
      QoSOptions = configuration?.QoSOptions,
      RateLimitOptions = configuration?.RateLimitOptions,
      RequestId = configuration?.RequestId,
      ServiceProviderConfiguration = configuration?.ServiceProviderConfiguration,
      Timeout = configuration?.Timeout
    };

  /// <summary>
  /// Each server gets two routes: plain HTTP under "dorsanex-server/{Id}" and websocket under
  /// "dorsanex-server/{Id}/signalr".
  /// </summary>
  private IEnumerable<Route> GetDorsanexServerReRoutes() {
    // Being an iterator, this query runs when Initialize enumerates it, inside its try block.
    var servers = systemSessionExecutor.Execute(
      () => Query.All<Server>().Select(x => new {
        x.Id,
        x.HostName,
        x.Port
      }).ToArray(), TransactionMode.Normal);

    foreach (var server in servers) {
      // A blank host name falls back to 127.0.0.1.
      var hostName = string.IsNullOrWhiteSpace(server.HostName) ? IPAddress.Loopback.ToString() : server.HostName;
      // Matches any method under the server's path, with an empty downstream path, and passes each
      // call through the DORSANEX Server handler.
      yield return new OcelotHttpReRouteBuilder(
        new Uri($"http://{hostName}:{server.Port}"),
        $"dorsanex_server_{server.Id}",
        $"dorsanex-server/{server.Id}",
        string.Empty,
        MicroserviceHttpMethod.Any)
        .WithDelegatingHandlers("DorsanexServerOcelotRequestHandler")
        .WithPriority(int.MaxValue - 1)
        .Build();

      // One priority step above the HTTP route, whose upstream path is a prefix of this one, so
      // the signalr path has its own route.
      yield return new OcelotSocketReRouteBuilder(
          new Uri($"ws://{hostName}:{server.Port}"),
          $"dorsanex_server_{server.Id}_signalr",
          $"dorsanex-server/{server.Id}/signalr",
          "signalr",
          useExactPath: true)
        .WithDelegatingHandlers("DorsanexServerOcelotRequestHandler")
        .WithPriority(int.MaxValue)
        .Build();
    }
  }
}
