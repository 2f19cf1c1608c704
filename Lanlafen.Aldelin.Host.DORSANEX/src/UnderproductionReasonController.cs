/*
 * Serves the underproduction reason reference book. Every data operation goes to one injected grid
 * repository that accepts input models and returns view models. Writes and the next-sort-order
 * lookup require ManageReferenceBooks, while reads, the grid and the extra field schema need only
 * authentication. The extra field schema is built by ExtraFieldSchemaHelper for the
 * UnderproductionReason owner type, and the next sort order comes from ISortOrderGetter keyed on
 * the UnderproductionReason entity type.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/[controller]")]
public class UnderproductionReasonController : Controller
{
    readonly IGridDtoRepository<UnderproductionReasonViewModel, UnderproductionReasonInputModel> repository;
    readonly IExtraFieldsService extraFieldsService;
    readonly ISortOrderGetter sortOrderGetter;

    public UnderproductionReasonController(IGridDtoRepository<UnderproductionReasonViewModel,
        UnderproductionReasonInputModel> repository, IExtraFieldsService extraFieldsService, ISortOrderGetter sortOrderGetter)
    {
        this.repository = repository;
        this.extraFieldsService = extraFieldsService;
        this.sortOrderGetter = sortOrderGetter;
    }

    [HttpGet("{id}/get")]
    public UnderproductionReasonViewModel Get(long id)
    {
        return this.repository.Get(id);
    }

    [HttpGet("list")]
    public IEnumerable<UnderproductionReasonViewModel> GetList()
    {
        // ToArray materializes the sequence here, so the response is serialized from a finished
        // array rather than a deferred query.
        return this.repository.Get().ToArray();
    }

    [HttpPost("create")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public UnderproductionReasonViewModel Create([FromBody] UnderproductionReasonInputModel model)
    {
        return this.repository.Add(model);
    }

    [HttpPost("update")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public UnderproductionReasonViewModel Update([FromBody] UnderproductionReasonInputModel model)
    {
        return this.repository.Update(model);
    }

    [HttpPost("{id}/delete")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public void Delete(long id)
    {
        this.repository.Delete(id);
    }

    [HttpGet("extraFieldSchema")]
    public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
    {
        return ExtraFieldSchemaHelper.GetExtraFieldSchema(this.extraFieldsService, ExtraFieldOwnerType.UnderproductionReason);
    }

    [HttpPost("grid")]
    public GridRequestResult<UnderproductionReasonViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
        // Paging, sorting and filtering are whatever the repository derives from the posted
        // options; the controller passes them through unchanged.
        return this.repository.GetGrid(gridRequestOptions);
    }

    [HttpGet("nextSortOrder")]
    [Demand(DORSANEXPermission.ManageReferenceBooks)]
    public int GetNextSortOrder()
    {
        // The generic argument is the entity type, not the view model, so the sort order is
        // computed over UnderproductionReason entities.
        return this.sortOrderGetter.GetNextSortOrder<UnderproductionReason>();
    }
}
