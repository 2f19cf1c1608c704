/*
 * Returns useful-time percentage rows as a grid for the filter's equipment, period and channel. A
 * null filter yields an empty result. Otherwise the filter first converts itself using the
 * schedule analytic service, then the equipment list is chosen, and the analytic service computes
 * the rows on a thread-pool thread.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class UsefulTimePercentageController : Controller
{
    [HttpPost("getRecords")]
    public async Task<GridRequestResult<ControlProgramUsefulTimePercentageModel>> GetRecords([FromBody] EventLogBaseGridFilter filter
                                                                                                   , [FromServices]IScheduleAnalyticService scheduleAnalyticService
                                                                                                   , [FromServices]ProcessingProgramUsefulTimePercentAnalyticService service
                                                                                                   , CancellationToken cancellationToken)
    {
        if (filter is null)
        {
            return GridRequestResult<ControlProgramUsefulTimePercentageModel>.Empty;
        }

        // The token goes both to Task.Run, which skips starting the work if it is already
        // canceled, and to GetData.
        return await Task.Run(() =>
        {
            filter.ConvertSelf(scheduleAnalyticService);
            // ItemIds wins when it is non-empty, then EquipmentId when it is set, and otherwise
            // the array is empty. For example, no items and EquipmentId 7 give [7].
            var equipmentIds = filter.ItemIds.Any() ? filter.ItemIds.ToArray() : filter.EquipmentId.HasValue ? new[] { filter.EquipmentId.Value } : Array.Empty<long>();
            return service.GetData(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, equipmentIds, filter.Channel, filter.GridOptions, cancellationToken);
        }, cancellationToken);
    }
}
