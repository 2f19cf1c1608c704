/*
 * Returns a tool location's grid model by id through ToolLocationService. The action has no route
 * template, so toolLocationId is bound from the query string.
 */
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolLocationController : ControllerBase
{
    private readonly ToolLocationService toolLocationService;

    public ToolLocationController(ToolLocationService toolLocationService)
    {
        this.toolLocationService = toolLocationService;
    }

    [HttpGet]
    public ToolLocationGrid Get(long toolLocationId)
    {
        return toolLocationService.Get(toolLocationId);
    }
}
