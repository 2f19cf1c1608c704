/*
 * Leaf node holding a JSON scalar or array as raw text plus its type. Merging overwrites that text
 * when the context's rules allow and registers a Value or Value|ValueType change.
 */
using System.Text;
using System.Text.Json;

namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree
{
  internal sealed class ValueNode : StorageNode
  {
    private ValueType type;
    private string data;

    private ValueNode(string name, ValueType type, string data) : base(name)
    {
      this.type = type;
      // Boolean and null text is interned because only a few distinct strings occur.
      this.data = type is ValueType.Boolean or ValueType.Null 
        ? string.Intern(data)
        : data;
    }

    internal static Outcome Create(JsonProperty jsProp, ref StorageNode node)
    {
      return Create(jsProp.Value, jsProp.Name, ref node);
    }

    internal static Outcome Create(JsonElement jsNode, string name, ref StorageNode node)
    {
      if (false == Utility.SubNodeNameValid(name))
        return Outcome.InvalidSubNodeName;
      var type = Utility.GetNodeValueType(jsNode);
      if (type == ValueType.Invalid)
        return Outcome.InvalidNodeValueType;
      // Raw text keeps its quotes and escapes, so RenderJson can append it unchanged.
      node = new ValueNode(name, type, jsNode.GetRawText());
      return Outcome.Success;
    }

    protected override NodeChange BuildChangeRecord(ChangeKind change)
    {
      return new NodeChange(ModifiedAtUtc, change, type, data);
    }

    internal override bool IsNullValueNode => type == ValueType.Null;

    public override void SetSchemeImmutability(bool immutable, bool recursively)
    {
      ImmutableScheme = immutable;
    }

    public override System.DateTimeOffset SubtreeLatestModifiedAtUtc => ModifiedAtUtc;

    public override Outcome MergeSubtree(MergeContext ctx, StorageNode subtree, string currentPath)
    {
      if (0 != string.CompareOrdinal(subtree.Name, this.Name))
        return Outcome.FindNodeNameMismatch;

      if (subtree is not ValueNode valueSubtree)
        return Outcome.MergeNodeClassMismatch;
      
      var subtreeIsNull = valueSubtree.IsNullValueNode;
      // Under DoNotStoreNulls, an incoming null leaves the value untouched and reports success.
      if (subtreeIsNull && (ctx.RuleSet & MergeRules.DoNotStoreNulls) != 0)
        return Outcome.Success;
      
      var changeKind = ChangeKind.Value;
      // Replacing a stored null needs only AllowOverwriteNulls; the type change and overwrite
      // rules are not checked on this path.
      if (IsNullValueNode) {
        if (subtreeIsNull)
          return Outcome.Success;
        if (Utility.MergeRuleViolated(ctx, currentPath, 
              MergeRules.AllowOverwriteNulls, ImmutableScheme))
          return Outcome.Success;
      } else {
        if (type == valueSubtree.type) {
          // Equal text with an equal type is not a change; the comparison is ordinal on raw text,
          // so 1 and 1.0 differ.
          if (0 == string.CompareOrdinal(data, valueSubtree.data))
            return Outcome.Success;
        }
        else {
          // Example: a stored number 5 with an incoming string "x" under PatchRules lacks
          // AllowValueTypeChange, so a warning is added and 5 stays; under PostRules the change is
          // Value|ValueType.
          if (Utility.MergeRuleViolated(ctx, currentPath, 
                MergeRules.AllowValueTypeChange, ImmutableScheme))
            return Outcome.Success;
          changeKind |= ChangeKind.ValueType;
        }

        // Violations still return Success; callers find them in ctx.Warnings.
        if (Utility.MergeRuleViolated(ctx, currentPath, 
              MergeRules.AllowOverwriteValues, ImmutableScheme))
          return Outcome.Success;
      }
      
      type = valueSubtree.type;
      data = type is ValueType.Boolean or ValueType.Null 
        ? string.Intern(valueSubtree.data) 
        : valueSubtree.data;
      
      RegisterChange(ctx, changeKind, currentPath);
      return Outcome.Success;
    }

    public override void RenderJson(StringBuilder sb, bool appendName = false)
    {
      base.RenderJson(sb, appendName);
      sb.Append(data);
    }
  }
}
