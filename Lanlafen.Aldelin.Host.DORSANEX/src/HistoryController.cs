/*
 * Returns one page of history items for the given id, shaped by the grid options in the POST body,
 * through IHistoryService.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class HistoryController : Controller
    {
        [HttpPost("grid/{id}")]
        public GridRequestResult<HistoryItemModel> Grid(long id, [FromBody] GridRequestOptions gridRequestOptions,
            [FromServices] IHistoryService historyService)
        {
            return historyService.GetGrid(id, gridRequestOptions);
        }
    }
}
