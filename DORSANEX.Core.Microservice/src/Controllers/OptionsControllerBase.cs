/*
 * Base controller that reads and writes one options type T through an options service, for callers
 * with the ManageMicroservices permission.
 */
using System;
using DORSANEX.Core.Microservice.Permissions;
using DORSANEX.Core.Options;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Core.Microservice.Controllers
{
    [Demand(CorePermissions.ManageMicroservices)]
    public class OptionsControllerBase<T> : ControllerBase
    {
        private readonly IApplicationOptionsService<T> service;

        [HttpPost]
        public void Post([FromBody] T model)
        {
            if (!ModelState.IsValid)
            {
                // A body that fails model validation is rejected before it reaches the service.
                throw new InvalidOperationException();
            }

            service.Update(model);
        }

        [HttpGet]
        public T Get()
        {
            var result = service.Get();
            // A null from the service is turned into an exception, so a GET never returns an empty
            // body.
            if (result == null)
            {
                throw new ApplicationException($"Method '{nameof(Get)}' of underlying service '{service.GetType().FullName}' returned null object. " +
                                               $"Service can return only non null IQueryable object");
            }

            return result;
        }

        public OptionsControllerBase(IApplicationOptionsService<T> service)
        {
            this.service = service;
        }
    }
}
