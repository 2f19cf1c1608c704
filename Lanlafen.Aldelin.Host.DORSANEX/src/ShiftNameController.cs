/*
 * Reference-book endpoints for shift names, shaped the same as the shift break name controller but
 * typed to ShiftName models. Reads need only an authenticated user, while create, update and
 * delete also demand ManageReferenceBooks. Everything except the extra-field schema goes through
 * the generic grid repository.
 */
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class ShiftNameController(
    IGridDtoRepository<ShiftNameViewModel, ShiftNameInputModel> repository,
    IExtraFieldsService extraFieldsService)
    : Controller
{
    [HttpGet("{id}/get")]
    public ShiftNameViewModel Get(long id)
    {
        return repository.Get(id);
    }
        
    [HttpGet("list")]
    public ShiftNameBaseViewModel[] GetList()
    {
        return repository.Get().ToArray();
    }
        
    /// <summary>
    /// The write actions need the extra permission; reads rely only on the class-level Authorize.
    /// </summary>
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("create")]
    public ShiftNameViewModel Create(
        [FromBody] ShiftNameInputModel model)
    {
        return repository.Add(model);
    }
        
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    [HttpPost("update")]
    public ShiftNameViewModel Update(
        [FromBody] ShiftNameInputModel model)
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
        // This schema is scoped to shift-name owners; the shift-break controller asks for ShiftBreakName
        // instead.
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.ShiftName);
    }
        
    /// <summary>
    /// POST carries the grid options in the body.
    /// </summary>
    [HttpPost("grid")]
    public GridRequestResult<ShiftNameViewModel> GetGrid(
        [FromBody] GridRequestOptions gridRequestOptions)
    {
        return repository.GetGrid(gridRequestOptions);
    }
}
