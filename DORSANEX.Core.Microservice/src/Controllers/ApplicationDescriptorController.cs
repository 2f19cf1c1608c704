using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Descriptors.Services;
using DORSANEX.Core.Microservice.Permissions;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Core.Microservice.Controllers
{
    [Route("api/[controller]")]
    [Demand("D0D81B8E-FCEF-4187-9392-E75442A7C42B")]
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
            var result = microserviceDescriptorService.Get();

            return result;
        }
    }
}
