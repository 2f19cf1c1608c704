/*
 * Serves the reference book of exceeding-time reasons. Reads, grid queries and the extra-field
 * schema need only an authenticated user, while create, update, delete and the next sort order
 * also demand the reference-book management permission. All data work is delegated to a grid DTO
 * repository that takes input models and returns view models.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class ExceedingTimeReasonController : Controller
    {
        /// <summary>
        /// Does all reads and writes; the controller adds no checks of its own.
        /// </summary>
        private readonly IGridDtoRepository<ExceedingTimeReasonViewModel, ExceedingTimeReasonInputModel> repository;
        private readonly IExtraFieldsService extraFieldsService;
        private readonly ISortOrderGetter sortOrderGetter;

        [HttpGet("{id}/get")]
        public ExceedingTimeReasonViewModel Get(long id) => repository.Get(id);

        [HttpGet("list")]
        public IEnumerable<ExceedingTimeReasonViewModel> GetList()
        {
            // ToArray runs the repository query before the response is serialized.
            return repository
                .Get()
                .ToArray();
        }

        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ExceedingTimeReasonViewModel Create([FromBody] ExceedingTimeReasonInputModel model)
        {
            // The repository's view model of the new entry is returned unchanged.
            var createdModel = repository.Add(model);
            return createdModel;
        }

        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ExceedingTimeReasonViewModel Update([FromBody] ExceedingTimeReasonInputModel model)
        {
            return repository.Update(model);
        }

        [HttpPost("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id)
        {
            // The action is void, so a successful delete answers with an empty 200 response.
            repository.Delete(id);
        }

/// <summary>
        /// Returns extra fields schema, which was defined before
        /// </summary>
        /// <returns>Array of extra field models that is configured for exceeding time reasons</returns>
        [HttpGet("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
        {
            // The owner type selects the schema configured for exceeding-time reasons from the
            // extra-fields service.
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ExceedingTimeReason);
        }

        [HttpPost("grid")]
        public GridRequestResult<ExceedingTimeReasonViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            return repository.GetGrid(gridRequestOptions);
        }

        [HttpGet("nextSortOrder")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public int GetNextSortOrder()
        {
            // The next sort order is computed for ReferenceBookReasonsOfOvertime, not for the view
            // or input model types.
            return sortOrderGetter.GetNextSortOrder<ReferenceBookReasonsOfOvertime>();
        }

        public ExceedingTimeReasonController(IGridDtoRepository<ExceedingTimeReasonViewModel, ExceedingTimeReasonInputModel> repository,
            IExtraFieldsService extraFieldsService,
            ISortOrderGetter sortOrderGetter)
        {
            this.repository = repository;
            this.extraFieldsService = extraFieldsService;
            this.sortOrderGetter = sortOrderGetter;
        }
    }
}
