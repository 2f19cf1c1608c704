/*
 * Plain data types describe a KPI job: the equipment it covers, its polling timing, and the basic
 * and derived values it produces. Basic values are either named API values or indicators mapped
 * per work center. A derived value holds a default formula plus optional per-equipment overrides.
 * Its definition string is parsed as JSON only when wrapped in braces; otherwise the whole string
 * is the default formula.
 */
using System;
using System.Linq;

using DORSANEX.Kpi.Contracts;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Diagnostics;

namespace DORSANEX.Kpi.Configuration;

public class KpiConfiguration
{
    public long[] Equipment { get; set; } = [];
    public TimeSpan PollingInterval;
    public DateTimeOffset StartingPoint;
    public BasicValueConfiguration[] BasicValues { get; set; } = [];
    public DerivedValueConfiguration[] DerivedValues { get; set; } = [];
    public string Name;
    public bool RunOnStartup;
    public DelayRule DelayRule = DelayRule.Default;
}


[DebuggerDisplay("Indicator {Name}")]
public class IndicatorValueConfiguration : BasicValueConfiguration
{
    public const string IndicatorPrefix = "indicator";

    // key = work center id, value = indicator id
    public Dictionary<long, long> IndicatorIdByWorkCenterId = new();
}

public abstract class BasicValueConfiguration
{
    public string Name;
    public TimeSpan PollingInterval;
    public bool Save = true;
}

[DebuggerDisplay("BasicValue {Name} {ApiName}")]
public class NamedBasicValueConfiguration : BasicValueConfiguration
{
    public required string ApiName { get; set; }
    public string Settings { get; set; }
    private static readonly string[] ApiNamesRequiredPreserveArea =
    [
        "actualGoodProgress",
        "actualRejectedProgress",
        "actualUndefinedProgress",
        "actualTotalProgress",
    ];

    /// <summary>
    /// Exact, case-sensitive match against the four progress names listed above.
    /// </summary>
    public bool PreserveArea => ApiNamesRequiredPreserveArea.Contains(ApiName);
}

[DebuggerDisplay("Derived value {Name}")]
public class DerivedValueConfiguration
{
    /// <summary>
    /// Lower-case keys looked up in object definitions; the lookup is case-sensitive, so "Default"
    /// would not match.
    /// </summary>
    private static readonly string DEFAULT = "DEFAULT".ToLower();
    private static readonly string MAP = "MAP".ToLower();

    private readonly Dictionary<long, string> equipmentDefinitions = [];
    private readonly string defaultFormula;

    public readonly string Name;
    public bool Save;

    public DerivedValueConfiguration(ValueDescription value) : this(value.Name, value.Content)
    {
        Save = value.Save;
    }

    public DerivedValueConfiguration(string name, string definition) : this(name, TryParseJson(definition))
    {
    }

    public DerivedValueConfiguration(string name, JToken definition)
    {
        // An object definition takes its "default" property, while a plain string value is itself
        // the formula; a missing key or JSON null gives null and throws below.
        defaultFormula = definition.HasValues ? (string) definition[DEFAULT] : (string) definition;
        if (defaultFormula == null)
            throw new ArgumentException("No default formula in definition", nameof(definition));

        if (definition.HasValues)
        {
            var mapping = definition[MAP];
            if (mapping != null)
            {
                // Each row is a two-element array of equipment ids then formula, e.g.
                // [[1,2],"a+b"] maps ids 1 and 2 to "a+b".
                var rows = mapping.Select(r => r.ToArray());

                foreach (var row in rows)
                {
                    var ids = row[0].ToArray().Select(id => (long) id).ToArray();
                    var formula = (string) row[1];

                    // A repeated id keeps the formula of the last row naming it.
                    AddFormula(ids, formula);
                }
            }
        }

        Name = name;
    }

    public bool HasEquipmentDependencies => equipmentDefinitions.Any();

    public string DefaultDefinition => defaultFormula;

    /// <summary>
    /// Ids without an override get the default formula, e.g. id 3 in the example above.
    /// </summary>
    public string GetDefinition(long equipmentId)
    {
        return equipmentDefinitions.TryGetValue(equipmentId, out var formula)
            ? formula
            : defaultFormula;
    }

    public void AddFormula(long[] ids, string formula)
    {
        foreach (var id in ids)
            equipmentDefinitions[id] = formula;
    }

    private static JToken TryParseJson(string value)
    {
        // Singleline lets . cross newlines, so multi-line objects are parsed; anything not wrapped
        // in braces stays a plain string value.
        var isJson = Regex.IsMatch(value ?? "", "^{.*}$", RegexOptions.Singleline);

        return isJson
            ? JToken.Parse(value)
            : (JToken) value;
    }
}
