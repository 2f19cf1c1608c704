/*
 * Exposes HTTP endpoints for control program parameters. Each action hands its input straight to a
 * service: plain parameter CRUD and grids go to the parameter service, and redefinition-aware
 * reads, writes and grids go to the redefinition service. The permission demand sits on the class,
 * so it guards every action. Even single-item reads and deletes are routed as POST.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers;

/// <summary>
/// Because this demand is on the class, it applies to every action below, and none of them repeats
/// it.
/// </summary>
[Route("api/[controller]")]
[Security.Demand(DORSANEXPermission.ManageControlPrograms)]
public class ControlProgramParametersController(
    IControlProgramParametersSetService parameterSetService,
    IParameterService parameterService,
    IParameterRedefinitionService parameterRedefinitionService) : Controller
{
    [HttpPost("{id}/get")]
    public ParameterViewModel Get(long id) => parameterService.Get(id);

    /// <summary>
    /// The parameter id comes from the route and the parameter-set context from the body, and both
    /// go to the redefinition service.
    /// </summary>
    [HttpPost("{id}/getWithRedefinitions")]
    public ParameterWithRedefinitionsViewModel GetWithRedefinitions(long id, [FromBody] ParameterSetContext context) =>
        parameterRedefinitionService.Get(id, context);

    [HttpPost("create")]
    public ParameterViewModel Create([FromBody] ParameterInputModel model) => parameterService.Create(model);

    [HttpPost("update")]
    public ParameterViewModel Update([FromBody] ParameterInputModel model) => parameterService.Update(model);

    [HttpPost("{id}/clone")]
    public ParameterViewModel Clone(long id) => parameterService.Clone(id);

    [HttpPost("{id}/delete")]
    public void Delete(long id) => parameterService.Delete(id);

    [HttpPost("bulkDelete")]
    public void BulkDelete([FromBody] long[] parameterIds) => parameterService.BulkDelete(parameterIds);

    /// <summary>
    /// Returns the parameter together with its redefinitions after the change.
    /// </summary>
    [HttpPost("redefine")]
    public ParameterWithRedefinitionsViewModel
        Redefine([FromBody] ParameterWithRedefinitionsInputModel model) => parameterRedefinitionService.Redefine(model);

    /// <summary>
    /// parameterSetId comes from the route and is passed together with the body's grid options.
    /// </summary>
    [HttpPost("{parameterSetId}/grid")]
    public GridRequestResult<ParameterGridModel> GetGrid(long parameterSetId, [FromBody] GridRequestOptions options) =>
        parameterService.GetGrid(parameterSetId, options);

    /// <summary>
    /// Same route shape as the plain grid, but it takes redefinition-specific options and returns
    /// rows that carry redefinitions.
    /// </summary>
    [HttpPost("{parameterSetId}/redefinedParameterGrid")]
    public GridRequestResult<ParameterWithRedefinitionsGridModel> GetRedefinedParameterGrid(long parameterSetId,
        [FromBody] ParameterRedefinitionGridRequestOptions options) =>
        parameterRedefinitionService.GetGrid(parameterSetId, options);
}
