/*
 * Exposes HTTP endpoints for parameter sets used by control programs. Each action passes its bound
 * arguments to one of three injected services and returns that service's result unchanged. Plain
 * CRUD, listing, linked work centers and the generic grid go to parameterSetService. Linking to
 * structures and linkable items, the indicator, control-program and redefinition grids, and value
 * copying go to controlProgramParameterSetService. Validation goes to
 * bulkParameterSetValidationService. The controller holds no state beyond those service
 * references, so its endpoints need no particular call order.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers;

/// <summary>
/// All actions live under api/ControlProgramParametersSet. The class-level Demand attribute names
/// ManageControlPrograms, and no action adds a Demand of its own.
/// </summary>
[Route("api/[controller]")]
[Demand(DORSANEXPermission.ManageControlPrograms)]
public class ControlProgramParametersSetController : Controller
{
    /// <summary>
    /// Serves the control-program side: links, indicators, redefinitions, available work centers
    /// and parameter copying.
    /// </summary>
    private readonly IControlProgramParametersSetService controlProgramParameterSetService;
    private readonly IParameterSetService parameterSetService;
    private readonly BulkParameterSetValidationService bulkParameterSetValidationService;

    public ControlProgramParametersSetController(IControlProgramParametersSetService controlProgramParameterSetService,
        IParameterSetService parameterSetService,
        BulkParameterSetValidationService bulkParameterSetValidationService)
    {
        this.controlProgramParameterSetService = controlProgramParameterSetService;
        this.parameterSetService = parameterSetService;
        this.bulkParameterSetValidationService = bulkParameterSetValidationService;
    }

    #region Crud

    [HttpGet("{id}/get")]
    public ParameterSetBaseModel Get(long id)
    {
        return parameterSetService.Get(id);
    }

    /// <summary>
    /// Create and Update both take the whole ParameterSetBaseModel from the JSON body and return
    /// the model the service produces.
    /// </summary>
    [HttpPost("create")]
    public ParameterSetBaseModel Create([FromBody] ParameterSetBaseModel model)
    {
        return parameterSetService.Create(model);
    }

    [HttpPost("update")]
    public ParameterSetBaseModel Update([FromBody] ParameterSetBaseModel model)
    {
        return parameterSetService.Update(model);
    }

    [HttpPost("{id}/clone")]
    public ParameterSetBaseModel Clone(long id)
    {
        return parameterSetService.Clone(id);
    }

    /// <summary>
    /// Delete and bulkDelete both use POST. One takes the id from the route, the other an id array
    /// from the body, and both answer with an empty response when the service returns.
    /// </summary>
    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
        parameterSetService.Delete(id);
    }

    [HttpPost("bulkDelete")]
    public void BulkDelete([FromBody] long[] parameterSetIds)
    {
        parameterSetService.BulkDelete(parameterSetIds);
    }

    /// <summary>
    /// ASP.NET Core binds the CancellationToken to the request-aborted token, so the validation
    /// service can stop work when the client disconnects. The ParameterSetContext from the body is
    /// passed along with the parameter set id.
    /// </summary>
    [HttpPost("{id}/validate")]
    public WorkCenterValidationResult[] Validate(long id, [FromBody] ParameterSetContext context,
        CancellationToken cancellationToken)
    {
        return bulkParameterSetValidationService.Validate(id, context, cancellationToken);
    }

    #endregion

    #region Queries

    [HttpGet("list")]
    public ParameterSetBaseModel[] GetList()
    {
        return parameterSetService.GetList();
    }

    [HttpGet("{id}/parameters")]
    public IdNameModel[] GetParameters(long id)
    {
        return parameterSetService.GetParameters(id);
    }

    [HttpPost("grid")]
    public GridRequestResult<ParameterSetGridModel> GetGrid([FromBody] GridRequestOptions options)
    {
        return parameterSetService.GetGrid(options);
    }

    /// <summary>
    /// Both ids and dryRun come from the query string, not the body, and an omitted dryRun binds to
    /// false. Clients call the route copyParameterThresholds, for example
    /// ?sourceParameterSetId=5&amp;targetParameterSetId=9&amp;dryRun=true, and this reaches
    /// CopyParameterValues(5, 9, true).
    /// </summary>
    [HttpPost("copyParameterThresholds")]
    public CopyParameterValueResult[] CopyParameterValues([FromQuery] long sourceParameterSetId,
        [FromQuery] long targetParameterSetId, [FromQuery] bool dryRun = false)
    {
        return controlProgramParameterSetService.CopyParameterValues(sourceParameterSetId, targetParameterSetId,
            dryRun);
    }

    #endregion

    [HttpGet("{id}/linkedStructures")]
    public WorkCenterGroupItemModel[] GetLinkedStructures(long id)
    {
        return controlProgramParameterSetService.GetLinkedStructures(id);
    }

    [HttpGet("{id}/availableWorkCenters")]
    public EquipmentShortModel[] GetAvailableWorkCenters(long id)
    {
        return controlProgramParameterSetService.GetAvailableWorkCenters(id);
    }

    /// <summary>
    /// This is the only link query served by parameterSetService. Linked structures and available
    /// work centers come from the control-program service.
    /// </summary>
    [HttpGet("{id}/linkedWorkCenters")]
    public IdNameModel[] GetLinkedWorkCenters(long id)
    {
        return parameterSetService.GetLinkedWorkCenters(id);
    }

    /// <summary>
    /// Work centers and work center groups are linked by separate endpoints, each taking an id
    /// array from the body for the parameter set in the route.
    /// </summary>
    [HttpPost("{id}/linkToWorkCenters")]
    public void LinkToWorkCenters(long id, [FromBody] long[] workCenterIds)
    {
        controlProgramParameterSetService.LinkToWorkCenters(id, workCenterIds);
    }

    [HttpPost("{id}/linkToWorkCenterGroups")]
    public void LinkToWorkCenterGroups(long id, [FromBody] long[] groupIds)
    {
        controlProgramParameterSetService.LinkToWorkCenterGroups(id, groupIds);
    }

    [HttpPost("{id}/removeLinksToStructures")]
    public void RemoveLinksToStructures(long id, [FromBody] long[] structureIds)
    {
        controlProgramParameterSetService.RemoveLinksToStructures(id, structureIds);
    }

    /// <summary>
    /// The service builds the indicator query for this parameter set, and ToGridRequestResult
    /// applies the client's grid options to it. This call passes
    /// GridRequestProcessor.CamelCaseRenamer and a null third argument. The control-programs and
    /// linkable-items grids use the options-only overload.
    /// </summary>
    [HttpPost("{id}/indicatorsGrid")]
    public GridRequestResult<ParameterSetIndicatorModel> GetIndicatorsGrid(long id,
        [FromBody] GridRequestOptions gridOptions)
    {
        return controlProgramParameterSetService.GetIndicatorQuery(id)
            .ToGridRequestResult(gridOptions, GridRequestProcessor.CamelCaseRenamer, null);
    }

    [HttpPost("{id}/copyIndicatorConfiguration")]
    public void CopyIndicatorConfiguration(long id, [FromBody] ParameterSetIndicatorCopyingModel indicatorCopyingModel)
    {
        controlProgramParameterSetService.CopyIndicatorConfiguration(id, indicatorCopyingModel);
    }

    [HttpPost("{id}/controlProgramsGrid")]
    public GridRequestResult<ParameterSetControlProgramModel> GetControlProgramsGrid(long id,
        [FromBody] GridRequestOptions gridOptions)
    {
        return controlProgramParameterSetService.GetControlProgramQuery(id)
            .ToGridRequestResult(gridOptions);
    }

    /// <summary>
    /// The body's SelectorType chooses which linkable items the query returns. The same object then
    /// also serves as the grid options.
    /// </summary>
    [HttpPost("{id}/linkableItemsGrid")]
    public GridRequestResult<ParameterSetLinkableItemModel> GetLinkableItemsGrid(long id,
        [FromBody] GridRequestOptionsWithSelectorType gridOptions)
    {
        return controlProgramParameterSetService.GetLinkableItemQuery(id, gridOptions.SelectorType)
            .ToGridRequestResult(gridOptions);
    }

    [HttpPost("{id}/linkToLinkableItems")]
    public void LinkToLinkableItems(long id, [FromBody] ParameterSetLinkableItemModel[] linkableItems)
    {
        controlProgramParameterSetService.LinkToLinkableItems(id, linkableItems);
    }

    [HttpPost("{id}/removeLinkToParameterSet")]
    public void RemoveLinkToParameterSet(long id, [FromBody] long[] entityIds)
    {
        controlProgramParameterSetService.RemoveLinkToParameterSet(id, entityIds);
    }

    /// <summary>
    /// FilterOptions from the body shape the redefinition query before the grid options are applied
    /// with the CamelCaseRenamer.
    /// </summary>
    [HttpPost("{id}/redefinitionsGrid")]
    public GridRequestResult<ParameterRedefinitionModel> GetRedefinitionsGrid(long id,
        [FromBody] GridRequestOptionsWithParameterRedefinitionFilterOptions gridOptions)
    {
        return controlProgramParameterSetService.GetParameterRedefinitionQuery(id, gridOptions.FilterOptions)
            .ToGridRequestResult(gridOptions, GridRequestProcessor.CamelCaseRenamer);
    }

    [HttpGet("{id}/getRedefinitionColumnsMetadata")]
    public ParameterRedefinitionColumnMetadata[] GetRedefinitionColumnsMetadata(long id)
    {
        return controlProgramParameterSetService.GetRedefinitionColumnsMetadata(id);
    }
}
