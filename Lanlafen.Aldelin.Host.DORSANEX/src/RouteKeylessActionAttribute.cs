/*
 * Absolute /api/controller/action route; the leading slash skips any controller-level prefix.
 */
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class RouteKeylessActionAttribute : RouteAttribute
{
    public RouteKeylessActionAttribute()
        : base("/api/[controller]/[action]")
    {
    }
}
