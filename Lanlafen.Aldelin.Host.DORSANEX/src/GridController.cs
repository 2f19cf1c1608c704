/*
 * Serves grid data. A grid id resolves to a descriptor whose generator answers record and
 * total-count requests with the posted options.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Authorize]
[Route("api/grid")]
public class GridController : Controller
{
  private readonly IGridDataService gridDataService;

  private readonly IMapper mapper;
  public GridController(IGridDataService gridDataService, IMapper mapper)
  {
    // Only gridDataService is null-checked here.
    this.gridDataService = gridDataService ?? throw new ArgumentNullException(nameof(gridDataService));
    this.mapper = mapper;
  }

  /// <summary>
  /// The records go through RequestHelper.CreateResponse together with the current Request.
  /// </summary>
  [HttpPost("getRecords/{gridId}")]
  public ActionResult GetRecords(string gridId, [FromBody] GridRequestOptionsWithParameters gridOptions)
  {
    var gridGen = gridDataService.GetGridDescriptor(gridId).GetGridGenerator();
    return RequestHelper.CreateResponse(Request, gridGen.GetRecords(gridOptions));
  }

  /// <summary>
  /// Counts with the same options as GetRecords, so paging clients can use both with one request
  /// body.
  /// </summary>
  [HttpPost("getTotalCount/{gridId}")]
  public int GetTotalCount(string gridId, [FromBody] GridRequestOptionsWithParameters gridOptions)
  {
    return gridDataService.GetGridDescriptor(gridId).GetGridGenerator().GetTotalCount(gridOptions);
  }
}
