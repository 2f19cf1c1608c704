/*
 * Serves the HTTP endpoints for measures through two injected repositories: a read-write grid
 * repository for measures and a read-only grid repository for measure units. The class-level
 * Authorize means every action needs an authenticated caller, and create, update and delete also
 * demand the ManageReferenceBooks permission. Each action hands its route or body input directly
 * to one repository call and returns that call's result.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

    [Authorize]
    [Route("api/[controller]")]
    public class MeasureController : Controller
    {
        private readonly IGridDtoRepository<MeasureViewModel, MeasureInputModel> repository;
        private readonly IReadOnlyGridRepository<MeasureUnitViewModel> unitRepository;

        [HttpGet("{id}/get")]
        public MeasureViewModel Get(long id)
        {
            return repository.Get(id);
        }

        [HttpGet("list")]
        public IEnumerable<MeasureViewModel> GetList()
        {
            // ToArray enumerates the repository result inside the action, so the response holds a
            // fixed array rather than a lazily enumerated sequence.
            return repository.Get().ToArray();
        }

        /// <summary>
        /// Create and Update send back the view model that the repository call returns, not the
        /// posted input model.
        /// </summary>
        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MeasureViewModel Create([FromBody] MeasureInputModel model)
        {
            return repository.Add(model);
        }

        [HttpPost("update")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public MeasureViewModel Update([FromBody] MeasureInputModel model)
        {
            return repository.Update(model);
        }

        /// <summary>
        /// Deletion uses POST with the id in the route, not HTTP DELETE.
        /// </summary>
        [HttpPost("{id}/delete")]
        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        public void Delete(long id)
        {
            repository.Delete(id);
        }

        [HttpPost("grid")]
        public GridRequestResult<MeasureViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
             // Only this grid maps client camel-case field names to model properties; the units
             // grid passes no renamer.
             return repository.GetGrid(gridRequestOptions, GridRequestProcessor.CamelCaseRenamer, EnumExtensions.GetLocalization);
        }

        [HttpPost("unitsGrid")]
        public GridRequestResult<MeasureUnitViewModel> GetUnitsGrid([FromBody] GridRequestOptions gridRequestOptions)
        {
            // Units are read-only here: this repository exposes only grid reads, and no action
            // changes units.
            return unitRepository.GetGrid(gridRequestOptions, localizer: EnumExtensions.GetLocalization) ;
        }

        /// <summary>
        /// The framework supplies both repositories when it builds the controller, and every action
        /// depends on them.
        /// </summary>
        public MeasureController(
            IGridDtoRepository<MeasureViewModel, MeasureInputModel> repository,
            IReadOnlyGridRepository<MeasureUnitViewModel> unitRepository)
        {
            this.repository = repository;
            this.unitRepository = unitRepository;
        }
    }
}
