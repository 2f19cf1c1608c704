/*
 * Helpers for node name checks, JSON value typing, and merge rule checks that also record
 * violations as warnings.
 */
using System.Text.Json;

namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree
{
  public static class Utility
  {
    internal static bool SubNodeNameValid(string nodeName)
    {
      return false == string.IsNullOrEmpty(nodeName);
    }

    internal static ValueType GetNodeValueType(JsonElement jsNode)
    {
      // Objects map to Invalid because callers send them to ObjectNode; Undefined is treated as
      // null.
      return jsNode.ValueKind switch {
        JsonValueKind.Undefined => ValueType.Null,
        JsonValueKind.Null => ValueType.Null,
        JsonValueKind.False => ValueType.Boolean,
        JsonValueKind.True => ValueType.Boolean,
        JsonValueKind.Number => ValueType.Number,
        JsonValueKind.String => ValueType.String,
        JsonValueKind.Array => ValueType.Array,
        _ => ValueType.Invalid
      };
    }
    
    internal static bool MergeRuleViolated(MergeContext ctx, string fullName, 
      MergeRules ruleToFollow, bool forImmutableScheme)
    {
      // Example: PostRules on an immutable node loses AllowSchemeAppend, so an append records a
      // warning and returns true.
      if ((BuildEffectiveRules(ctx.RuleSet, forImmutableScheme) & ruleToFollow) != 0)
        return false;
      
      ctx.Warnings.Add(new MergeRuleViolation(fullName, ruleToFollow));
      return true;
    }

    internal static MergeRules BuildEffectiveRules(MergeRules rules, bool forImmutableScheme)
    {
      // Immutable schemes strip the scheme rules and DoNotStoreNulls; the value overwrite rules
      // still apply.
      var result = rules;
      if (false == forImmutableScheme)
        return result;
      
      result &= ~MergeRules.DoNotStoreNulls;
      result &= ~MergeRules.AllowSchemeAppend;
      result &= ~MergeRules.AllowSchemeRemove;
      result &= ~MergeRules.AllowSchemeChange;
      
      return result;
    }
  }
}
