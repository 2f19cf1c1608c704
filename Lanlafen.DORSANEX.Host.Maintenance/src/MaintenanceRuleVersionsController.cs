/*
 * Exposes maintenance rule versions over HTTP under api/maintenance/rules/versions, with each
 * action handing its work straight to the injected repository. Every action needs an authenticated
 * user. Create, update, delete, activate and deactivate also demand ManageReferenceBooks, while
 * single reads, the list and both grids do not. Both grids use POST so that their options arrive
 * in the request body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Maintenance;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    [Authorize]
    [Route("api/maintenance/rules/versions")]
    public class MaintenanceRuleVersionsController : Controller
    {
        private readonly IMaintenanceRuleVersionRepository repository;

        [HttpGet("{id}/get")]
        public MaintenanceRuleVersionViewModel Get(long id) => repository.Get(id);

        /// <summary>
        /// ToArray enumerates the repository result inside the action, before serialization.
        /// </summary>
        [HttpGet("list")]
        public IEnumerable<MaintenanceRuleVersionViewModel> GetList() => repository.Get().ToArray();

        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MaintenanceRuleVersionViewModel Create([FromBody] MaintenanceRuleVersionInputModel model) =>
            repository.Add(model);

        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MaintenanceRuleVersionViewModel Update([FromBody] MaintenanceRuleVersionInputModel model) =>
            repository.Update(model);

        [HttpPost("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id) => repository.Delete(id);

        [HttpPost("{id}/activate")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Activate(long id) => repository.Activate(id);

        [HttpPost("{id}/deactivate")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Deactivate(long id) => repository.Deactivate(id);

        [HttpPost("grid")]
        public GridRequestResult<MaintenanceRuleVersionViewModel> Grid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // Only this grid passes an enum localizer; the work-center grid below passes neither a
            // localizer nor a renamer.
            return repository.GetGrid(gridRequestOptions, localizer: Lanlafen.Aldelin.Host.DORSANEX.EnumExtensions.GetLocalization);
        }

        /// <summary>
        /// The long constraint keeps a non-numeric work center segment from matching this route.
        /// </summary>
        [HttpPost("workCenter/{workCenterId:long}")]
        public GridRequestResult<MaintenanceRuleVersionViewModel> GetGridActiveRulesForWorkCenter(
            long workCenterId,
            [FromBody]GridRequestOptions gridRequestOptions)
        {
            return repository.GetActiveRulesForWorkCenterGrid(workCenterId, gridRequestOptions);
        }


        /// <summary>
        /// The repository comes from the container, where AddMaintenance registers it as scoped.
        /// </summary>
        public MaintenanceRuleVersionsController(IMaintenanceRuleVersionRepository repository)
        {
            this.repository = repository;
        }
    }
}
