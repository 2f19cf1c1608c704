/*
 * Serves work center groups by forwarding each request to a grid repository that accepts input
 * models and returns view models. Writes require ManageWorkCenterGroups rather than the reference
 * book permission that the sibling controllers use. Reads, the grid and the extra field schema
 * need only authentication. The schema comes from ExtraFieldSchemaHelper for the WorkCenterGroup
 * owner type.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class WorkCenterGroupController : Controller
{
    readonly IGridDtoRepository<WorkCenterGroupViewModel, WorkCenterGroupInputModel> repository;
    readonly IExtraFieldsService extraFieldsService;

    public WorkCenterGroupController(IGridDtoRepository<WorkCenterGroupViewModel, WorkCenterGroupInputModel> repository, IExtraFieldsService extraFieldsService)
    {
        this.repository = repository;
        this.extraFieldsService = extraFieldsService;
    }

    [HttpGet("{id}/get")]
    public WorkCenterGroupViewModel Get(long id)
    {
        return this.repository.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<WorkCenterGroupViewModel> GetList()
    {
        // Unlike the sibling controllers, this list comes from the repository's GetList rather
        // than Get().ToArray(), so its contents and order are whatever the repository decides.
        return this.repository.GetList();
    }

    [HttpPost("create")]
    [Demand(DORSANEXPermission.ManageWorkCenterGroups)]
    public WorkCenterGroupViewModel Create([FromBody] WorkCenterGroupInputModel model)
    {
        return this.repository.Add(model);
    }

    [HttpPost("update")]
    [Demand(DORSANEXPermission.ManageWorkCenterGroups)]
    public WorkCenterGroupViewModel Update([FromBody] WorkCenterGroupInputModel model)
    {
        return this.repository.Update(model);
    }

    [HttpPost("{id}/delete")]
    [Demand(DORSANEXPermission.ManageWorkCenterGroups)]
    public void Delete(long id)
    {
        this.repository.Delete(id);
    }

    [HttpGet("extraFieldSchema")]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(this.extraFieldsService, ExtraFieldOwnerType.WorkCenterGroup);
    }

    [HttpPost("grid")]
    public GridRequestResult<WorkCenterGroupViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
        // Grid options are forwarded unchanged to the repository.
        return this.repository.GetGrid(gridRequestOptions);
    }
}
