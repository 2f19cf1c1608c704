/*
 * Serves two grid endpoints for one job's work orders. Each endpoint takes a query from the
 * injected work-order service and passes it, together with the posted grid options, to
 * ToGridRequestResult to produce the response.
 */
using System.Linq;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
#pragma warning disable SA1129
// ReSharper disable RedundantNameQualifier
    
    public partial class JobsController
    {
        [HttpPost("{id}/availableWorkOrdersGrid")]
        public GridRequestResult<WorkOrderPossibleJobItem> GetAvailableWorkOrdersGrid(long id, [FromBody]GridRequestOptions gridRequestOptions, [FromServices] IWorkOrderItemService workOrderItemService)
        {
            // The service builds the candidate set from the job id itself, so this method applies
            // only the grid options.
            return workOrderItemService.GetAvailableWorkOrders(id).ToGridRequestResult(gridRequestOptions);
        }

        [HttpPost("{id}/workOrdersGrid")]
        public GridRequestResult<WorkOrderItemViewModel> GetWorkOrdersGrid(long id, [FromBody]GridRequestOptions gridRequestOptions, [FromServices] IWorkOrderItemService workOrderItemService)
        {
            // Here the filtering happens in this method: the service's full set is narrowed to
            // items whose JobId matches.
            return workOrderItemService.Get().Where(x => x.JobId == id).ToGridRequestResult(gridRequestOptions);
        }
    }
// ReSharper restore RedundantNameQualifier
#pragma warning restore SA1129
}
