/*
 * Describes this service to the gateway: its name, display name, identifier, permissions and root
 * routes.
 */
using System;

namespace DORSANEX.Core.Microservice.Descriptors
{
    public class ApplicationDescriptor
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public Guid Guid { get; set; }

        public PermissionDescriptor[] AvailablePermissions { get; set; }

        public BaseRouteDescriptor[] AvailableRootRoutes { get; set; }
    }
}
