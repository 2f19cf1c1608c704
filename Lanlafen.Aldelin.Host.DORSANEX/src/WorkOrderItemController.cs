/*
 * Exposes work-order items under api/WorkOrderItem for authenticated users, forwarding every
 * action to IWorkOrderItemService. Create takes an array and returns the created items. Update
 * goes through AddOrUpdate, and bulk delete repeats the single delete for each id. Two quantity
 * endpoints return AvailableJobQuantity, one from GetAvailableJobQuantityByWorkOrder and one from
 * GetAvailableWorkOrderQuantityByJob.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Authorize]
  [Route("api/[controller]")]
  public class WorkOrderItemController : Controller
  {
    private readonly IWorkOrderItemService workOrderItemService;

    [HttpGet("{id}")]
    public WorkOrderItemViewModel Get(long id)
    {
      return workOrderItemService.Get(id);
    }

    [HttpPost("create")]
    public WorkOrderItemViewModel[] Create([FromBody] WorkOrderItemInputModel[] models)
    {
      return workOrderItemService.Add(models);
    }

    [HttpPost("update")]
    public WorkOrderItemViewModel Update([FromBody] WorkOrderItemInputModel model)
    {
      // AddOrUpdate is called, so the service decides whether the model updates an existing item
      // or adds one.
      return workOrderItemService.AddOrUpdate(model);
    }

    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
      workOrderItemService.Delete(id);
    }

    [HttpPost("bulkDelete")]
    public void BulkDelete([FromBody] long[] workOrderItemIds)
    {
      // Each id is a separate Delete call. If one throws, the ids before it have already been
      // deleted and the rest are skipped.
      foreach (var itemId in workOrderItemIds)
        workOrderItemService.Delete(itemId);
    }

    [HttpPost("grid")]
    public global::DORSANEX.Core.Grid.GridRequestResult<WorkOrderItemViewModel> GetGrid([FromBody] global::DORSANEX.Core.Grid.GridRequestOptions gridRequestOptions)
    {
      // The full Get() sequence is paged by GridRequestProcessor.
      return global::DORSANEX.Core.Grid.GridRequestProcessor.ToGridRequestResult(workOrderItemService.Get(), gridRequestOptions);
    }

    [HttpGet("{id}/availableJobQuantity")]
    public AvailableJobQuantity GetAvailableJobQuantity(long id)
    {
      // The route id goes to GetAvailableJobQuantityByWorkOrder. The next action has the same
      // route shape but passes its id to GetAvailableWorkOrderQuantityByJob.
      return workOrderItemService.GetAvailableJobQuantityByWorkOrder(id);
    }

    [HttpGet("{id}/availableWorkOrderQuantity")]
    public AvailableJobQuantity GetAvailableWorkOrderQuantity(long id)
    {
      return workOrderItemService.GetAvailableWorkOrderQuantityByJob(id);
    }

    //Constructor
    public WorkOrderItemController(IWorkOrderItemService workOrderService)
    {
      // The parameter named workOrderService is stored as workOrderItemService.
      workOrderItemService = workOrderService;
    }
  }
}
