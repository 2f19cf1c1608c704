/*
 * Builds the descriptor the gateway reads from ApplicationDescriptorController. Name, identifier
 * and root routes come straight from the options; the display name is the name passed through
 * localization, and the permissions come from the permission descriptor service, so an
 * EmptyPermissionDescriptorService gives an empty list.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.MicroserviceOptions;

namespace DORSANEX.Core.Microservice.Descriptors.Services
{
    internal class ApplicationDescriptorService : IApplicationDescriptorService
    {
        private readonly IPermissionDescriptorService permissionDescriptorService;

        private readonly ILocalizationService localizationService;

        private readonly DorsanexMicroserviceOptions dorsanexMicroserviceOptions;

        public ApplicationDescriptorService(
            IPermissionDescriptorService permissionDescriptorService,
            ILocalizationService localizationService,
            DorsanexMicroserviceOptions dorsanexMicroserviceOptions)
        {
            this.permissionDescriptorService = permissionDescriptorService;
            this.localizationService = localizationService;
            this.dorsanexMicroserviceOptions = dorsanexMicroserviceOptions;
        }

        public ApplicationDescriptor Get()
        {
            var name = dorsanexMicroserviceOptions.Name;

            return new ApplicationDescriptor
            {
                Name = name,
                Guid = dorsanexMicroserviceOptions.Guid,
                DisplayName = localizationService.Translate(name),
                AvailablePermissions = permissionDescriptorService.Get().ToArray(),
                AvailableRootRoutes = dorsanexMicroserviceOptions.RootRoutes.ToArray()
            };
        }
    }
}
