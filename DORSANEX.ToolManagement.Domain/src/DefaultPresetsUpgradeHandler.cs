using Lanlafen.Orm.Upgrade;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Seeds the default presets missing from the store when the domain is built: the symbol presets
/// first, since an edge types preset is created only for a symbol preset of the same name.
/// </summary>
public class DefaultPresetsUpgradeHandler : UpgradeHandler
{
    public override void OnUpgrade()
    {
        var session = UpgradeContext.Session;

        var symbolsPresetManager = new DefaultSymbolsPresetManager(session);
        symbolsPresetManager.CreateDefaultPresets(symbolsPresetManager.GetExistingPresetNames());

        var edgeTypePresetManager = new DefaultToolEdgeTypePresetManager(session);
        edgeTypePresetManager.CreateDefaultPresets(edgeTypePresetManager.GetExistingPresetNames());
    }
}
