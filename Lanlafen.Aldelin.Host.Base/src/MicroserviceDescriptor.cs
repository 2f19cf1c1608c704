/*
 * Describes a microservice: its name, display name, version and Guid, the permissions it offers as
 * key and display-name pairs, and its root routes with their HTTP methods and socket flag. Both
 * arrays start empty rather than null.
 */
namespace Lanlafen.Aldelin.Host.Base;

public class MicroserviceDescriptor
{
   public string Version { get; set; }
   public string Name { get; set; }
   public Guid Guid { get; set; }
   public string DisplayName { get; set; }
   public ApplicationPermissionDescriptor[] AvailablePermissions { get; set; } = [];
   public RouteDescriptor[] AvailableRootRoutes { get; set; } = [];
}

public class ApplicationPermissionDescriptor
{
   public string Key { get; set; }
   public string DisplayName { get; set; }
}

public class RouteDescriptor
{
   public string Route { get; set; }
   public MicroserviceHttpMethod HttpMethods { get; set; }
   public bool IsSocket { get; set; }
}
