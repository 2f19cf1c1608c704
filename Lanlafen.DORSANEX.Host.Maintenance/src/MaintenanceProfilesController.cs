/*
 * Serves maintenance profiles over HTTP by passing each request to the injected repository and
 * returning its result unchanged, so validation, saving and mapping all happen in the repository.
 * The controller holds no state besides that repository.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Maintenance;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    /// <summary>
    /// Every route here needs an authenticated user; the Demand attribute further restricts the
    /// changing actions.
    /// </summary>
    [Authorize]
    [Route("api/maintenance/profiles")]
    public class MaintenanceProfilesController : Controller
    {
        /// <summary>
        /// Assigned once in the constructor and read by every action.
        /// </summary>
        private readonly IMaintenanceProfileRepository repository;

        [HttpGet("{id}/get")]
        public MaintenanceProfileViewModel Get(long id) => repository.Get(id);

        /// <summary>
        /// ToArray enumerates the repository result inside the action, so any deferred query runs
        /// here rather than while the response is being serialized.
        /// </summary>
        [HttpGet("list")]
        public IEnumerable<MaintenanceProfileViewModel> GetList() => repository.Get().ToArray();

        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MaintenanceProfileViewModel Create([FromBody]MaintenanceProfileInputModel model) =>
            repository.Add(model);

        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MaintenanceProfileViewModel Update([FromBody]MaintenanceProfileInputModel model) =>
            repository.Update(model);

        /// <summary>
        /// This is a POST rather than an HTTP DELETE, and the action returns no body.
        /// </summary>
        [HttpPost("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id) => repository.Delete(id);

        /// <summary>
        /// POST rather than GET because the paging, sorting and filter options arrive in the JSON
        /// body.
        /// </summary>
        [HttpPost("grid")]
        public GridRequestResult<MaintenanceProfileViewModel> GetGrid(
            [FromBody]GridRequestOptions gridRequestOptions)
        {
            // The localizer turns enum values into localized text for grid filtering and display.
            return repository.GetGrid(gridRequestOptions, localizer: Lanlafen.Aldelin.Host.DORSANEX.EnumExtensions.GetLocalization);
        }


        /// <summary>
        /// The repository is supplied by dependency injection.
        /// </summary>
        public MaintenanceProfilesController(IMaintenanceProfileRepository repository)
        {
            this.repository = repository;
        }

    }
}
