/*
 * Serves saved grid profiles over HTTP by passing each route's id, grid key or body straight to
 * the injected IGridProfileService. Get, Delete and Create work on single profiles by id or input
 * model. List and grid queries are scoped by a grid key taken from the route.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Route("api/[controller]")]
    [Authorize]
    public class GridProfileController : Controller
    {
        /// <summary>
        /// Set once by the constructor and shared by every action of this controller instance.
        /// </summary>
        private readonly IGridProfileService gridProfileService;

        [HttpGet("{id}/get")]
        public GridProfileModel Get(long id)
        {
            return gridProfileService.Get(id);
        }

        [HttpPost("create")]
        public GridProfileBaseModel Create([FromBody] GridProfileInputModel model)
        {
            return gridProfileService.Create(model);
        }

        [HttpPost("{id}/delete")]
        public void Delete(long id)
        {
            gridProfileService.Delete(id);
        }

        [HttpGet("{gridKey}/list")]
        public GridProfileBaseModel[] GetList(string gridKey)
        {
            return gridProfileService.GetList(gridKey);
        }

        /// <summary>
        /// A POST despite being a read, because the paging and filter options travel in the request
        /// body.
        /// </summary>
        [HttpPost("{gridKey}/grid")]
        public GridRequestResult<GridProfileGridModel> GetGrid(string gridKey, [FromBody] GridRequestOptions gridRequestOptions)
        {
            return gridProfileService.GetGrid(gridKey, gridRequestOptions);
        }

        public GridProfileController(IGridProfileService gridProfileService)
        {
            this.gridProfileService = gridProfileService;
        }
    }
}
