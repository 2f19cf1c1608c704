/*
 * Describes one field a trigger rule can test: its name, display title, value type, allowed
 * operators and any enum values, all set only at initialization.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TriggerFieldInfo
{
    public string Name { get; init; }
    public string TitleName { get; init; }
    public TriggerRuleValueType ValueType { get; init; }
    public IEnumerable<string> RuleOperators { get; init; }
    public IEnumerable<EnumInfo> Enums { get; init; }
}
