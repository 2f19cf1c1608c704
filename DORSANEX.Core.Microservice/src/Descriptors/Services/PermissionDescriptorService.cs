/*
 * Checks that every permission required by the registered providers exists in the configured list,
 * and turns that list into translated descriptors. The check raises
 * MissingRequiredPermissionsException naming each unknown key and where it was required; Get
 * translates each configured value and keeps its key.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice.AuthorizationOptions;
using DORSANEX.Core.Microservice.Exceptions;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Core.Microservice.Permissions.Providers;

namespace DORSANEX.Core.Microservice.Descriptors.Services
{
    public class PermissionDescriptorService : IPermissionDescriptorService
    {
        private readonly DorsanexAuthorizationOptions authorizationOptions;

        private readonly ILocalizationService localizationService;

        private readonly IEnumerable<IRequiredPermissionsProvider> requiredPermissionsProviders;

        public PermissionDescriptorService(
            DorsanexAuthorizationOptions authorizationOptions,
            ILocalizationService localizationService,
            IEnumerable<IRequiredPermissionsProvider> requiredPermissionsProviders)
        {
            this.authorizationOptions = authorizationOptions;
            this.localizationService = localizationService;
            this.requiredPermissionsProviders = requiredPermissionsProviders;
        }

        private PermissionDescriptor BuildPermission(KeyValuePair<string, string> source)
        {
            return new PermissionDescriptor(source.Key, localizationService.Translate(source.Value));
        }

        private IEnumerable<PermissionSearchResult> GetRequiredPermissions()
        {
            // Groups the found permissions by key and joins their locations, quoted, into one
            // string. For example, key "X" found at A and B gives "'A', 'B'".
            return requiredPermissionsProviders
                .SelectMany(x => x.FindRequiredPermissions())
                .GroupBy(x => x.PermissionKey)
                .Select(x => new PermissionSearchResult(x.Key, string.Join(", ", x.Select(v => ($"'{v.PermissionLocation}'")))));
        }

        public void EnsureRequiredPermissionsAreAvailable()
        {
            var requiredPermissions = GetRequiredPermissions();
            // Key lookup is case-sensitive, as the HashSet uses the default string comparer.
            var currentPermissions = new HashSet<string>(authorizationOptions.AvailablePermissions.Keys);

            var unknownPermissions = requiredPermissions
                .Where(x => !currentPermissions.Contains(x.PermissionKey))
                .ToArray();
            // Every unknown key is collected first, so one exception lists them all.
            if (unknownPermissions.Any())
            {
                throw new MissingRequiredPermissionsException(unknownPermissions);
            }
        }

        public IEnumerable<PermissionDescriptor> Get()
        {
            // Lazy: the text is translated each time the result is enumerated.
            return authorizationOptions.AvailablePermissions.Select(BuildPermission);
        }
    }
}
