/*
 * Reads a single tool and updates its name and description, both through ToolService. Update binds
 * toolId, name and description from the query string, not from a body.
 */
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;
using CoreModels = DORSANEX.ToolManagement.Core.Models;
namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolEditController(ToolService toolService) : ControllerBase
{
	private readonly ToolService toolService = toolService;

	[HttpGet]
	public Tool Get(long toolId)
	{
		return toolService.Get(toolId);
	}

	[HttpPost("Update")]
	public void Update(long toolId, string name, string description)
	{
		toolService.Update(toolId, name, description);
	}
}
