/*
 * Base of the JSON tree. Every node has an interned name and a modification time, and the base
 * supplies tree building, name-prefixed rendering, path lookup and change registration, which
 * ObjectNode and ValueNode extend.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree
{
  public abstract class StorageNode
  {
    public const char PathSeparator = '/';
    protected abstract NodeChange BuildChangeRecord(ChangeKind change);
    internal abstract bool IsNullValueNode { get; }
    public abstract void SetSchemeImmutability(bool immutable, bool recursively);
    public abstract System.DateTimeOffset SubtreeLatestModifiedAtUtc { get; }
    public abstract Outcome MergeSubtree(MergeContext ctx, StorageNode subtree, string currentPath);


    public string Name { get; }
    protected System.DateTimeOffset ModifiedAtUtc { get; set; }
    internal bool ImmutableScheme { get; set; }

    protected StorageNode(string name)
    {
      Name = string.Intern(name);
      ModifiedAtUtc = DateTimeOffset.UtcNow;
    }

    public static Outcome BuildTree(string rootNodeName, string json, MergeRules treeBuildRules, ref StorageNode node)
    {
      JsonDocument doc;
      try {
        // Any parse exception is returned as MalformedJson instead of being thrown.
        doc = JsonDocument.Parse(json);
      }
      catch (Exception) {
        return Outcome.MalformedJson;
      }
      using (doc) {
        // The document is disposed after building; the tree keeps only names and raw text strings.
        return doc.RootElement.ValueKind == JsonValueKind.Object
          ? ObjectNode.Create(doc.RootElement, rootNodeName, ref node, treeBuildRules)
          : ValueNode.Create(doc.RootElement, rootNodeName, ref node);
      }
    }

    public virtual void RenderJson(StringBuilder sb, bool appendName = false)
    {
      // Names go through the JSON serializer so they come out quoted and escaped.
      if (appendName)
        sb.Append(JsonSerializer.Serialize(Name)).Append(':');
    }

    public virtual void PropagateIndirectChange(MergeContext ctx, ChangeKind change, string currentPath)
    {
      RegisterChange(ctx, change, currentPath);
    }

    public virtual Outcome FindSubNode(string[] path, ref List<StorageNode> pathNodes, int pathIndex = 0)
    {
      // Returns Success only when the name matches on the last segment; otherwise FindNodeNeedNext
      // lets the subclass continue.
      if (pathIndex >= path.Length)
        return Outcome.FindNodeError;

      if (0 != string.CompareOrdinal(path[pathIndex], this.Name))
        return Outcome.FindNodeNameMismatch;

      pathNodes.Add(this);

      return pathIndex != path.Length - 1
        ? Outcome.FindNodeNeedNext
        : Outcome.Success;
    }

    /// <summary>
    /// Example: path root/a with Name b gives root/a/b.
    /// </summary>
    public string BuildFullName(string path) => string.Intern($"{path}{PathSeparator}{Name}");

    public void RegisterChange(MergeContext ctx, ChangeKind change, string currentPath)
    {
      if (ChangeKind.Nothing == change)
        return;
      // The timestamp is updated before the record is built, so the record carries the new time; a
      // Nothing change leaves both untouched.
      ModifiedAtUtc = DateTimeOffset.UtcNow;
      ctx.RegisterChange(currentPath, BuildChangeRecord(change));
    }
  }
}
