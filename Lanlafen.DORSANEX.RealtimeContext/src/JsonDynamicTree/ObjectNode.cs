/*
 * Object node of the JSON tree: it holds named children, builds itself from a JSON object, merges
 * another object tree into itself under a MergeContext's rules, and renders back to JSON. Merges
 * recurse into children through MergeSubtree, record changes through RegisterChange and
 * PropagateIndirectChange, and check rules through Utility.MergeRuleViolated, which also stores
 * warnings. FindSubNode walks a path segment by segment and collects the matched nodes.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Linq;

namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree
{
  internal sealed class ObjectNode : StorageNode
  {
    /// <summary>
    /// Keyed by child name; every insert in this class keys by the child's Name.
    /// </summary>
    private readonly Dictionary<string, StorageNode> children;

    private ObjectNode(string name, Dictionary<string, StorageNode> children)
      : base(name)
    {
      this.children = children;
    }

    internal static Outcome Create(JsonProperty jsProp, ref StorageNode node, MergeRules treeBuildRules)
    {
      return Create(jsProp.Value, jsProp.Name, ref node, treeBuildRules);
    }

    internal static Outcome Create(JsonElement jsNode, string name, ref StorageNode node, MergeRules treeBuildRules)
    {
      // The node is created with this empty dictionary and then filled through the same reference.
      // If a child fails, the out node stays set but only partly filled.
      var children = new Dictionary<string, StorageNode>();
      var outcome = Create(name, children, ref node);
      if (outcome != Outcome.Success)
        return outcome;

      var doNotStoreNulls = (treeBuildRules & MergeRules.DoNotStoreNulls) != 0;
      foreach (var jsProp in jsNode.EnumerateObject()) {
        StorageNode child = null;
        // Nested objects recurse; arrays, strings, numbers, booleans and nulls become value nodes
        // holding raw JSON text.
        outcome = jsProp.Value.ValueKind == JsonValueKind.Object
          ? Create(jsProp, ref child, treeBuildRules)
          : ValueNode.Create(jsProp, ref child);
        if (outcome != Outcome.Success)
          return outcome;

        // With DoNotStoreNulls, null-valued properties are dropped; nested objects are never null
        // nodes.
        if (child.IsNullValueNode && doNotStoreNulls)
          continue;
        children.Add(jsProp.Name, child);
      }
      return outcome;
    }

    internal static Outcome Create(string name, Dictionary<string, StorageNode> children, ref StorageNode node)
    {
      if (false == Utility.SubNodeNameValid(name))
        return Outcome.InvalidSubNodeName;
      node = new ObjectNode(name, children);
      return Outcome.Success;
    }

    protected override NodeChange BuildChangeRecord(ChangeKind change)
    {
      return new NodeChange(ModifiedAtUtc, change, null, null);
    }

    internal override bool IsNullValueNode => false;

    public override void SetSchemeImmutability(bool immutable, bool recursively)
    {
      ImmutableScheme = immutable;
      if (false == recursively)
        return;

      foreach (var child in children.Values) {
        child.SetSchemeImmutability(immutable, true);
      }
    }

    public override System.DateTimeOffset SubtreeLatestModifiedAtUtc
    {
      get {
        // Takes the recursive maximum over the whole subtree and compares it with this node's own
        // timestamp.
        var latestMaxModifiedAt = children.Count > 0 
          ? children.Values.Max(child => child.SubtreeLatestModifiedAtUtc)
          : System.DateTimeOffset.MinValue;
        return latestMaxModifiedAt > ModifiedAtUtc ? latestMaxModifiedAt : ModifiedAtUtc;
      }
    }

    public override Outcome MergeSubtree(MergeContext ctx, StorageNode subtree, string currentPath)
    {
      if (0 != string.CompareOrdinal(subtree.Name, this.Name))
        return Outcome.FindNodeNameMismatch;

      // A non-object incoming node returns MergeNodeClassMismatch so the parent can decide whether
      // to replace this node.
      if (subtree is not ObjectNode objSubtree || objSubtree.children == null )
        return Outcome.MergeNodeClassMismatch;

      var childrenToMerge = objSubtree.children.Values;

      var changeKind = ChangeKind.Nothing;
      var forceDeleteNulls = (ctx.RuleSet & MergeRules.NullCausesDeletion) != 0;
      var doNotStoreNulls = (ctx.RuleSet & MergeRules.DoNotStoreNulls) != 0;

      foreach (var otherChild in childrenToMerge) {
        // An invalid name aborts the merge, but children merged before it stay changed and their
        // records stay in the context.
        if (false == Utility.SubNodeNameValid(otherChild.Name))
          return Outcome.InvalidSubNodeName;

        var otherChildFullName = otherChild.BuildFullName(currentPath);
        bool treatAsDelete = forceDeleteNulls && otherChild.IsNullValueNode;
        bool treatAsIgnore = doNotStoreNulls && otherChild.IsNullValueNode;
        
        if (false == children.TryGetValue(otherChild.Name, out var myChild)) {
          // A new key is added, with Added recorded for it and each descendant. It is skipped if
          // it is a null that deletes or is ignored, or if append is not allowed (immutable
          // schemes never allow it), which records a warning.
          if (!treatAsDelete && !treatAsIgnore
                && false == Utility.MergeRuleViolated(ctx, otherChildFullName, 
                  MergeRules.AllowSchemeAppend, ImmutableScheme)) {
            otherChild.PropagateIndirectChange(ctx, ChangeKind.Added, otherChildFullName);
            children.Add(otherChild.Name, otherChild);
            changeKind |= ChangeKind.ChildAdded | ChangeKind.Subtree;
          }

          continue;
        }
        
        // Example: under DeleteRules, an incoming a:null with an existing a removes a, records
        // Deleted for a and its descendants, and marks this node ChildDeleted and Subtree.
        if (treatAsDelete) {
          if (false == Utility.MergeRuleViolated(ctx, otherChildFullName, 
                MergeRules.AllowSchemeRemove, ImmutableScheme || myChild.ImmutableScheme)) {
            myChild.PropagateIndirectChange(ctx, ChangeKind.Deleted, otherChildFullName);
            children.Remove(otherChild.Name);
            changeKind |= ChangeKind.ChildDeleted | ChangeKind.Subtree;
          }
          continue;
        }
        
        if (treatAsIgnore)
          continue;

        // Comparing the registration count shows whether the recursive merge changed anything
        // below.
        var changesBefore = ctx.ChangesRegistered;
        var outcome = myChild.MergeSubtree(ctx, otherChild, otherChildFullName);
        if (outcome == Outcome.Success) {
          if (ctx.ChangesRegistered > changesBefore)
            changeKind |= ChangeKind.Subtree;
          continue;
        }

        // Only a class mismatch goes on to replacement; any other failure aborts the whole merge.
        if (outcome != Outcome.MergeNodeClassMismatch)
          return outcome;

        if (Utility.MergeRuleViolated(ctx, otherChildFullName,
              MergeRules.AllowSchemeChange, ImmutableScheme || myChild.ImmutableScheme))
          continue;

        //at this point we know that class of the container needs to be changed
        //Change is considered as two simultaneous operations: delete old node & create new one
        if (myChild.IsNullValueNode 
              && Utility.MergeRuleViolated(ctx, otherChildFullName,
            MergeRules.AllowOverwriteNulls, ImmutableScheme || myChild.ImmutableScheme))
          continue;

        // Replacement records Deleted for the old subtree and Added for the new one, both at this
        // child's path and below.
        myChild.PropagateIndirectChange(ctx, ChangeKind.Deleted, otherChildFullName);
        otherChild.PropagateIndirectChange(ctx, ChangeKind.Added, otherChildFullName);
        children[otherChild.Name] = otherChild;

        changeKind |= ChangeKind.ChildAdded | ChangeKind.ChildDeleted | ChangeKind.Subtree;
      }

      // Nothing is registered for this node when no child changed.
      RegisterChange(ctx, changeKind, currentPath);
      return Outcome.Success;

    }

    /// <summary>
    /// Writes the children in dictionary order with a comma between each pair; names are escaped
    /// as JSON strings, values are written as stored.
    /// </summary>
    public override void RenderJson(StringBuilder sb, bool appendName = false)
    {
      base.RenderJson(sb, appendName);
      sb.Append('{');
      var childCount = children.Count;
      var childIndex = 0;
      foreach (var child in children.Values) {
        child.RenderJson(sb, true);
        if (++childIndex < childCount)
          sb.Append(',');
      }
      sb.Append('}');
    }

    public override void PropagateIndirectChange(MergeContext ctx, ChangeKind change, string currentPath)
    {
      // Repeats the same change kind for every descendant at its full path, so subscribers on leaf
      // paths also see it.
      base.PropagateIndirectChange(ctx, change, currentPath);
      foreach (var child in children.Values) {
        child.PropagateIndirectChange(ctx, change, child.BuildFullName(currentPath));
      }
    }

    public override Outcome FindSubNode(string[] path, ref List<StorageNode> pathNodes, int pathIndex = 0)
    {
      // Example: for path [root, a, b] where a lacks b, this returns FindNodeNeedNext with
      // pathNodes [root, a], so callers learn how deep the path matched.
      var outcome = base.FindSubNode(path, ref pathNodes, pathIndex);
      if (Outcome.FindNodeNeedNext != outcome) 
        return outcome;
        
      // Reaching here means at least one more segment exists, so the incremented index stays in
      // range.
      if (false == children.TryGetValue(path[++pathIndex], out var child))
        return Outcome.FindNodeNeedNext;
        
      return child.FindSubNode(path, ref pathNodes, pathIndex);
    }
  }
}
