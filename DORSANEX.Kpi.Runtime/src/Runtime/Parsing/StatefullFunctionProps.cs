/*
 * Lists the stateful functions the parser recognizes, with their allowed argument counts, and
 * looks them up by exact name.
 */
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Runtime.Parsing;

public record StatefullFunctionProps(string name, int minArgs, int maxArgs)
{
    private static readonly StatefullFunctionProps[] All =
    {
        new StatefullFunctionProps("avgWin", 2, 2),
        new StatefullFunctionProps("diff", 1, 3),
        new StatefullFunctionProps("gate", 2, 3)
    };

    /// <summary>
    /// These constants must match the names in All.
    /// </summary>
    public const string AvgWin = "avgWin";

    public const string Diff = "diff";

    public const string Gate = "gate";

    /// <summary>
    /// The match is ordinal and case-sensitive, so an unknown name such as "AvgWin" returns null.
    /// </summary>
    public static StatefullFunctionProps? TryGetDefinition(string functionName)
        => All.FirstOrDefault(f => f.name == functionName);

    public static IEnumerable<string> FunctionNames => All.Select(v => v.name);
}
