/*
 * Exposes two GET endpoints that return editable tool properties, either for a stored component by
 * id or for a catalogue class by kind and code. Both first resolve the caller's locale from the
 * HttpContext and pass it to EditablePropertyService, which does the lookup. The controller itself
 * only chooses which service method to call.
 */
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolTypeComponentPropertyController : ControllerBase
{
    private readonly LocaleProvider localeProvider;
    private readonly EditablePropertyService editablePropertyService;

    public ToolTypeComponentPropertyController(LocaleProvider localeProvider, EditablePropertyService editablePropertyService)
    {
        this.localeProvider = localeProvider;
        this.editablePropertyService = editablePropertyService;
    }

    [HttpGet("GetForComponent/{componentId}")]
    public EditableProperty[] GetForComponent(long componentId)
    {
        var locale = localeProvider.GetLocale(HttpContext);
        // The service already returns an array here, so it is passed back unchanged, while the
        // class lookups below are materialized with ToArray.
        return editablePropertyService.GetForComponent(componentId, locale);
    }
    
    /// <summary>
    /// Iso classes use the ISO catalogue and Gtc classes use GTC; any other kind returns an
    /// empty array.
    /// </summary>
    [HttpGet("GetForClass/{kind}/{classCode}")]
    public EditableProperty[] GetForClass(ToolTypeKind kind, string classCode)
    {
        var locale = localeProvider.GetLocale(HttpContext);

        switch (kind)
        {
            case ToolTypeKind.Iso:
                return editablePropertyService.GetForIso(classCode, locale).ToArray();
            case ToolTypeKind.Gtc:
                return editablePropertyService.GetForGtc(classCode, locale).ToArray();
            default:
                return Array.Empty<EditableProperty>();
        }
    }
}
