/*
 * Turns tool lifecycle requests into Core model commands for ToolService: register, move to
 * storage, move to magazine and withdraw. Each write action first resolves the acting user's id
 * from the current HttpContext through UserIdHttpContextProvider. It then copies the API body into
 * the matching Core model and adds that user id. For an existing tool it also adds the toolId
 * taken from the query string. Reading a single action goes through a ToolActionService injected
 * per request.
 */
using DORSANEX.ToolManagement.Api.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

using CoreModels = DORSANEX.ToolManagement.Core.Models;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolActionController(ToolService toolService, UserIdHttpContextProvider userProvider) : ControllerBase
{
	private readonly ToolService toolService = toolService;
	private readonly UserIdHttpContextProvider userProvider = userProvider;

	[HttpGet]
	public CoreModels.ToolAction Get([FromServices] ToolActionService toolActionService, long toolActionId)
	{
		return toolActionService.Get(toolActionId);
	}

	[HttpPost("Register")]
	public Tool Register([FromBody] ToolRegistration toolRegistration)
	{
		// Registration has no toolId parameter, and the Tool that ToolService returns is passed
		// back to the caller.
		long userId = userProvider.GetUserId(HttpContext);
		return toolService.Register(new CoreModels.ToolRegistration
		{
			Name = toolRegistration.Name,
			Description = toolRegistration.Description,
			ToolTypeId = toolRegistration.ToolTypeId,
			Reason = toolRegistration.Reason,
			UserId = userId,
			StorageLocation = toolRegistration.StorageLocation,
		});
	}

	[HttpPost("MoveToStorage")]
	public void MoveToStorage(long toolId, [FromBody] ToolMoveToStorage moveToStorage)
	{
		long userId = userProvider.GetUserId(HttpContext);
		toolService.MoveToStorage(new CoreModels.ToolMoveToStorage
		{
			ToolId = toolId,
			UserId = userId,
			Reason = moveToStorage.Reason,
			StorageLocation = moveToStorage.StorageLocation
		});
	}

	[HttpPost("MoveToMagazine")]
	public void MoveToMagazine(long toolId, [FromBody] ToolMoveToMagazine moveToMagazine)
	{
		long userId = userProvider.GetUserId(HttpContext);
		toolService.MoveToMagazine(new CoreModels.ToolMoveToMagazine
		{
			ToolId = toolId,
			UserId = userId,
			Reason = moveToMagazine.Reason,
			MagazineLocation = new CoreModels.MagazineLocation
			{
				EqupmentId = moveToMagazine.EquipmentId,
				MagazineNumber = moveToMagazine.MagazineNumber,
				MagazinePlaceNumber = moveToMagazine.MagazinePlaceNumber,
			},
		});
	}

	[HttpPost("Withdraw")]
	public void Withdraw(long toolId, [FromBody] ToolWithdraw toolWithdraw)
	{
		// Withdraw passes only the reason; no storage or magazine location is sent.
		long userId = userProvider.GetUserId(HttpContext);

		toolService.Withdraw(new CoreModels.ToolWithdraw
		{
			ToolId = toolId,
			UserId = userId,
			Reason = toolWithdraw.Reason
		});
	}
}
