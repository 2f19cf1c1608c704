/*
 * Collects registered routes and returns them ordered by menu group, menu order and then title.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.Security;

public class RouteManager: IRouteManager
{
  private readonly List<RouteInfo> routes = [];

  public void Initialize()
  {
    routes.Clear();
  }

  public void RegisterRoute(RouteInfo routeInfo)
  {
    routes.Add(routeInfo);
  }

  public RouteInfo[] GetRoutes()
  {
    // Sort key is MenuGroup * 100 + MenuOrder: group 6 order 1 gives 601, while an order of 100 or
    // more runs into the next group.
    return routes
      .OrderBy(route=>route.MenuGroup * 100 + route.MenuOrder)
      .ThenBy(route=>route.Title)
      .ToArray();
  }
}
