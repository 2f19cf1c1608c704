/*
 * Creates default tool edge type presets in the database. Each preset is a named list of edge
 * types, tied to a tool symbol preset that has the same name. The constructor fills the inherited
 * defaultPresets table. CreateDefaultPresets then goes through the names not already stored and
 * calls CreatePreset for each one whose ToolSymbolsPreset exists. CreatePreset builds one
 * ToolEdgeParametersPreset per table entry, attaches a matching PNG embedded in this assembly when
 * there is one, and passes each entry to CreatePresetParameters, which links it to symbol items.
 * Every object is created against the shared session and tied together only through its Owner and
 * link properties.
 */
using System.Reflection;
using DORSANEX.ToolManagement.Common;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;
using DORSANEX.Core.DO;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Класс инициализации набора значений полей из разделов 'Параметры режущих кромок инструмента' и 'Обозначения элементов инструмента'.
/// </summary>
/// <seealso cref="DORSANEX.ToolManagement.Domain.PresetManagerBase{DORSANEX.ToolManagement.Domain.ToolEdgeTypesPreset, (int, string, System.Collections.Generic.IEnumerable{string})}" /> <br/>
#pragma warning disable CS1591
public class DefaultToolEdgeTypePresetManager : PresetManagerBase<ToolEdgeTypesPreset, (int, string, IEnumerable<string>)>
{
	/// <summary>
	/// Created once and used by every CreatePreset call to hash icon bytes before they are stored
	/// in FileStorage.
	/// </summary>
	private readonly FnvHashCodeBuilder fnvHashCodeBuilder;

    /// <inheritdoc />
    public DefaultToolEdgeTypePresetManager(Session session) : base(session)
    {
		fnvHashCodeBuilder = new FnvHashCodeBuilder();

        // Each key must equal the Name of an existing ToolSymbolsPreset, or CreateDefaultPresets
        // skips it. With spaces replaced by underscores, the key also forms the icon resource
        // names. Each tuple holds the edge type code, the edge name, and the symbol names to link,
        // where a null list means every symbol of the linked preset. The static symbol arrays are
        // declared lower in the class, but static initializers run before any instance
        // constructor, so they are already set when this table reads them.
        defaultPresets = new Dictionary<string, (int, string, IEnumerable<string>)[]>
        {
            {
                "HEIDENHAIN iTNC default",
                new[]
                {
                    (0, "Milling cutter", (IEnumerable<string>?)null),
                    (1, "Drill\u200B", (IEnumerable<string>?)null),
                    (2, "Tap", (IEnumerable<string>?)null),
                    (3, "Ream\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (4, "Center drill", (IEnumerable<string>?)null),
                    (5, "Countersink\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (6, "Piloted counterbore (TSINK)\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (7, "Boring tool", (IEnumerable<string>?)null),
                    (8, "Back boring tool\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (9, "Roughing cutter (MILL_R)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (10, "Finishing cutter (MILL_F)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (11, "Rough/finish cutter\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (12, "Floor finisher (MILL_FD)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (13, "Side finisher (MILL_FS)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (14, "Face milling cutter\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (15, "Thread mill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (16, "Thread mill w/ countersink\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (17, "Thread mill w/ single thread\u200B", (IEnumerable<string>?)null),
                    (18, "Thread mill w/ indxbl insert\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (19, "Thread milling drill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (20, "Circular thread mill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (21, "Touch probe\u200B\u200B", (IEnumerable<string>?)null),
                    (29, "Turning Tool\u200B", (IEnumerable<string>?)null),
                    (99, "Undefined", (IEnumerable<string>?)null)
                }
            },
            {
                "HEIDENHAIN NCK default",
                new[]
                {
                    (0, "Milling cutter", (IEnumerable<string>?)null),
                    (1, "Drill\u200B", (IEnumerable<string>?)null),
                    (2, "Tap", (IEnumerable<string>?)null),
                    (3, "Ream\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (4, "Center drill", (IEnumerable<string>?)null),
                    (5, "Countersink\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (6, "Piloted counterbore (TSINK)\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (7, "Boring tool", (IEnumerable<string>?)null),
                    (8, "Back boring tool\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (9, "Roughing cutter (MILL_R)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (10, "Finishing cutter (MILL_F)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (11, "Rough/finish cutter\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (12, "Floor finisher (MILL_FD)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (13, "Side finisher (MILL_FS)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (14, "Face milling cutter\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (15, "Thread mill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (16, "Thread mill w/ countersink\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (17, "Thread mill w/ single thread\u200B", (IEnumerable<string>?)null),
                    (18, "Thread mill w/ indxbl insert\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (19, "Thread milling drill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (20, "Circular thread mill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", (IEnumerable<string>?)null),
                    (21, "Touch probe\u200B\u200B", (IEnumerable<string>?)null),
                    (29, "Turning Tool\u200B", (IEnumerable<string>?)null),
                    (99, "Undefined", (IEnumerable<string>?)null)
                }
            },
            {
                "SINUMERIK default",
                new[]
                {
                    (100, "Milling tool according to CLDATA (DIN 66215)", sinumerikMillingToolSymbolNames),
                    (110, "Ballhead cutter (cylindrical die milling tool)", sinumerikMillingToolSymbolNames),
                    (111, "Ballhead cutter (tapered die milling tool)\u200B", sinumerikMillingToolSymbolNames.Concat(new[] { "R2", "WR2" })),
                    (120, "End mill (without corner rounding)", sinumerikMillingToolSymbolNames),
                    (121, "End mill (with corner rounding)", sinumerikMillingToolSymbolNames.Concat(new[] { "R2", "WR2" })),
                    (130, "Angle head cutter (without corner rounding)\u200B", sinumerikMillingToolSymbolNames),
                    (131, "Angle head cutter (with corner rounding)\u200B\u200B", sinumerikMillingToolSymbolNames.Concat(new[] { "R2", "WR2" })),
                    (140, "Facing cutter\u200B\u200B\u200B", sinumerikMillingToolSymbolNames),
                    (145, "Thread cutter\u200B\u200B\u200B\u200B", sinumerikMillingToolSymbolNames),
                    (150, "Side mill\u200B\u200B\u200B\u200B\u200B", sinumerikMillingToolSymbolNames),
                    (155, "Bevel cutter (without corner rounding)\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikMillingToolSymbolNames.Concat(new[] { "L5", "A2", "WL5", "WA2" })),
                    (156, "Bevel cutter (with corner rounding)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikMillingToolSymbolNames.Concat(new[] { "L5", "R2", "A2", "WL5", "WR2", "WA2" })),
                    (157, "Tapered die-sinking cutter\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikMillingToolSymbolNames.Concat(new[] { "A2", "WA2" })),
                    (160, "Drill and thread milling cutter\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikMillingToolSymbolNames),
                    (200, "Twist drill\u200B", sinumerikDrillingToolSymbolNames),
                    (205, "Solid drill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (210, "Boring bar\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (220, "Center drill\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (230, "Countersink\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (231, "Counterbore\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (240, "Tap regular thread\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (241, "Tap fine thread\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (242, "Tap Whitworth thread\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (250, "Reamer\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikDrillingToolSymbolNames),
                    (400, "Grinding wheel circumference\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikGrindingToolSymbolNames),
                    (410, "Face grinding wheel\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikGrindingToolSymbolNames),
                    (490, "Dresser\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikGrindingToolSymbolNames),
                    (494, "Dressing roller for cylindrical grinding\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikGrindingToolSymbolNames),
                    (495, "Dressing roller for surface grinding\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikGrindingToolSymbolNames),
                    (496, "Dressing wheel for cylindrical grinding\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikGrindingToolSymbolNames),
                    (497, "Dressing wheel for surface grinding\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikGrindingToolSymbolNames),
                    (500, "Roughing tool\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (510, "Finishing tool\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (520, "Plunge cutter\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (530, "Parting tool\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (540, "Threading tool\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (550, "Steel profile\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (560, "Rotary drill (ECOCUT)\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (580, "Orientated probe\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (585, "Calibration tool\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", sinumerikTurningToolSymbolNames),
                    (700, "Grooving saw\u200B\u200B\u200B\u200B\u200B\u200B\u200B\u200B", new[] { "L1", "L2", "L3", "L4", "R1", "R2", "WL1", "WL2", "WL3", "WL4", "WR1", "WR2", "BL1", "BL2", "BL3" })
                }
            }
        };
	}

    /// <inheritdoc />
    public override void CreateDefaultPresets(string[] existedPresetNames)
    {
		// All symbol presets are loaded into memory once, so the loop below searches an array
		// instead of querying for each name.
		var toolSymbolPresets = Query.All<ToolSymbolsPreset>().ToArray();

        // Except removes names already stored, so calling this again does not duplicate presets.
        // For example, if existedPresetNames holds only the third key, just the first two keys are
        // processed.
        foreach (var presetName in defaultPresets.Keys.Except(existedPresetNames))
        {
			// The name match is exact and case-sensitive, and if several symbol presets share a
			// name, the first one returned wins.
			var toolSymbolPreset = toolSymbolPresets.FirstOrDefault(x => x.Name == presetName);
			// A default with no matching symbol preset is skipped without error. Its name stays
			// absent from the store, so a later call will try it again.
			if (toolSymbolPreset != null)
				CreatePreset(presetName, toolSymbolPreset, defaultPresets[presetName]);
		}
	}

    /// <summary>
    /// parametersPresets is the defaultPresets array for presetName, and its entries become edge
    /// types in array order. No commit or save happens in this method.
    /// </summary>
    private void CreatePreset(string presetName, ToolSymbolsPreset symbolPreset, (int, string, IEnumerable<string>)[] parametersPresets)
    {
        // Only resources embedded in this assembly are searched, and their names are read once per
        // preset rather than once per entry.
        var assembly = Assembly.GetExecutingAssembly();
        var resourceNames = assembly.GetManifestResourceNames();

        // SymbolPreset is set when the object is created because CreatePresetParameters later
        // reaches the symbol items through Owner.SymbolPreset.
        var toolEdgeTypesPreset = new ToolEdgeTypesPreset(session)
        {
            Name = presetName,
            SymbolPreset = symbolPreset
        };

        foreach (var parametersPreset in parametersPresets)
        {
	        // Owner must be set before CreatePresetParameters runs, because that method reads
	        // toolEdgeParametersPreset.Owner to find the symbol preset.
	        var toolEdgeParametersPreset = new ToolEdgeParametersPreset(session)
	        {
		        EdgeType = parametersPreset.Item1,
		        EdgeName = parametersPreset.Item2,
		        Owner = toolEdgeTypesPreset
	        };

            // The resource is matched by suffix, so any namespace prefix on its name is accepted.
            // For example, a preset named "My preset" with type 5 looks for a name ending in
            // "My_preset.5.png". The dot before the number stops type 5 from matching a name
            // ending "My_preset.15.png", whose suffix is ".15.png".
            var resourceName =
                resourceNames.FirstOrDefault(x => x.EndsWith(
                    $"{toolEdgeTypesPreset.Name.Replace(" ", "_")}.{parametersPreset.Item1}.png"));
            // A missing icon is not an error, and the entry is still kept and still gets its
            // parameters.
            if (resourceName != null)
            {
	            var stream = assembly.GetManifestResourceStream(resourceName);
                if (stream != null)
                {
	                // The buffer is sized from stream.Length and filled by a single Read call.
	                var rawData = new byte[stream.Length];
                    stream.Read(rawData, 0, rawData.Length);

                    // The file takes the edge name as its Name, and its MediaType is fixed to PNG,
                    // which matches the ".png" suffix required of the resource.
                    var fileStorage = new FileStorage(session)
                    {
	                    Data = rawData,
	                    Hash = fnvHashCodeBuilder.Build(rawData),
                        MediaType = "image/png",
                        Name = parametersPreset.Item2
                    };

                    // The icon is connected only through its FileStorage and Owner properties, and
                    // nothing here returns it or keeps it in a collection.
                    var toolEdgeParametersIcon = new ToolEdgeParametersIcon(session);
                    toolEdgeParametersIcon.FileStorage = fileStorage;
                    toolEdgeParametersIcon.Owner = toolEdgeParametersPreset;
                }
            }
            // Called for every entry, whether or not an icon was found, so each edge type gets
            // parameters in either case.
            CreatePresetParameters(parametersPreset.Item3, toolEdgeParametersPreset);
		}
	}

    /// <summary>
    /// A non-null list links only the listed symbols that exist in the owner's symbol preset. Null
    /// links every item of that preset.
    /// </summary>
    private void CreatePresetParameters(IEnumerable<string>? toolSymbolNames, ToolEdgeParametersPreset toolEdgeParametersPreset)
    {
	    if (toolSymbolNames != null)
	    {
		    foreach (var toolSymbol in toolSymbolNames)
		    {
			    // Items are found by exact Symbol match, and if several items share a symbol, the
			    // first one wins.
			    var toolSymbolItem =
				    toolEdgeParametersPreset.Owner.SymbolPreset.PresetItems.FirstOrDefault(x =>
					    x.Symbol == toolSymbol);
			    // Names missing from the symbol preset are skipped silently. For example, type 121
			    // lists 13 names (11 milling names plus R2 and WR2), so it gets at most 13
			    // parameters, and fewer if the preset lacks some of them.
			    if (toolSymbolItem != null)
			    {
				    var toolEdgeTypeParameter = new ToolEdgeParameter(session);
				    // The parameter Name is copied from the item's SystemName, not from the short
				    // symbol string used for matching.
				    toolEdgeTypeParameter.Name = toolSymbolItem.SystemName;
				    toolEdgeTypeParameter.Symbol = toolSymbolItem;
				    toolEdgeTypeParameter.Owner = toolEdgeParametersPreset;
			    }
		    }
	    }
	    else
	    {
			// This null branch covers every entry of the first two keys. Each edge type gets one
			// parameter per item of the symbol preset, in that preset's item order.
			foreach (var toolSymbol in toolEdgeParametersPreset.Owner.SymbolPreset.PresetItems)
			{
				var toolEdgeTypeParameter = new ToolEdgeParameter(session);
				toolEdgeTypeParameter.Name = toolSymbol.SystemName;
				toolEdgeTypeParameter.Symbol = toolSymbol;
				toolEdgeTypeParameter.Owner = toolEdgeParametersPreset;
			}
        }
	}

    /// <summary>
    /// This is the base list for milling types. Types with corner rounding, bevels or tapers add
    /// R2, L5, A2 and their W-prefixed pairs through Concat in the constructor, so none of the
    /// resulting lists repeats a name.
    /// </summary>
    private static readonly string[] sinumerikMillingToolSymbolNames = { "L1", "L2", "L3", "R1", "WL1", "WL2", "WL3", "WR1", "BL1", "BL2", "BL3" };

    /// <summary>
    /// This drilling list is the milling list without WR1, so drilling edge types get no WR1
    /// parameter.
    /// </summary>
    private static readonly string[] sinumerikDrillingToolSymbolNames = { "L1", "L2", "L3", "R1", "WL1", "WL2", "WL3", "BL1", "BL2", "BL3" };

    /// <summary>
    /// This grinding list is the milling list with CEP added at the front.
    /// </summary>
    private static readonly string[] sinumerikGrindingToolSymbolNames = { "CEP", "L1", "L2", "L3", "R1", "WL1", "WL2", "WL3", "WR1", "BL1", "BL2", "BL3" };

    /// <summary>
    /// This turning list is the longest, at 17 names: the grinding list plus A1, A2, WA1, WA2 and
    /// CA.
    /// </summary>
    private static readonly string[] sinumerikTurningToolSymbolNames = { "CEP", "L1", "L2", "L3", "R1", "A1", "A2", "WL1", "WL2", "WL3", "WR1", "WA1", "WA2", "BL1", "BL2", "BL3", "CA" };
}
#pragma warning restore CS1591
