/*
 * Builds the navigation menu for the current caller by checking each route rule from IRouteManager
 * and mapping the route tree into MenuItem objects. Callers with token permissions skip the checks
 * entirely. Top-level routes are always returned; an unavailable one keeps its title and styling
 * but its Route and Url are "dorsanex" and its ModuleId is "index". Child routes that fail the
 * check are left out completely. Check results are cached per request by rule Id.
 */
namespace Lanlafen.Aldelin.Host.Security;

using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using global::DORSANEX.Core.Security;

using Lanlafen.Aldelin.Host.Security;


[Authorize]
[Route("api/[controller]")]
public class MenuController : Controller
{
  private readonly IUserStore userStore;
  private readonly ICurrentUserProvider userProvider;
  private readonly IPermissionService permissionService;
  private readonly ITokenPermissionsService tokenPermissionsService;
  private readonly IRouteManager routeManager;

  public MenuController(
      IUserStore userStore,
      ICurrentUserProvider userProvider,
      IPermissionService permissionService,
      ITokenPermissionsService tokenPermissionsService,
      IRouteManager routeManager)
  {
    this.userStore = userStore;
    this.userProvider = userProvider;
    this.permissionService = permissionService;
    this.tokenPermissionsService = tokenPermissionsService;
    this.routeManager = routeManager;
  }

  /// <summary>
  /// Получить список элементов меню
  /// </summary>
  [HttpGet("getMenuItems")]
  public IEnumerable<MenuItem> GetMenuItems()
  {
    var currentUserSid = userProvider.GetCurrentUserSid();
    var tokenHasPermissions = tokenPermissionsService.HasTokenPermissions(currentUserSid);
    // The predicate is declared before the branch so the top-level projection and the local
    // child-route function use the same check.
    System.Func<RouteRule, bool> routeAvailable;

    // У токенов особенные разрешения, проверять на сервере не нужно, для фронта всё разрешим,
    // проверки на клиенте для них нет и они самостоятельно не открывают страницы для которых не достаточно прав
    if (tokenHasPermissions)
    {
      routeAvailable = _ => true;
    }
    else
    {
      // If no user matches the SID, userInfo stays null, routeSubject becomes null, and rule.Check
      // is then called with null.
      userStore.TryGetUserInfoBySid(currentUserSid, out var userInfo, false);
      var routeSubject = userInfo != null
        ? new RouteSubject(userInfo.SID, permissionService.GetUserPermissions(userInfo.Id).ToArray())
        : null;
      // The cache lives only for this request and is keyed by rule Id, so rules sharing an Id are
      // checked once and get the same result.
      var checkedRoutes = new Dictionary<string, bool>();
      routeAvailable = rule =>
      {
        if (checkedRoutes.TryGetValue(rule.Id, out var available))
          return available;
        available = rule.Check(routeSubject);
        checkedRoutes.Add(rule.Id, available);
        return available;
      };
    }

    // Children are computed even for unavailable top-level routes, so a blocked parent can still
    // list its permitted children.
    var result =
      routeManager
        .GetRoutes()
        .Select(routeInfo => (routeInfo, available: routeAvailable(routeInfo.Rule)))
        .Select(c => new MenuItem
        {
          Route = c.available ? c.routeInfo.Route : "dorsanex",
          ModuleId = c.available ? c.routeInfo.ModuleId : "index",
          Title = c.routeInfo.Title,
          Css = c.routeInfo.Css,
          Text = c.routeInfo.Text,
          IsModule = c.routeInfo.IsModule,
          IsSettings = c.routeInfo.IsSettings,
          Url = c.available ? c.routeInfo.Url ?? c.routeInfo.Route : "dorsanex",
          IsOutside = c.routeInfo.IsOutside,
          Childs = GetPermittedChildRoutes(c.routeInfo.ChildRoutes).ToArray(),
          MenuGroup = c.routeInfo.MenuGroup,
          IsAvaliable = c.available
        });
    // The query is lazy; ToList runs all checks here, while the captured subject and cache are
    // still in scope.
    return result.ToList();

    // This recurses through the tree, and a failed child is dropped with its whole subtree. For
    // example, if child B fails under parent A, B's passing grandchild C never appears.
    IEnumerable<MenuItem> GetPermittedChildRoutes(IEnumerable<RouteInfo> routes)
    {
      return routes
        .Where(routeInfo => routeAvailable(routeInfo.Rule))
        .Select(routeInfo => new MenuItem
        {
          Route = routeInfo.Route,
          ModuleId = routeInfo.ModuleId,
          Title = routeInfo.Title,
          Css = routeInfo.Css,
          Text = routeInfo.Text,
          IsModule = routeInfo.IsModule,
          IsSettings = routeInfo.IsSettings,
          Url = routeInfo.Url ?? routeInfo.Route,
          IsOutside = routeInfo.IsOutside,
          Childs = GetPermittedChildRoutes(routeInfo.ChildRoutes).ToArray(),
          MenuGroup = routeInfo.MenuGroup,
          IsAvaliable = true
        });
    }
  }
}
