/*
 * Serves downtime reason types over HTTP: each action hands its work to the injected grid DTO
 * repository, passing ids and bodies through unchanged. The repository covers single reads, the
 * full list, create, update, delete and the paged grid. The extra-field schema is the one action
 * that goes through the helper and the extra-fields service instead.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Same permission scheme as the downtime reason controller: reads need authentication, writes need
/// the demand.
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class DowntimeReasonTypeController : Controller
{
  private readonly IGridDtoRepository<DowntimeReasonTypeViewModel, DowntimeReasonTypeInputModel> repository;
  private readonly IExtraFieldsService extraFieldsService;

  public DowntimeReasonTypeController(
    IGridDtoRepository<DowntimeReasonTypeViewModel, DowntimeReasonTypeInputModel> repository,
    IExtraFieldsService extraFieldsService)
  {
    this.repository = repository;
    this.extraFieldsService = extraFieldsService;
  }

  [HttpGet("{id}/get")]
  public DowntimeReasonTypeViewModel Get(long id)
  {
    return repository.Get(id);
  }

  /// <summary>
  /// ToArray enumerates the repository's result inside the action, so the client receives a fixed
  /// array.
  /// </summary>
  [HttpGet("list")]
  public IEnumerable<DowntimeReasonTypeViewModel> GetList()
  {
    return repository.Get().ToArray();
  }

  [HttpPost("create")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public DowntimeReasonTypeViewModel Create([FromBody] DowntimeReasonTypeInputModel model)
  {
    return repository.Add(model);
  }

  /// <summary>
  /// Unlike get and delete, update takes no id in the route, so the record to change is identified
  /// only by the posted model.
  /// </summary>
  [HttpPost("update")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public DowntimeReasonTypeViewModel Update([FromBody] DowntimeReasonTypeInputModel model)
  {
    return repository.Update(model);
  }

  [HttpPost("{id}/delete")]
  [Demand(DORSANEXPermission.ManageReferenceBooks)]
  public void Delete(long id)
  {
    repository.Delete(id);
  }

  [HttpGet("extraFieldSchema")]
  public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
  {
    // The owner type narrows the schema to fields defined for reason types, not for reasons.
    return ExtraFieldSchemaHelper.GetExtraFieldSchema(
      extraFieldsService,
      ExtraFieldOwnerType.DowntimeReasonType);
  }

  [HttpPost("grid")]
  public GridRequestResult<DowntimeReasonTypeViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
  {
    // Unlike the reason grid, no renamer is passed here, so client field names are used as given.
    return repository.GetGrid(gridRequestOptions);
  }
}
