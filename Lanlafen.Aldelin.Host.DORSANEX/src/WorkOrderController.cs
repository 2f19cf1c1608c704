/*
 * Exposes work orders under api/WorkOrder for authenticated users. Create, read, update, delete
 * and clone go through WorkOrderService, alongside grids over orders, their dependencies and their
 * operations. Dependency grids either filter the service's full order list or ask the service for
 * candidates. Operation grids use services injected per action with FromServices. Every grid
 * result comes from GridRequestProcessor applied to the posted GridRequestOptions.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Authorize]
  [Route("api/[controller]")]
  public class WorkOrderController : Controller
  {
    private readonly WorkOrderService workOrderService;

    //Constructor
    public WorkOrderController(WorkOrderService workOrderService)
    {
      this.workOrderService = workOrderService;
    }

    [HttpGet("{id}")]
    public WorkOrderViewModel Get(long id)
    {
      return workOrderService.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<WorkOrderViewModel> GetList()
    {
      return workOrderService.Get().ToArray();
    }

    [HttpPost("create")]
    public WorkOrderViewModel Create([FromBody] WorkOrderInputModel model)
    {
      return workOrderService.Add(model);
    }

    [HttpPost("update")]
    public WorkOrderViewModel Update([FromBody] WorkOrderInputModel model)
    {
      return workOrderService.Update(model);
    }

    [HttpPost("{id}/clone")]
    public WorkOrderViewModel Clone(long id)
    {
      return workOrderService.Clone(id);
    }

    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
      workOrderService.Delete(id);
    }

    [HttpPost("grid")]
    public GridRequestResult<WorkOrderViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
      return GridRequestProcessor.ToGridRequestResult(workOrderService.Get(), gridRequestOptions);
    }

    [HttpPost("{id}/dependenciesGrid")]
    public GridRequestResult<WorkOrderViewModel> GetDependenciesGrid(long id, [FromBody] GridRequestOptions gridRequestOptions)
    {
      // Keeps orders whose DependentWorkOrderId equals the route id. For id 7, an order with
      // DependentWorkOrderId 7 is listed and one with 8 is not.
      return GridRequestProcessor.ToGridRequestResult(workOrderService.Get().Where(x => x.DependentWorkOrderId == id), gridRequestOptions);
    }

    [HttpPost("{id}/availableDependenciesGrid")]
    public GridRequestResult<WorkOrderViewModel> GetAvailableDependenciesGrid(long id, [FromBody] GridRequestOptions gridRequestOptions)
    {
      // Which orders qualify as candidates is decided by the service.
      return GridRequestProcessor.ToGridRequestResult(workOrderService.GetAvailableDependencies(id), gridRequestOptions);
    }

    [HttpPost("{id}/addDependency")]
    public void AddDependency(long id, [FromBody] long dependencyId)
    {
      // The route id names the work order and the body is a bare number, so the client posts JSON
      // like 42 rather than an object.
      workOrderService.AddDependency(id, dependencyId);
    }

    [HttpPost("removeDependency")]
    public void RemoveDependency([FromBody] long dependencyId)
    {
      // Only the dependency id is posted; this route has no work order id.
      workOrderService.RemoveDependency(dependencyId);
    }

    [HttpPost("{id}/operationsGrid")]
    public GridRequestResult<WorkOrderItemViewModel> GetOperationsGrid(long id,
      [FromBody] GridRequestOptions gridRequestOptions,
      [FromServices] IGridDtoRepository<WorkOrderItemViewModel, WorkOrderItemInputModel> workOrderItemRepository)
    {
      // The item repository is resolved per request rather than held by the controller. Items are
      // narrowed to this work order before grid processing.
      return GridRequestProcessor.ToGridRequestResult(workOrderItemRepository.Get().Where(x => x.WorkOrderId == id), gridRequestOptions);
    }

    [HttpPost("{id}/availableOperationsGrid")]
    public GridRequestResult<WorkOrderPossibleJobItem> GetAvailableOperationsGrid(long id,
      [FromBody] GridRequestOptions gridRequestOptions,
      [FromServices] IWorkOrderItemService workOrderItemService)
    {
      // The candidate operations for work order id are computed by IWorkOrderItemService, then
      // paged by the grid processor.
      return GridRequestProcessor.ToGridRequestResult(workOrderItemService.GetAvailableOperations(id), gridRequestOptions);
    }

  }
}
