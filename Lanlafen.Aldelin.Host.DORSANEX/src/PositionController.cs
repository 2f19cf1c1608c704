/*
 * Serves create, read, update, delete, list, grid and extra-field-schema endpoints for positions
 * under api/Position, backed by an injected IGridDtoRepository. The class requires only
 * authentication. Create, update and delete also demand ManageReferenceBooks, so any signed-in
 * user can read positions. The schema endpoint goes through IExtraFieldsService instead of the
 * repository.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Authorize]
  [Route("api/[controller]")]
  public class PositionController : Microsoft.AspNetCore.Mvc.Controller
  {
    private readonly IGridDtoRepository<PositionViewModel, PositionInputModel> repository;
    private readonly IExtraFieldsService extraFieldsService;

    [HttpGet("{id}/get")]
    public PositionViewModel Get(long id)
    {
      return repository.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<PositionViewModel> GetList()
    {
      // ToArray materialises the sequence inside the action, so the query runs before the result
      // is serialised.
      return repository.Get().ToArray();
    }

    [HttpPost("create")]
    [Demand(DORSANEXPermission.ManageReferenceBooks, new string[] { })]
    public PositionViewModel Create([FromBody] PositionInputModel model)
    {
      return repository.Add(model);
    }

    [HttpPost("update")]
    [Demand(DORSANEXPermission.ManageReferenceBooks, new string[] { })]
    public PositionViewModel Update([FromBody] PositionInputModel model)
    {
      return repository.Update(model);
    }

    [HttpPost("{id}/delete")]
    [Demand(DORSANEXPermission.ManageReferenceBooks, new string[] { })]
    public void Delete(long id)
    {
      repository.Delete(id);
    }

    /// <summary>
    /// Position extra fields use the schema stored for owner type Position.
    /// </summary>
    [HttpGet("extraFieldSchema")]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
      return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.Position);
    }
    
    [HttpPost("grid")]
    public GridRequestResult<PositionViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
      // Paging, sorting and filtering are left to the repository's own GetGrid;
      // GridRequestProcessor is not used here.
      return repository.GetGrid(gridRequestOptions);
    }

    //Constructor
    public PositionController(IGridDtoRepository<PositionViewModel, PositionInputModel> repository,
      IExtraFieldsService extraFieldsService)
    {
      // There is no null check, so a null argument is stored as is and fails only when an action
      // uses it.
      this.repository = repository;
      this.extraFieldsService = extraFieldsService;
    }
  }
}
