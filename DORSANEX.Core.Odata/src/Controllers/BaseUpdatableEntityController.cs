/*
 * Adds an OData PATCH action to the create and read actions. After validation, the current entity
 * is loaded by key, the partial changes are applied onto it, and the patched object is saved
 * through service.Update.
 */
using DORSANEX.Core.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace DORSANEX.Core.Odata.Controllers
{
    /// <summary>
    /// The class constraint is needed because Delta&lt;T&gt; only accepts reference types.
    /// </summary>
    public abstract class BaseUpdatableEntityController<TDto> : BaseCreatableEntityController<TDto>
    where TDto: class, DORSANEX.Core.Contracts.IIdContainer
    {
        public BaseUpdatableEntityController(IEntityService<TDto> service) : base(service)
        {
        }

        /// <summary>
        /// Updates existing entity
        /// </summary>
        /// <param name="key">Entity key</param>
        /// <param name="changes">Patch document</param>
        /// <returns>Updated entity result</returns>
        public virtual Task<IActionResult> Patch([FromODataUri] long key, Delta<TDto> changes)
        {
            if (!ModelState.IsValid)
                return Task.FromResult<IActionResult>(BadRequest(ModelState));
            
            var model = service.Get(key);
            // Only properties set in the Delta are copied, so the others keep their stored values.
            changes.Patch(model);

            return Task.FromResult<IActionResult>(Updated(service.Update(model)));
        }
    }
}
