/*
 * Lists PermissionDescriptor entries and offers a check that required permissions are available.
 */
using System.Collections.Generic;

namespace DORSANEX.Core.Microservice.Descriptors.Services;

public interface IPermissionDescriptorService
{
	void EnsureRequiredPermissionsAreAvailable();

	IEnumerable<PermissionDescriptor> Get();
}
