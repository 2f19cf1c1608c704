/*
 * Exposes one options type T over OData, and only to callers holding the ManageMicroservices
 * permission. A read returns the live value from the options monitor. A PATCH loads the value from
 * the application options service, applies only the fields present in the request delta, and
 * writes the result back through that service.
 */
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Core.Options;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace DORSANEX.Core.Microservice.Controllers
{
    [Demand(CorePermissions.ManageMicroservices)]
    public class OptionsController<T> : ODataController where T : class,new()
    {
        private readonly IOptionsMonitor<T> options;
        private readonly IApplicationOptionsService<T> optionsService;

        public OptionsController(IOptionsMonitor<T> options,IApplicationOptionsService<T> optionsService)
        {
            this.options = options;
            this.optionsService = optionsService;
        }
        public T Get()
        {
            return this.options.CurrentValue;
        }

        public IActionResult Patch([FromBody] Delta<T> delta)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The patch starts from the options service's copy, not from the monitor's
            // CurrentValue that Get returns.
            var options = this.optionsService.Get();
            delta.Patch(options);
            this.optionsService.Update(options);
            return Ok();
        }
    }
}
