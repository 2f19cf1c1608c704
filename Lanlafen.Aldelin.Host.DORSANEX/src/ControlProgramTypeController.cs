/*
 * Exposes HTTP endpoints to read and maintain control program types, passing each call to an
 * injected grid repository. Reads need only an authenticated user, while create, update and delete
 * also demand a permission. The extra field schema comes from a shared helper keyed by this
 * entity's owner type, and grid paging and filtering are left entirely to the repository.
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
    /// <summary>
    /// This class-level attribute covers every action, so the write actions check their Demand on
    /// top of authentication.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ControlProgramTypeController : Controller
    {
        private readonly IGridDtoRepository<ControlProgramTypeViewModel, ControlProgramTypeInputModel> repository;
        private readonly IExtraFieldsService extraFieldsService;

        /// <summary>
        /// Both dependencies are kept read-only, and the extra fields service is used only by
        /// GetExtraFieldSchema.
        /// </summary>
        public ControlProgramTypeController(IGridDtoRepository<ControlProgramTypeViewModel, ControlProgramTypeInputModel> repository, IExtraFieldsService extraFieldsService)
        {
            this.repository = repository;
            this.extraFieldsService = extraFieldsService;
        }

        [HttpGet("{id}/get")]
        public ControlProgramTypeViewModel Get(long id)
        {
            return repository.Get(id);
        }

        /// <summary>
        /// The type with the lowest id counts as the default; returns null when no types exist.
        /// </summary>
        [HttpGet("default")]
        public ControlProgramTypeViewModel GetDefault()
        {
            // The order comes from OrderBy over every item Get returns, not from the repository's
            // own order; for example, ids 7, 3 and 12 give the type with id 3.
            return repository.Get().OrderBy(model => model.Id).FirstOrDefault();
        }

        [HttpGet("list")]
        public IEnumerable<ControlProgramTypeViewModel> GetList()
        {
            // Materialized so the query runs while the request is still open.
            return repository.Get().ToArray();
        }

        /// <summary>
        /// Write actions share the permission id used by ControlProgramMetaTagController.
        /// </summary>
        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ControlProgramTypeViewModel Create([FromBody] ControlProgramTypeInputModel model)
        {
            return repository.Add(model);
        }

        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ControlProgramTypeViewModel Update([FromBody] ControlProgramTypeInputModel model)
        {
            // No id comes from the route, so the model alone decides which record the repository
            // changes.
            return repository.Update(model);
        }

        [HttpPost("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id)
        {
            repository.Delete(id);
        }

        [HttpGet("extraFieldSchema")]
        public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
        {
            // The owner type picks which extra field definitions come back, so it must match this
            // entity.
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ControlProgramType);
        }

        [HttpPost("grid")]
        public GridRequestResult<ControlProgramTypeViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // Unlike the meta tag grid, values are not localized here.
            return repository.GetGrid(gridRequestOptions, renamer: null);
        }
    }
}
