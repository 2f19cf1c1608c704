/*
 * Serves product versions under api/ProductVersion, and every action, reads included, demands the
 * ManageReferenceBooks permission. Plain reads, updates and deletes go to the grid repository.
 * Cloning, activating and deactivating go to the product service, which returns the resulting
 * version view model. The extra-field schema uses the same shared helper as product types, keyed
 * by the ProductVersion owner type.
 */
using System.Collections.Generic;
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
  public class ProductVersionController : Controller
  {
    private readonly IGridDtoRepository<ProductVersionViewModel, ProductVersionInputModel> repository;
    private readonly IExtraFieldsService extraFieldsService;
    private readonly IProductService productService;

    public ProductVersionController(
      IGridDtoRepository<ProductVersionViewModel, ProductVersionInputModel> repository,
      IExtraFieldsService extraFieldsService,
      IProductService productService)
    {
      this.repository = repository;
      this.extraFieldsService = extraFieldsService;
      this.productService = productService;
    }

    /// <summary>
    /// Unlike ProductTypeController, even reading a single version requires the permission.
    /// </summary>
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpGet("{id}/get")]
    public ProductVersionViewModel Get(long id)
    {
      return repository.Get(id);
    }

    /// <summary>
    /// Clone, activate and deactivate take only the route id and no body; the controller checks no
    /// version status itself and returns whatever version the product service produces.
    /// </summary>
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("{id}/clone")]
    public ProductVersionViewModel Clone(long id)
    {
      return productService.CloneVersion(id);
    }

    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("{id}/activate")]
    public ProductVersionViewModel Activate(long id)
    {
      return productService.ActivateVersion(id);
    }

    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("{id}/deactivate")]
    public ProductVersionViewModel Deactivate(long id)
    {
      return productService.DeactivateVersion(id);
    }    
    
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("update")]
    public ProductVersionViewModel Update([FromBody] ProductVersionInputModel model)
    {
      // Updates go through the repository, not the product service, so they bypass the service's
      // clone and activation logic.
      return repository.Update(model);
    }

    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
      repository.Delete(id);
    }

    /// <summary>
    /// The schema lookup sits behind the permission demand here, whereas for product types it needs
    /// only an authenticated caller.
    /// </summary>
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpGet("extraFieldSchema")]
    public IEnumerable<ExtraFieldModel> ExtraFieldSchema()
    {
      return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ProductVersion);
    }
  }
}
