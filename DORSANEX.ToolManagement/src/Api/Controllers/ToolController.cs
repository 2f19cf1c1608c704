/*
 * Serves read and delete endpoints for tools and the data attached to a tool. The controller holds
 * no fields: each action gets its repository or service through [FromServices]. The measures and
 * generated id lists are filtered to the route key before grid options apply, and locations come
 * from ToolLocationService.GridForTool for that key.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolController : ControllerBase
{
	[HttpGet("{key}")]
	public Tool Get(long key, [FromServices] IRepositoryBase<Tool, Tool> repository)
	{
		return repository.Get(key);
	}

	[HttpPost("grid")]
	public GridRequestResult<ToolGrid> GetGrid([FromBody]GridRequestOptions gridRequestOptions, [FromServices]ToolService toolService)
	{
		return toolService.Grid().ToGridRequestResult(gridRequestOptions);
	}

	/// <summary>
	/// Deletion uses POST on a sub-route instead of HTTP DELETE. It answers 200 with an empty body
	/// once the repository call returns.
	/// </summary>
	[HttpPost("{key}/delete")]
	public IActionResult Delete(long key, [FromServices] IRepositoryBase<Tool, Tool> repository)
	{
		repository.Delete(key);
		return Ok();
	}

	[HttpPost("{key}/locations/grid")]
	public GridRequestResult<ToolLocationGrid> GetLocationsGrid(long key, [FromBody]GridRequestOptions gridRequestOptions, [FromServices]ToolLocationService toolLocationService)
	{
		return toolLocationService.GridForTool(key).ToGridRequestResult(gridRequestOptions);
	}

	[HttpPost("{key}/measures/grid")]
	public GridRequestResult<ToolMeasure> GetMeasuresGrid(long key, [FromBody]GridRequestOptions gridRequestOptions, [FromServices] IReadRepository<ToolMeasure> repository)
	{
		// The ToolId filter runs first, so the grid options only see this tool's measures.
		return repository.Get().Where(x=> x.ToolId == key).ToGridRequestResult( gridRequestOptions);
	}

	[HttpGet("{key}/generatedIds")]
	public ToolGeneratedId[] GetGeneratedIds(long key, [FromServices] IRepositoryBase<ToolGeneratedId, ToolGeneratedId> repository)
	{
		return repository.Get()
			.Where(x => x.ToolId == key)
			.ToArray();
	}
}
