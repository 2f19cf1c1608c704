/*
 * Handles technology components under api/TechnologyComponent by calling
 * ITechnologyComponentService, each time with the model type it should return. The class does not
 * derive from Controller. It is still found by its Controller suffix, but it has no HttpContext or
 * other helpers. Routes put the verb before the id, as in get/{id}, and removal uses HTTP DELETE
 * instead of a POST to delete.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.Technologies.Component;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class TechnologyComponentController {
        private readonly ITechnologyComponentService technologyComponentService;

        [HttpGet("get/{id}")]
        public TechnologyComponentViewModel Get(long id)
        {
            return technologyComponentService.Get<TechnologyComponentViewModel>(id);
        }

        [HttpPost("getByOperation/{technologyOperationId}")]
        public GridRequestResult<TechnologyComponentViewModel> GetByOperation(long technologyOperationId, [FromBody] GridRequestOptions gridOptions)
        {
            // The service returns every component of the operation, and GridRequestProcessor then
            // applies the grid options to them, using camel-case names.
            return GridRequestProcessor.ToGridRequestResult(technologyComponentService.GetByOperation<TechnologyComponentViewModel>(technologyOperationId), gridOptions, GridRequestProcessor.CamelCaseRenamer);
        }

        [HttpPost("add")]
        public TechnologyComponentEditModel Add([FromBody] TechnologyComponentEditModel model)
        {
            // The type argument tells the service which model to return, so the client gets the
            // edit model back with any values the service set.
            return technologyComponentService.Create<TechnologyComponentEditModel>(model);
        }

        [HttpPost("edit")]
        public TechnologyComponentEditModel Edit([FromBody] TechnologyComponentEditModel model)
        {
            return technologyComponentService.Update<TechnologyComponentEditModel>(model);
        }

        /// <summary>
        /// Unlike the other controllers, removal is an HTTP DELETE with the id in the path.
        /// </summary>
        [HttpDelete("remove/{id}")]
        public void Remove(long id)
        {
            technologyComponentService.Remove(id);
        }

        public TechnologyComponentController(ITechnologyComponentService technologyComponentService)
        {
            this.technologyComponentService = technologyComponentService;
        }
    }
}
