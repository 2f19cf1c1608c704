/*
 * Exposes read, save and make-default endpoints for the full form of a tool ID generator. Each
 * action delegates to ToolIdGeneratorFullService, which is resolved per action. Save picks the
 * service's Update or Add by the posted model's Id. MakeToolIdGeneratorDefault reads a bare long
 * from the request body and answers 200 with no content.
 */
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers.Api;

[ApiController]
[Route("api/[controller]")]
public class ToolIdGeneratorFullController : ControllerBase
{
    [HttpGet("{toolIdGeneratorId}")]
    public FullToolIdGenerator Get(long toolIdGeneratorId,
        [FromServices] LocaleProvider localeProvider,
        [FromServices] ToolIdGeneratorFullService toolIdGeneratorFullService)
    {
        var locale = localeProvider.GetLocale(HttpContext);
        var result = toolIdGeneratorFullService.Get(toolIdGeneratorId);
        return result;
    }

    [HttpPost("Save")]
    public FullToolIdGenerator Save([FromBody] FullToolIdGenerator model,
        [FromServices] LocaleProvider localeProvider, [FromServices] ToolIdGeneratorFullService toolIdGeneratorFullService,
        CancellationToken cancellationToken)
    {
        // An Id of 0 marks a model that has not been stored yet, so it goes to Add; any other
        // value, such as 15, goes to Update.
        if (model.Id != 0)
        {
            return toolIdGeneratorFullService.Update(model);
        }

        return toolIdGeneratorFullService.Add(model);
    }

    [HttpPost("MakeToolIdGeneratorDefault")]
    public IActionResult MakeToolIdGeneratorDefault([FromBody] long toolIdGeneratorId, [FromServices] ToolIdGeneratorFullService toolIdGeneratorFullService,
        CancellationToken cancellationToken)
    {
        toolIdGeneratorFullService.MakeToolIdGeneratorDefault(toolIdGeneratorId);
        return Ok();
    }
}
