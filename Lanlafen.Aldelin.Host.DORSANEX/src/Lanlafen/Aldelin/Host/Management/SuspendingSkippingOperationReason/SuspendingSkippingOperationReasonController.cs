/*
 * Manages suspending and skipping operation reasons under api/SuspendingSkippingOperationReason
 * through a grid repository. View models go out and input models come in. Any signed-in user may
 * read single reasons, the full list, the grid and the extra-field schema. Creating, updating,
 * deleting and asking for the next sort order need the SuspendSkippingOperationReasonManage right.
 */
using DORSANEX.Core.Grid;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Management.SuspendingSkippingOperationReason;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.Management.SuspendingSkippingOperationReason
{
    [Authorize]
    [Route("api/[controller]")]
    public class SuspendingSkippingOperationReasonController : Controller
    {
        private readonly IGridDtoRepository<SuspendingSkippingOperationReasonViewModel, SuspendingSkippingOperationReasonInputModel> repository;
        private readonly IExtraFieldsService extraFieldsService;
        private readonly ISortOrderGetter sortOrderGetter;

        public SuspendingSkippingOperationReasonController(IGridDtoRepository<SuspendingSkippingOperationReasonViewModel, SuspendingSkippingOperationReasonInputModel> repository,
            IExtraFieldsService extraFieldsService,
            ISortOrderGetter sortOrderGetter)
        {
            this.repository = repository;
            this.extraFieldsService = extraFieldsService;
            this.sortOrderGetter = sortOrderGetter;
        }

        [HttpGet("{id}/get")]
        public SuspendingSkippingOperationReasonViewModel Get(long id)
        {
            return repository.Get(id);
        }

        [HttpGet("list")]
        public IEnumerable<SuspendingSkippingOperationReasonViewModel> GetList()
        {
            // ToArray runs the repository query here, while the request is still open, instead of
            // leaving it for the serializer.
            return repository.Get().ToArray();
        }

        /// <summary>
        /// Returns the repository's view of the saved record, so the client receives whatever
        /// values the repository filled in.
        /// </summary>
        [HttpPost("create")]
        [Demand(AccessRight.SuspendSkippingOperationReasonManage)]
        public SuspendingSkippingOperationReasonViewModel Create([FromBody] SuspendingSkippingOperationReasonInputModel model)
        {
            return repository.Add(model);
        }

        /// <summary>
        /// No id comes from the route, so the repository must find the record from the model alone.
        /// </summary>
        [HttpPost("update")]
        [Demand(AccessRight.SuspendSkippingOperationReasonManage)]
        public SuspendingSkippingOperationReasonViewModel Update([FromBody] SuspendingSkippingOperationReasonInputModel model)
        {
            return repository.Update(model);
        }

        /// <summary>
        /// Uses POST rather than DELETE, with the id taken from the route.
        /// </summary>
        [HttpPost("{id}/delete")]
        [Demand(AccessRight.SuspendSkippingOperationReasonManage)]
        public void Delete(long id)
        {
            repository.Delete(id);
        }

        [HttpGet("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
        {
            // The schema is looked up under the SuspendingSkippingOperationReason owner type. Extra
            // fields for these reasons must be registered under that key.
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.SuspendingSkippingOperationReason);
        }

        [HttpPost("grid")]
        public GridRequestResult<SuspendingSkippingOperationReasonViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // No field renamer is passed here, unlike the structure profile grid, so grid field
            // names go to the repository as the client sent them.
            return repository.GetGrid(gridRequestOptions);
        }

        [HttpGet("nextSortOrder")]
        [Demand(AccessRight.SuspendSkippingOperationReasonManage)]
        public int GetNextSortOrder()
        {
            // The next sort order is computed over OperationRunSuspendReason entities, so new
            // reasons are placed after the existing ones of that type.
            return sortOrderGetter.GetNextSortOrder<OperationRunSuspendReason>();
        }
    }
}
