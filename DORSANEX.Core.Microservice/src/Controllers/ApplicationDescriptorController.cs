/*
 * Serves this service's descriptor over GET at api/ApplicationDescriptor. Only callers with the
 * ActAsGateway permission may call it.
 */
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Descriptors.Services;
using DORSANEX.Core.Microservice.Permissions;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Core.Microservice.Controllers
{
    [Route("api/[controller]")]
    [Demand(CorePermissions.ActAsGateway)]
    public class ApplicationDescriptorController : ControllerBase
    {
        private readonly IApplicationDescriptorService microserviceDescriptorService;

        public ApplicationDescriptorController(IApplicationDescriptorService microserviceDescriptorService)
        {
            this.microserviceDescriptorService = microserviceDescriptorService;
        }

        [HttpGet]
        public ApplicationDescriptor Get()
        {
            // The descriptor is built anew on each call, so its display name and permission names
            // are translated at the time of the request.
            var result = microserviceDescriptorService.Get();

            return result;
        }
    }
}
