/*
 * Route attribute for api/controller/{key}/action, which puts a key segment before the action
 * name.
 */
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class RouteActionByKeyAttribute : RouteAttribute
{
    public RouteActionByKeyAttribute()
        : base("api/[controller]/{key}/[action]")
    {
    }
}
