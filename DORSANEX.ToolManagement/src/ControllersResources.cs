/*
 * Groups public string constants, each valued exactly as its own name, for preset save and delete
 * failures.
 */
namespace DORSANEX.ToolManagement;

public class ControllersResources
{
    /// <summary>
    /// Being const, these values are compiled into any code that references them.
    /// </summary>
    public const string UnableToSavePreset = "UnableToSavePreset";

    public const string UnableToDeleteSymbolPreset = "UnableToDeleteSymbolPreset";

    public const string UnableToDeleteEdgeTypePreset = "UnableToDeleteEdgeTypePreset";
}
