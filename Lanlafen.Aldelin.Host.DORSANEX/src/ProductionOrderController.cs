/*
 * Exposes production orders under api/ProductionOrder for authenticated users. Plain record work
 * (create, read, update, delete, clone and grid) goes to ProductionOrderService. Building and
 * saving the tree of work orders under an order goes to ProductionTreeService. The tree endpoints
 * return a nullable ProductionTreeItem, so a response may carry no tree at all.
 */
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Authorize]
  [Route("api/[controller]")]
  public class ProductionOrderController : Controller
  {
    private readonly ProductionOrderService productionOrderService;
    private readonly ProductionTreeService productionTreeService;

    [HttpGet("{id}/get")]
    public ProductionOrderViewModel Get(long id)
    {
      return productionOrderService.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<ProductionOrderViewModel> GetList()
    {
      // ToArray materialises the orders before serialisation.
      return productionOrderService.Get().ToArray();
    }

    [HttpPost("create")]
    public ProductionOrderViewModel Create([FromBody] ProductionOrderInputModel model)
    {
      return productionOrderService.Add(model);
    }

    [HttpPost("update")]
    public ProductionOrderViewModel Update([FromBody] ProductionOrderInputModel model)
    {
      return productionOrderService.Update(model);
    }

    [HttpPost("{id}/clone")]
    public ProductionOrderViewModel Clone(long id)
    {
      return productionOrderService.Clone(id);
    }

    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
      productionOrderService.Delete(id);
    }

    [HttpPost("grid")]
    public GridRequestResult<ProductionOrderViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
      // The full Get() sequence is handed to GridRequestProcessor, which applies the filtering and
      // paging from the options.
      return GridRequestProcessor.ToGridRequestResult(productionOrderService.Get(), gridRequestOptions);
    }

    [HttpGet("{id}/buildWorkOrdersTree")]
    public ProductionTreeItem? BuildWorkOrdersTree(long id)
    {
      return productionTreeService.BuildProductionTree(id);
    }

    [HttpPost("{id}/buildWorkOrdersSubTree")]
    public ProductionTreeItem? BuildWorkOrdersSubTree(long id, [FromBody] ProductionTreeItem? treeItem)
    {
      // Uses the same BuildProductionTree as the root endpoint, passing the posted node as a
      // second argument. The body may be null.
      return productionTreeService.BuildProductionTree(id, treeItem);
    }

    [HttpPost("{id}/persist")]
    public void Persist(long id, [FromBody] ProductionTreeItem rootItem)
    {
      // The whole root item is posted in the body and passed to the tree service along with the
      // order id.
      productionTreeService.PersistProductionTree(id, rootItem);
    }

    public ProductionOrderController(ProductionOrderService repository, ProductionTreeService productionTreeService)
    {
      // The parameter named repository is stored as the order service.
      productionOrderService = repository;
      this.productionTreeService = productionTreeService;
    }
  }
}
