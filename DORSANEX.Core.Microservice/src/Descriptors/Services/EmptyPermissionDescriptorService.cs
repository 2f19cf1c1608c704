/*
 * Permission source that reports no permissions and whose check never fails.
 */
using System.Collections.Generic;

namespace DORSANEX.Core.Microservice.Descriptors.Services
{
    public class EmptyPermissionDescriptorService : IPermissionDescriptorService
    {
        public void EnsureRequiredPermissionsAreAvailable()
        {
        }

        public IEnumerable<PermissionDescriptor> Get()
        {
            // The empty collection expression gives an empty sequence.
            return [];
        }
    }
}
