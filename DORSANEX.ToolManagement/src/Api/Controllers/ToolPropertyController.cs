/*
 * Serves an HTTP GET that lists the properties of one tool class, with the class kind and code
 * taken from the route. The locale provider and the two catalogue providers come in through the
 * constructor. The action resolves the locale, picks a catalogue by kind and maps each catalogue
 * property into the shared ToolProperty shape. ClassCode is filled from the request rather than
 * from the catalogue, so every returned item carries the class code the caller asked for.
 */
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolPropertyController : ControllerBase
{
    private readonly LocaleProvider localeProvider;
    private readonly IsoProvider isoProvider;
    private readonly GtcProvider gtcProvider;

    public ToolPropertyController(LocaleProvider localeProvider, IsoProvider isoProvider, GtcProvider gtcProvider)
    {
        this.localeProvider = localeProvider;
        this.isoProvider = isoProvider;
        this.gtcProvider = gtcProvider;
    }

    /// <summary>
    /// Iso classes are read from the ISO catalogue and Gtc classes from GTC; any other kind
    /// yields an empty array, not an error.
    /// </summary>
    [HttpGet("{kind}/{classCode}")]
    public ToolProperty[] Get(ToolTypeKind kind, string classCode)
    {
        // Names and descriptions come back in the caller's locale.
        var locale = localeProvider.GetLocale(HttpContext);
        switch (kind)
        {
            case ToolTypeKind.Iso:
                var properties = isoProvider.GetProperties(classCode);
                // ToArray runs the mapping eagerly, so every isoProvider.GetLocalizedString call
                // happens before the response is written: one for the name, one for the
                // description and one per code description. A property whose Codes is null gets an
                // empty Codes array rather than null, so clients can loop over Codes without a
                // null check.
                return properties.Select(prop => new ToolProperty
                {
                    Kind = ToolTypeKind.Iso,
                    ClassCode = classCode,
                    Code = prop.BSU,
                    Name = isoProvider.GetLocalizedString(prop.Name, locale),
                    Version = prop.Version.ToString(),
                    Type = prop.Type,
                    Description = isoProvider.GetLocalizedString(prop.Description, locale),
                    Format = prop.Format,
                    Measure = prop.Measure,
                    Symbol = prop.Symbol,
                    ShortName = prop.ShortName,
                    Codes = prop.Codes?.Select(x => new ToolPropertyCode()
                    {
                        Code = x.Code,
                        Description = isoProvider.GetLocalizedString(x.Description, locale),
                    }).ToArray() ?? Array.Empty<ToolPropertyCode>()
                }).ToArray();
            case ToolTypeKind.Gtc:
                // The locale read above is not used on this branch. Code is the PLIB property code
                // and Version is the generic version name, both passed through as they are.
                var gtcProperties = gtcProvider.GetProperties(classCode);
                // GTC properties have no localized text, type, format or measure, so those fields
                // are null and the short name repeats the name.
                return gtcProperties.Select(prop => new ToolProperty
                {
                    Kind = ToolTypeKind.Gtc,
                    ClassCode = classCode,
                    Code = prop.PlibPropertyCode,
                    Symbol = prop.PropertySymbol,
                    Name = prop.PropertyName,
                    Version = prop.GtcGenericVersionName,
                    Type = null,
                    Description = null,
                    Format = null,
                    Measure = null,
                    ShortName = prop.PropertyName,
                    Codes = Array.Empty<ToolPropertyCode>(),
                }).ToArray();
            // An unmatched kind still gives a normal response with an empty JSON array, so callers
            // cannot tell an unknown kind from a class with no properties.
            default:
                return Array.Empty<ToolProperty>();
        }
    }

}
