using DORSANEX.Core.Services;
using Microsoft.AspNet.OData;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DORSANEX.Core.Odata.Controllers
{
    /// <summary>
    /// Base class for readonly entity controllers
    /// </summary>
    /// <typeparam name="TDto">Entity Dto</typeparam>
    public abstract class BaseReadonlyEntityController<TDto> : ODataController
        where TDto : DORSANEX.Core.Contracts.IIdContainer
    {
        /// <summary>
        /// Shared by every derived controller for reads and writes.
        /// </summary>
        protected readonly IEntityService<TDto> service;
        public BaseReadonlyEntityController(IEntityService<TDto> service)
        {
            this.service = service;
        }

        /// <summary>
        /// Gets full list of predefined entity Dtos
        /// </summary>
        /// <returns>List of Dtos (queryable)</returns>
        [EnableQueryAttribute]
        public virtual Task<IQueryable<TDto>> Get()
        {
            // A null queryable is treated as a service contract breach and surfaces as an
            // exception rather than an empty list.
            var result = service.Get();
            if (result == null)
                throw new ApplicationException($"Method '{nameof(Get)}' of underlying service '{service.GetType().FullName}' returned null object. " +
                    $"Service can return only non null IQueryable object");

            return Task.FromResult<IQueryable<TDto>>(result);
        }

        /// <summary>
        /// Gets specific entity by key
        /// </summary>
        /// <param name="key">Unique key of the entity</param>
        /// <returns>Entity</returns>
        [EnableQueryAttribute]
        public virtual Task<TDto> Get([FromODataUri] long key)
        {
            // A missing entity is not turned into a not-found reply here; a null result from the
            // service raises an exception instead.
            var result = service.Get(key);
            if (result == null)
                throw new ApplicationException($"Method '{nameof(Get)}' of underlying service '{service.GetType().FullName}' returned null object by key {key}. " +
                    $"Service can return only non null objects");

            return Task.FromResult<TDto>(result);
        }
    }
}
