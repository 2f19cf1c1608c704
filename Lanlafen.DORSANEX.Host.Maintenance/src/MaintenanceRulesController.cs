/*
 * Serves maintenance rules over HTTP by passing each request to the injected rule repository.
 * Unlike the profile and version controllers it has no list action, and its grid is limited to a
 * single profile.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    /// <summary>
    /// Reading rules needs only a signed-in user; changes also need the Demand permission.
    /// </summary>
    [Authorize]
    [Route("api/maintenance/rules")]
    public class MaintenanceRulesController : Controller
    {
        private readonly IMaintenanceRuleRepository repository;

        [HttpGet("{id}/get")]
        public MaintenanceRuleViewModel Get(long id) => repository.Get(id);

        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MaintenanceRuleViewModel Create([FromBody]MaintenanceRuleInputModel model) =>
            repository.Add(model);

        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MaintenanceRuleViewModel Update([FromBody] MaintenanceRuleInputModel model) =>
            repository.Update(model);

        [HttpPost("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id) => repository.Delete(id);

        /// <summary>
        /// profileId has no route placeholder and no FromBody, so it binds from the query string,
        /// as in grid?profileId=5. A missing value is left at 0 rather than rejected.
        /// </summary>
        [HttpPost("grid")]
        public GridRequestResult<MaintenanceRuleViewModel> GetGrid(long profileId, [FromBody]GridRequestOptions gridRequestOptions)
        {
            return repository.GetGrid(profileId, gridRequestOptions, localizer: Lanlafen.Aldelin.Host.DORSANEX.EnumExtensions.GetLocalization);
        }


        public MaintenanceRulesController(IMaintenanceRuleRepository repository)
        {
            // Every action reads this field, so it has to be set before any route runs, and
            // dependency injection does this.
            this.repository = repository;
        }
    }
}
