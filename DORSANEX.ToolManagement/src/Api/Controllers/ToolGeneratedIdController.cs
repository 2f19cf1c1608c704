/*
 * Returns generated tool ids as a grid result. The posted grid options are applied to every stored
 * record with no tool filter, while ToolController lists the ids for one tool.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolGeneratedIdController(IRepositoryBase<ToolGeneratedId, ToolGeneratedId> repository) : ControllerBase
{
	private readonly IRepositoryBase<ToolGeneratedId, ToolGeneratedId> repository = repository;

	[HttpPost("grid")]
	public GridRequestResult<ToolGeneratedId> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
	{
		return repository.Get() .ToGridRequestResult(gridRequestOptions);
	}
}
