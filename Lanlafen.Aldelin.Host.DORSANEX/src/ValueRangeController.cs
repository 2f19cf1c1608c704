/*
 * Serves the value range reference book by forwarding each request to one grid repository that
 * accepts ValueRangeInputModel and returns ValueRangeViewModel. Create, update and delete require
 * ManageReferenceBooks. Single and list reads, the grid and the extra field schema need only
 * authentication. The schema is produced by ExtraFieldSchemaHelper for the ValueRange owner type.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class ValueRangeController : Controller
{
    readonly IGridDtoRepository<ValueRangeViewModel, ValueRangeInputModel> repository;
    readonly IExtraFieldsService extraFieldsService;

    public ValueRangeController(IGridDtoRepository<ValueRangeViewModel, ValueRangeInputModel> repository, IExtraFieldsService extraFieldsService)
    {
        this.repository = repository;
        this.extraFieldsService = extraFieldsService;
    }

    [HttpGet("{id}/get")]
    public ValueRangeViewModel Get(long id)
    {
        return this.repository.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<ValueRangeViewModel> GetList()
    {
        // The list is materialized into an array before it is returned.
        return this.repository.Get().ToArray();
    }

    [HttpPost("create")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public ValueRangeViewModel Create([FromBody] ValueRangeInputModel model)
    {
        return this.repository.Add(model);
    }

    [HttpPost("update")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public ValueRangeViewModel Update([FromBody] ValueRangeInputModel model)
    {
        return this.repository.Update(model);
    }

    [HttpPost("{id}/delete")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public void Delete(long id)
    {
        this.repository.Delete(id);
    }

    [HttpGet("extraFieldSchema")]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ValueRange);
    }

    [HttpPost("grid")]
    public GridRequestResult<ValueRangeViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
        // Grid options are forwarded unchanged, and the repository applies them.
        return this.repository.GetGrid(gridRequestOptions);
    }
}
