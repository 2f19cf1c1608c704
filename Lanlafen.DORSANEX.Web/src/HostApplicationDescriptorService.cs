using System;
using System.Linq;
using System.Reflection;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Descriptors.Services;

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// The host's own descriptor at api/ApplicationDescriptor: the host is the gateway, so it has no
    /// microservice Guid and no root routes of its own; its permissions are the infrastructure roles
    /// of CorePermissions, the same ones its authorization policies are built from.
    /// </summary>
    public class HostApplicationDescriptorService : IApplicationDescriptorService
    {
        public const string HostName = "Host";

        private readonly ILocalizationService localizationService;

        public HostApplicationDescriptorService(ILocalizationService localizationService)
        {
            this.localizationService = localizationService;
        }

        public ApplicationDescriptor Get()
        {
            return new ApplicationDescriptor
            {
                Name = HostName,
                Guid = Guid.Empty,
                DisplayName = localizationService.Translate(HostName),
                AvailablePermissions = typeof(CorePermissions).GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Select(x => new PermissionDescriptor(x.GetValue(null)?.ToString(), localizationService.Translate(x.Name)))
                    .ToArray(),
                AvailableRootRoutes = Array.Empty<BaseRouteDescriptor>()
            };
        }
    }
}
