/*
 * Adds an OData POST action to the read-only controller. A posted DTO that passes model-state
 * validation goes to the shared entity service, and the service's result is returned as a Created
 * response.
 */
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace DORSANEX.Core.Odata.Controllers
{
    public abstract class BaseCreatableEntityController<TDto> : BaseReadonlyEntityController<TDto>
        where TDto : DORSANEX.Core.Contracts.IIdContainer
    {
        public BaseCreatableEntityController(IEntityService<TDto> service) : base(service)
        {
        }

        public virtual Task<IActionResult> Post([FromBody] TDto model)
        {
            if (!ModelState.IsValid)
                return Task.FromResult<IActionResult>(BadRequest(ModelState));

            // The response carries the service's returned DTO, not the posted model, so clients
            // see any values the service sets.
            var result = service.Add(model);
            return Task.FromResult<IActionResult>(Created(result));
        }
    }
}
