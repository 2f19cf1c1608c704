/*
 * Base controller that picks a DORSANEX server client from the serverName route value on each use.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Base for controllers that reach a DORSANEX server client; the server comes from the serverName route
/// value.
/// </summary>
[Demand(DORSANEXPermission.ManageDrivers)]
public abstract class DorsanexServerClientController<TClient>(ServerManager serverManager) : Controller where TClient : IDorsanexServerClient
{
  /// <summary>
  /// Kept protected so derived controllers can make other ServerManager calls for the same server.
  /// </summary>
  protected readonly ServerManager ServerManager = serverManager;

  /// <summary>
  /// Resolved again on each access, with no caching, using the current request's server name.
  /// </summary>
  protected TClient Client => ServerManager.GetClient<TClient>(serverName);

  /// <summary>
  /// Throws InvalidOperationException when the route value is absent, null, empty or whitespace, so
  /// an action fails rather than running against an unnamed server.
  /// </summary>
  protected string serverName =>
    Request.RouteValues.TryGetValue(ServerNameParameterFilter.ServerName, out var name)
      ? name?.ToString() is not { } str || string.IsNullOrWhiteSpace(str)
        ? throw new InvalidOperationException("Missing part of route: " + ServerNameParameterFilter.ServerName)
        : str
      : throw new InvalidOperationException("Missing part of route: " + ServerNameParameterFilter.ServerName);
}
