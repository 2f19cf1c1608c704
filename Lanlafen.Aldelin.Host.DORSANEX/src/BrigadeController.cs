/*
 * Serves the brigade reference book through one grid DTO repository: single and list reads,
 * create, update and delete, plus the extra-field schema and a grid query. Reads need only
 * authentication. Create, update and delete also demand the ManageReferenceBooks permission.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class BrigadeController : Controller
{
    private readonly IGridDtoRepository<BrigadeViewModel, BrigadeInputModel> repository;
    private readonly IExtraFieldsService extraFieldsService;

    public BrigadeController(IGridDtoRepository<BrigadeViewModel, BrigadeInputModel> repository, IExtraFieldsService extraFieldsService)
    {
        this.repository = repository;
        this.extraFieldsService = extraFieldsService;
    }

    [HttpGet("{id}/get")]
    public BrigadeViewModel Get(long id)
    {
        return repository.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<BrigadeViewModel> GetList()
    {
        // ToArray runs the repository query inside the action, before the result is serialized.
        return repository.Get().ToArray();
    }

    [HttpPost("create")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public BrigadeViewModel Create([FromBody] BrigadeInputModel model)
    {
        return repository.Add(model);
    }

    [HttpPost("update")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public BrigadeViewModel Update([FromBody] BrigadeInputModel model)
    {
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
        // Asks the shared helper for the extra-field schema of the Brigade owner type.
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.Brigade);
    }

    [HttpPost("grid")]
    public GridRequestResult<BrigadeViewModel> GetGrid([FromBody]GridRequestOptions gridRequestOptions)
    {
        // CamelCaseRenamer is passed so that the field names in the client's grid options are
        // mapped by that renamer for the repository.
        return repository.GetGrid(gridRequestOptions, GridRequestProcessor.CamelCaseRenamer);
    }
}
