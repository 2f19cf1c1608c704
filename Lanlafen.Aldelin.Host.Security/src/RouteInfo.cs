/*
 * Describes one route for menus and access: the rule deciding who may use it, the route pattern,
 * module id, a title function, styling and flags, child routes and menu position, which
 * RouteManager uses for ordering.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.Aldelin.Host.Security
{
  // Serializing
  [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
  // External initialization
  [SuppressMessage("ReSharper", "MethodOverloadWithOptionalParameter")]
  public sealed class RouteInfo
  {
    /// <summary>
    /// Invoked on every read of Title and Text, so both return the same string; a null function
    /// throws there, not in the constructor.
    /// </summary>
    private readonly Func<string> titleFunc;

    public RouteRule Rule { get; private set; }
    public string Route { get; private set; }
    public string ModuleId { get; private set; }
    public string Title => titleFunc.Invoke();
    public string Text => titleFunc.Invoke();
    public string Css { get; set; }
    public bool IsModule { get; set; }
    public bool IsSettings { get; set; }
    public bool IsOutside { get; set; }
    public string Url { get; set; }
    public List<RouteInfo> ChildRoutes { get; set; }
    public int MenuOrder { get; set; }
    /// <summary>
    /// At the default of 99 the RouteManager sort key is at least 9900, placing the route after
    /// routes in lower groups whose MenuOrder is below 100.
    /// </summary>
    public int MenuGroup { get; set; } = 99;

    public RouteInfo(RouteRule rule, string route, string moduleId, Func<string> titleFunc, bool isSettings = false)
    {
      Rule     = rule;
      Route    = route;
      ModuleId = moduleId;
      this.titleFunc = titleFunc;
      ChildRoutes = new List<RouteInfo>();
      IsSettings = isSettings;
    }

    /// <summary>
    /// Without a rule the route uses RouteRule.Allways.
    /// </summary>
    public RouteInfo(string route, string moduleId, Func<string> titleFunc, bool isSettings = false) : this(RouteRule.Allways, route, moduleId, titleFunc, isSettings)
    {
    }
  }
}
