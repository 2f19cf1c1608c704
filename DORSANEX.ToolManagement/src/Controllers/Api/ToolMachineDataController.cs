/*
 * Receives machine events and passes them to ToolMachineDataService. A magazine event is split
 * into its places, each processed on its own, and an active-tool event is added as a record.
 */
using DORSANEX.ToolManagement.Core;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Domain;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Controllers.Api;

[ApiController]
[Route("api/[controller]")]
public class ToolMachineDataController : ControllerBase
{
	private readonly ToolMachineDataService toolMachineDataService;

	public ToolMachineDataController(ToolMachineDataService toolMachineDataService)
	{
		this.toolMachineDataService = toolMachineDataService;
	}

	[HttpPost("PostMagazineEvent")]
	public IActionResult PostMagazineEvent([FromBody] MagazineEventInfo magazineEvent)
	{
		// Places are processed one at a time. If one throws, the places before it have already
		// been passed to the service, and the request fails.
		foreach (var place in magazineEvent.Places)
		{
			PostMagazinePlaceEvent(place);
		}

		return Ok();
	}

	[HttpPost("PostMagazinePlaceEvent")]
	public void PostMagazinePlaceEvent([FromBody] MagazinePlaceEventInfo magazinePlaceEvent)
	{
		toolMachineDataService.Process(magazinePlaceEvent);
	} 
	
	[HttpPost("PostActiveToolEvent")]
	public IActionResult PostActiveToolEvent([FromBody] ActiveToolEventInfo activeToolEventInfo)
	{
		toolMachineDataService.AddActiveToolRecord(activeToolEventInfo);
		return Ok();
	}
}
