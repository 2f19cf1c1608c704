/*
 * Exposes product types over HTTP under api/ProductType, handing each request straight to an
 * injected grid repository that reads view models and writes input models. Reads, listing and the
 * grid query need only an authenticated caller, while create, update and delete also demand the
 * ManageReferenceBooks permission. The extra-field schema comes from a shared helper given the
 * extra-fields service and the ProductType owner type.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Authorize]
  [Route("api/[controller]")]
  public class ProductTypeController : Controller
  {
    private readonly IGridDtoRepository<ProductTypeViewModel, ProductTypeInputModel> repository;
    private readonly IExtraFieldsService extraFieldsService;

    public ProductTypeController(
      IGridDtoRepository<ProductTypeViewModel, ProductTypeInputModel> repository,
      IExtraFieldsService extraFieldsService
      )
    {
      this.repository = repository;
      this.extraFieldsService = extraFieldsService;
    }

    [HttpGet("{id}/get")]
    public ProductTypeViewModel Get(long id)
    {
      return repository.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<ProductTypeViewModel> GetList()
    {
      // ToArray materializes the sequence inside the action, so any deferred repository query runs
      // here rather than during response serialization.
      return repository.Get().ToArray();
    }

    /// <summary>
    /// The three write actions add this permission demand on top of the class-level Authorize; the
    /// read actions rely on Authorize alone.
    /// </summary>
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("create")]
    public ProductTypeViewModel Create([FromBody] ProductTypeInputModel model)
    {
      return repository.Add(model);
    }
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("update")]
    public ProductTypeViewModel Update([FromBody] ProductTypeInputModel model)
    {
      return repository.Update(model);
    }

    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
      repository.Delete(id);
    }

    [HttpGet("extraFieldSchema")]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
      return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ProductType);
    }

    /// <summary>
    /// This is a POST because the grid's paging, sorting and filter options arrive in the request
    /// body.
    /// </summary>
    [HttpPost("grid")]
    public GridRequestResult<ProductTypeViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
      return repository.GetGrid(gridRequestOptions);
    }
  }
}
