/*
 * Exposes create, read, update and delete actions for control program meta tags, backed by a grid
 * DTO repository. Callers only need to be authenticated to read, list, get the schema or query the
 * grid. Create, update and delete also demand ManageReferenceBooks. The extra-field schema comes
 * from the extra fields service, restricted to the ControlProgramTag owner type.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class ControlProgramMetaTagController : Controller
    {
        [HttpGet("{id}/get")]
        public ControlProgramMetaTagViewModel Get(long id)
        {
            return repository.Get(id);
        }

        [HttpGet("list")]
        public IEnumerable<ControlProgramMetaTagViewModel> GetList()
        {
            // ToArray enumerates the repository result inside the action, before the response is
            // serialized.
            return repository.Get().ToArray();
        }

        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ControlProgramMetaTagViewModel Create([FromBody] ControlProgramMetaTagInputModel model)
        {
            return repository.Add(model);
        }

        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public ControlProgramMetaTagViewModel Update([FromBody] ControlProgramMetaTagInputModel model)
        {
            // The route carries no id, so the input model alone identifies the record to update.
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
            // Only fields registered for the ControlProgramTag owner type are returned.
            return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ControlProgramTag);
        }

        [HttpPost("grid")]
        public GridRequestResult<ControlProgramMetaTagViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // No renamer is supplied, and enum values in grid results are localized through
            // EnumExtensions.GetLocalization.
            return repository.GetGrid(gridRequestOptions, renamer: null, localizer: EnumExtensions.GetLocalization);
        }

        public ControlProgramMetaTagController(IGridDtoRepository<ControlProgramMetaTagViewModel, ControlProgramMetaTagInputModel> repository, IExtraFieldsService extraFieldsService)
        {
            this.repository = repository;
            this.extraFieldsService = extraFieldsService;
        }

        private readonly IGridDtoRepository<ControlProgramMetaTagViewModel, ControlProgramMetaTagInputModel> repository;
        private readonly IExtraFieldsService extraFieldsService;
    }
}
