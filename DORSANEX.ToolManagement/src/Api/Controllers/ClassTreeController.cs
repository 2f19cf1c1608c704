/*
 * Serves a tool-classification hierarchy as nested ToolClass nodes, built either from the ISO
 * 13399 class set or from the GTC class set, depending on the route's kind. Each node's children
 * are found by scanning the provider's full class list for entries whose parent matches that node,
 * recursively down to the leaves. Only ISO names are localised, using the request's locale.
 */
using DORSANEX.ISO13399;
using BSU = DORSANEX.ISO13399.BSU;
using DORSANEX.ToolManagement.Core.Services;
using DORSANEX.ToolManagement.Dto;
using Gtc.Models;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[Route("api/[controller]")]
[ApiController]
public class ClassTreeController(
    LocaleProvider localeProvider,
    IsoProvider isoProvider,
    GtcProvider gtcProvider)
    : ControllerBase
{
    private readonly LocaleProvider localeProvider = localeProvider;
    private readonly IsoProvider isoProvider = isoProvider;
    private readonly GtcProvider gtcProvider = gtcProvider;

    /// <summary>
    /// Builds four fixed top-level groups. Each group's roots are its own classes that have no
    /// BaseClass, while all deeper levels are looked up in isoProvider.AllClasses.
    /// </summary>
    private ToolClass[] GetIsoTree(string locale)
    {
        var root = new ToolClass[]
        {
            new()
            {
                Name = "Asembly Items",
                Items = BuildTree(AssemblyItems.Classes),
            },

            new()
            {
                Name = "Adaptive Items",
                Items = BuildTree(AdaptiveItems.Classes),
            },

            new()
            {
                Name = "Tool Items",
                Items = BuildTree(ToolItems.Classes),
            },

            new()
            {
                Name = "Cutting Items",
                Items = BuildTree(CuttingItems.Classes),
            },
        };

        return root;
        
        ToolClass[] BuildTree(IEnumerable<BSU.BSU_Class> classes) => classes
            .Where(x => x.BaseClass == null)
            .Select(x => Map(x))
            .ToArray();

        // Recursive: each call scans every class once for those whose BaseClass.BSU equals this
        // class's BSU code. This means children are found even when they are listed in a different
        // group.
        ToolClass Map(BSU.BSU_Class bsuClass) => new()
        {
            Code = bsuClass.BSU,
            Name = isoProvider.GetLocalizedString(bsuClass.Name, locale),
            Items = isoProvider.AllClasses
                .Where(x => x.BaseClass?.BSU == bsuClass.BSU)
                .Select(x => Map(x))
                .ToArray()
        };
    }

    /// <summary>
    /// Roots are gtcProvider.BaseClasses, and children are entries of AllClasses whose VendorParent
    /// compares equal (==) to the parent. Codes and names come straight from vendor fields, with no
    /// localisation.
    /// </summary>
    private ToolClass[] GetGtcTree()
    {
        var baseClasses = gtcProvider.BaseClasses
            .Select(x => Map(x))
            .ToArray();

        return baseClasses;

        ToolClass Map(GtcClass gtcClass)
        {
            return new()
            {
                Code = gtcClass.VendorId,
                Name = gtcClass.VendorNodeName,
                Items = gtcProvider.AllClasses
                    .Where(x => x.VendorParent == gtcClass)
                    .Select(x => Map(x))
                    .ToArray()
            };
        }
    }

    [HttpGet("{kind}")]
    public ToolClass[] Get(ToolTypeKind kind)
    {
        // The locale is read before the switch, but only the ISO tree uses it.
        var locale = localeProvider.GetLocale(HttpContext);
        
        // Both GTC kinds return the same tree, and any other kind falls through to return null.
        switch (kind)
        {
            case ToolTypeKind.Iso:
                return GetIsoTree(locale);
            case ToolTypeKind.Gtc:
            case ToolTypeKind.GtcClassesElectroTechnology:
                return GetGtcTree();
        }

        return null;
    }
}
