/*
 * Manages tool symbol presets and their symbols through the preset and symbol repositories: it
 * lists presets, loads one preset with its symbols, lists symbols by preset id and deletes a
 * preset together with its symbols. The edge types preset repository is used only when a delete
 * fails. If an edge types preset still references the preset, the ORM's referential-integrity
 * error becomes a localized message that names both presets.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using DORSANEX.ToolManagement.Dto;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.ToolManagement.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ToolSymbolsPresetController : ControllerBase
{
    private readonly IRepositoryBase<ToolSymbolsPreset, ToolSymbolsPreset> symbolPresetRepository;
    private readonly IRepositoryBase<ToolSymbol, ToolSymbol> presetItemRepository;
    private readonly IRepositoryBase<ToolEdgeTypesPreset, ToolEdgeTypesPreset> toolEdgeTypesPresetRepository;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public ToolSymbolsPresetController(IRepositoryBase<ToolSymbolsPreset, ToolSymbolsPreset> symbolPresetRepository, IRepositoryBase<ToolSymbol, ToolSymbol> presetItemRepository, IRepositoryBase<ToolEdgeTypesPreset, ToolEdgeTypesPreset> toolEdgeTypesPresetRepository, ILocalizationService<LocalizationResources> localizer)
    {
        this.symbolPresetRepository = symbolPresetRepository;
        this.presetItemRepository = presetItemRepository;
        this.toolEdgeTypesPresetRepository = toolEdgeTypesPresetRepository;
        this.localizer = localizer;
    }

    [HttpGet("GetToolSymbolsPresets")]
    public ToolSymbolsPreset[] GetToolSymbolsPreset()
    {
        return symbolPresetRepository.Get().ToArray();
    }
    [HttpGet("GetToolSymbolsPreset")]
    public ToolSymbolsPreset GetToolSymbolsPreset(long presetId)
    {
        // Symbols are filled in only when the preset exists; for a missing id the null result is
        // returned as is.
        var result = symbolPresetRepository.Get(presetId);
        if (result is not null)
        {
            result.Symbols = GetToolSymbols(presetId);
        }
        return result;
    }

    [HttpGet("GetToolSymbols")]
    public ToolSymbol[] GetToolSymbols(long presetId)
    {
        return presetItemRepository.Get().Where(x => x.PresetId == presetId).ToArray();
    }


    [HttpDelete("Delete")]
    public IActionResult Delete(long presetId)
    {
        try
        {
            symbolPresetRepository.Delete(presetId);
        }
        catch (Lanlafen.Orm.ReferentialIntegrityException e)
        {
            // The failed delete leaves the preset in place, so its name can still be read. The
            // first key value of the referencing object is taken as the id of the edge types
            // preset that blocks the deletion.
            var presetName = symbolPresetRepository.Get(presetId).Name;
            var typePresetName = toolEdgeTypesPresetRepository.Get(e.ReferencingObject.Value.GetValue<long>(0)).Name;
            throw new InvalidOperationException(localizer.Translate("unableToDeleteSymbolPreset", new object[] { presetName, typePresetName }));
        }
        // Symbols are removed only after the preset delete succeeds, so a refused deletion leaves
        // them untouched.
        var ids = presetItemRepository.Get().Where(x => x.PresetId == presetId).Select(x => x.Id);
        foreach (var id in ids)
        {
            presetItemRepository.Delete(id);
        }
        return Ok();
    }
}
