using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers;

/// <summary>
/// Control program api controller
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class ControlProgramController(IDatabaseContext dbContext,
    IControlProgramGridService controlProgramGridService,
    IGridDtoRepository<ControlProgramViewModel, ControlProgramInputModel> repository,
    IExtraFieldsService extraFieldsService,
    ILocalizationService<LocalizationResources> localizer,
    IControlProgramService controlProgramService,
    IControlProgramVersionService controlProgramVersionService, ISecurityWrapper securityWrapper,
    ISecurityPermissionService securityPermissionService)
    : Controller
{
    /// <summary>
    /// Used only by GetVersions, which reads the reference book directly instead of going through a
    /// service.
    /// </summary>
    private readonly IDatabaseContext dbContext = dbContext;
    private readonly IControlProgramGridService controlProgramGridService = controlProgramGridService;

    /// <summary>
    /// Gets control program
    /// </summary>
    [HttpGet("{id}/get")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramViewModel Get(long id) => repository.Get(id);

    /// <summary>
    /// Get available control programs
    /// </summary>
    /// <returns>Control programs</returns>
    [HttpGet("list")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramViewModel[] GetList() => repository.Get().ToArray();

    /// <summary>
    /// Creates control program
    /// </summary>
    /// <param name="model">Create if control program does not exist</param>
    /// <returns>Control program model</returns>
    [HttpPost("create")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramViewModel Create([FromBody] ControlProgramInputModel model) => repository.Add(model);

    /// <summary>
    /// Updates control program
    /// </summary>
    /// <param name="model">Update if control program exists</param>
    /// <returns>Control program model</returns>
    [HttpPost("update")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramViewModel Update([FromBody] ControlProgramInputModel model) => repository.Update(model);

    /// <summary>
    /// Deletes control program
    /// </summary>
    /// <param name="id">Control program identifier</param>
    [HttpPost("{id}/delete")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public void Delete(long id) => repository.Delete(id);

    /// <summary>
    /// Deletes control programs
    /// </summary>
    /// <param name="controlProgramIds">Control programs identifier</param>
    [HttpPost("bulkDelete")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public void BulkDelete([FromBody] long[] controlProgramIds) => controlProgramService.BulkDelete(controlProgramIds);

    /// <summary>
    /// Get control programs extra fields
    /// </summary>
    /// <returns>Control programs extra fields</returns>
    [HttpGet("extraFieldSchema")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema() => ExtraFieldSchemaHelper.GetExtraFieldSchema(
        extraFieldsService, ExtraFieldOwnerType.ControlProgram);

    /// <summary>
    /// Get control program grid
    /// </summary>
    /// <param name="gridOptions">JQuery grid options</param>
    /// <returns>Grid result</returns>
    [HttpPost("grid")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public GridRequestResult<ControlProgramsGridModel> GetGrid([FromBody] GridRequestOptionsWithEquipmentIds gridOptions) =>
        controlProgramGridService.GetControlProgramData(gridOptions);

    /// <summary>
    /// Gets linked workcenters
    /// </summary>
    /// <param name="id">Control program identifier</param>
    /// <returns>Linked workcenters</returns>
    [HttpGet("{id}/linkedWorkcenters")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public WorkCenterGroupItemModel[] LinkedWorkcenters(long id) => controlProgramService.GetLinkedWorkCenters(id);

    /// <summary>
    /// Links to workcenters
    /// </summary>
    /// <param name="id">Control program identifier</param>
    /// <param name="equipments">Workcenters identifiers</param>
    [HttpPost("{id}/linkToEquipments")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public void LinkToEquipments(long id, [FromBody] long[] equipments) =>
        controlProgramService.LinkToWorkCenters(id, equipments);

    /// <summary>
    /// Links to workcenter groups
    /// </summary>
    /// <param name="id">Control program identifier</param>
    /// <param name="groups">Workcenter groups identifiers</param>
    [HttpPost("{id}/linkToWorkcenterGroups")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public void LinkToWorkcenterGroups(long id, [FromBody] long[] groups) =>
        controlProgramService.LinkToWorkCenterGroups(id, groups);

    /// <summary>
    /// Removes links to workcenters
    /// </summary>
    /// <param name="id">Control program identifier</param>
    /// <param name="structureIds">Workcenter tree nodes identifiers</param>
    [HttpPost("{id}/removeLinksToWorkCenters")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public void RemoveLinksToWorkCenters(long id, [FromBody] long[] structureIds) =>
        controlProgramService.RemoveLinksToWorkCenters(id, structureIds);

    /// <summary>
    /// Clones control program
    /// </summary>
    /// <param name="id">Control program identifier</param>
    /// <returns>Cloned control program</returns>
    [HttpPost("{id}/clone")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramViewModel Clone(long id) => controlProgramService.CloneControlProgram(id);

    /// <summary>
    /// Adds new version of specified program
    /// </summary>
    /// <param name="id">Control program identifier</param>
    /// <returns>Added version</returns>
    [HttpPost("{id}/addVersion")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public ControlProgramVersionViewModel AddVersion(long id) => controlProgramVersionService.AddNewVersion(id);

    /// <summary>
    /// Gets all the equipment program versions matching the given criteria
    /// </summary>
    /// <param name="id">Control program identifier</param>
    /// <returns>Equipment program versions tree</returns>
    [HttpGet("{id}/versions")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public VersionsOfContolProgramTreeViewModel GetVersions(long id) =>
        new(dbContext.Session.Query.Single<ReferenceBookOfControlPrograms>(id), localizer);

    /// <summary>
    /// Bulk activate list of control programs
    /// </summary>
    /// <param name="controlProgramIds">controlProgramIds</param>
    /// <returns>Returns list control programs that failed operation</returns>
    [HttpPost("bulkActivate")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public VersionStatusChangeResult BulkActivate([FromBody] long[] controlProgramIds) =>
        controlProgramService.BulkActivate(controlProgramIds);

    /// <summary>
    /// Bulk deactivate list of control programs
    /// </summary>
    /// <param name="controlProgramIds">Control program ids to deactivate</param>
    /// <returns>Returns list control programs that failed operation</returns>
    [HttpPost("bulkDeactivate")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public VersionStatusChangeResult BulkDeactivate([FromBody] long[] controlProgramIds) =>
        controlProgramService.BulkDeactivate(controlProgramIds);

    /// <summary>
    /// Bulk deploy control programs
    /// </summary>
    /// <param name="controlProgramIds">Control program ids</param>
    [HttpPost("bulkDeploy")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public void BulkDeploy([FromBody] long[] controlProgramIds) =>
        controlProgramService.SetDeploymentMarkBulk(controlProgramIds, true);

    /// <summary>
    /// Bulk undeploy control program's versions
    /// </summary>
    /// <param name="controlProgramIds">Control program ids</param>
    [HttpPost("bulkUndeploy")]
    [Security.Demand(DORSANEXPermission.ManageControlPrograms)]
    public void BulkUndeploy([FromBody] long[] controlProgramIds) =>
        controlProgramService.SetDeploymentMarkBulk(controlProgramIds, false);

    /// <summary>
    /// This action has no Demand attribute; the permission is checked by hand so a missing right
    /// raises InsufficientPermissionsException carrying the permission's name.
    /// </summary>
    [HttpPost("commonHistoryGrid")]
    public GridRequestResult<HistoryItemModel> GetCommonHistoryGrid([FromBody] HistoryGridFilter filter,
        [FromServices] IProgramModuleHistoryService historyService)
    {
        if (!securityPermissionService.IsSubjectHasPermission(HttpContext, DORSANEXPermission.ManageControlPrograms))
        {
            // The name lookup may return null, in which case the exception is created with a null
            // name.
            var permissionWithName = securityWrapper.GetPermissionContext(DORSANEXPermission.ManageControlPrograms);

            throw new InsufficientPermissionsException(permissionWithName?.Name);
        }

        return historyService.GetGrid(filter);
    }
}
