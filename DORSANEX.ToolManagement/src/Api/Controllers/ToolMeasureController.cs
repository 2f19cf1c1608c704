/*
 * Records tool measurements and lists a measurement's named fields, both through
 * ToolMeasureService.
 */
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolMeasureController : ControllerBase
{
    private readonly ToolMeasureService toolMeasureService;
    private readonly UserIdHttpContextProvider userIdProvider;

    public ToolMeasureController(ToolMeasureService toolMeasureService, UserIdHttpContextProvider userIdProvider)
    {
        this.toolMeasureService = toolMeasureService;
        this.userIdProvider = userIdProvider;
    }

    [HttpPost]
    public void Post([FromBody] ToolMeasureDto dto)
    {
        // The user id is read from the current HTTP context and passed to the service with the
        // posted DTO, so the measure is recorded together with the user who sent it.
        long userId = userIdProvider.GetUserId(HttpContext);
        toolMeasureService.AddMeasure(dto, userId);
    }

    [HttpGet("GetFields")]
    public ToolMeasureFieldWithName[] GetFields(long toolMeasureId)
    {
        return toolMeasureService.GetFields(toolMeasureId);
    }
}
