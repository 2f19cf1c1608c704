/*
 * Registers RouteInfo entries and returns them as an array.
 */
namespace Lanlafen.Aldelin.Host.Security;

public interface IRouteManager
{
    void Initialize();

    void RegisterRoute(RouteInfo routeInfo);

    RouteInfo[] GetRoutes();
}
