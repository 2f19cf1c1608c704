/*
 * Serves subprograms under api/Subprogram, and every action falls under the class-level Demand
 * naming ManageControlPrograms. Single-record get, list, create, update and delete go through the
 * grid DTO repository. Adding and listing versions, the bulk delete, activate and deactivate
 * actions, the grid, use cases and link lookups go through the subprogram service. The extra-field
 * schema comes from the shared helper with the Subprogram owner type.
 */
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers;

[Route("api/[controller]")]
[Demand(DORSANEXPermission.ManageControlPrograms)]
public class SubprogramController : Controller
{
    private readonly ISubprogramService service;
    private readonly IGridDtoRepository<SubprogramViewModel, SubprogramInputModel> repository;
    private readonly IExtraFieldsService extraFieldsService;

    public SubprogramController(ISubprogramService service,
        IGridDtoRepository<SubprogramViewModel, SubprogramInputModel> repository,
        IExtraFieldsService extraFieldsService)
    {
        this.service = service;
        this.repository = repository;
        this.extraFieldsService = extraFieldsService;
    }

    #region Crud

    /// <summary>
    /// Creates a new version for the subprogram in the route and returns it. Versions return the
    /// SubprogramVersionViewModel type that SubprogramVersionController also returns.
    /// </summary>
    [HttpPost("{id}/addVersion")]
    public SubprogramVersionViewModel AddVersion(long id)
    {
        return service.AddNewVersion(id);
    }

    [HttpGet("{id}/versions")]
    public SubprogramVersionViewModel[] Versions(long id)
    {
        return service.GetVersions(id);
    }

    [HttpGet("{id}/get")]
    public SubprogramViewModel Get(long id)
    {
        return repository.Get(id);
    }

    /// <summary>
    /// repository.Get() without an id is materialized with ToArray, so the whole list is read
    /// before the response is written.
    /// </summary>
    [HttpGet("list")]
    public SubprogramViewModel[] GetList()
    {
        return repository.Get().ToArray();
    }

    [HttpPost("create")]
    public SubprogramViewModel Create([FromBody] SubprogramInputModel model)
    {
        return repository.Add(model);
    }

    [HttpPost("update")]
    public SubprogramViewModel Update([FromBody] SubprogramInputModel model)
    {
        return repository.Update(model);
    }

    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
        repository.Delete(id);
    }

    /// <summary>
    /// Single delete goes through the repository, while bulkDelete hands the whole id array to the
    /// service in one call.
    /// </summary>
    [HttpPost("bulkDelete")]
    public void BulkDelete([FromBody] long[] subprogramIds)
    {
        service.BulkDelete(subprogramIds);
    }

    /// <summary>
    /// Bulk activate and deactivate return the service's VersionStatusChangeResult for the whole id
    /// array instead of one result per subprogram.
    /// </summary>
    [HttpPost("bulkActivate")]
    public VersionStatusChangeResult BulkActivate([FromBody] long[] subprogramIds)
    {
        return service.BulkActivate(subprogramIds);
    }

    [HttpPost("bulkDeactivate")]
    public VersionStatusChangeResult BulkDeactivate([FromBody] long[] subprogramIds)
    {
        return service.BulkDeactivate(subprogramIds);
    }

    #endregion

    #region Queries

    [HttpPost("grid")]
    public GridRequestResult<SubprogramViewModel> GetGrid([FromBody] GridRequestOptions gridOptions)
    {
        return service.GetGrid(gridOptions);
    }

    [HttpGet("{id}/useCases")]
    public SubprogramUseCase[] GetUseCases(long id)
    {
        var result = service.GetUseCases(id);
        return result;
    }

    /// <summary>
    /// The route value is the id of a subprogram-to-parameter-set link, not a subprogram id, and
    /// the endpoint uses POST although it only returns data.
    /// </summary>
    [HttpPost("subprogramInfo/{subprogramToParametersSetLinkId}")]
    public SubprogramShortModel GetSubprogramInfo(long subprogramToParametersSetLinkId)
    {
        return service.GetSubprogramInfo(subprogramToParametersSetLinkId);
    }

    [HttpGet("extraFieldSchema")]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService,
            ExtraFieldOwnerType.Subprogram);
    }

    #endregion
}
