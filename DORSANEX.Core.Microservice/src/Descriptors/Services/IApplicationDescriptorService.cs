/*
 * Returns the ApplicationDescriptor through a single synchronous Get call.
 */
namespace DORSANEX.Core.Microservice.Descriptors.Services;

public interface IApplicationDescriptorService
{
    ApplicationDescriptor Get();
}
