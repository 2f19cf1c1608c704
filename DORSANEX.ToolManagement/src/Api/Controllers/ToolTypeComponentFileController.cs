/*
 * Supplies a placeholder image for tool type components. The built-in default image is stored
 * through FileService.GetOrCreate and returned as a ToolTypeComponentImage that points at that
 * file.
 */
using DORSANEX.ToolManagement.Core.Interfaces;
using DORSANEX.ToolManagement.Core.Models;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Domain;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolTypeComponentFileController : ControllerBase
{
    [HttpGet("Default")]
    public ToolTypeComponentImage Default(
        [FromServices] FileService fileService,
        [FromServices] IContentUrlResolver entityUrlResolver)
    {
        var file = fileService.GetOrCreate(DefaultToolTypeComponentImage.Data, DefaultToolTypeComponentImage.Name, DefaultToolTypeComponentImage.MediaType);
        // Id and ToolTypeComponentId stay 0, so the image is tied to no component. It gets Order 1
        // and a content URL resolved for its FileStorage id.
        var result = new ToolTypeComponentImage()
        {
            Id = default,
            ToolTypeComponentId = default,
            Order = 1,
            FileStorageId = file.Id,
            Url = entityUrlResolver.GetContentUrl<FileStorage>(file.Id),
        };
        return result;
    }
}
