/*
 * Builds a cell's tree from JSON placed under a path and guards it with one reader-writer lock,
 * which callers enter through AcquireLockedAccess.
 */
using System.Collections.Generic;
using System.Threading;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  internal sealed class StorageCell
  {
    private readonly JsonDynamicTree.StorageNode rootNode;
    private readonly ReaderWriterLockSlim locker;

    private StorageCell(JsonDynamicTree.StorageNode rootNode)
    {
      locker = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
      this.rootNode = rootNode;
    }

    public static JsonDynamicTree.Outcome Create(
      string cellId, string json, string pathStr, out StorageCell cell, out JsonDynamicTree.StorageNode rootNode)
    {
      cell = null;
      rootNode = null;
      var path = Utility.NormalizedPath(cellId, pathStr);

      // The JSON becomes the node named by the last path segment; null JSON is treated as an empty
      // object.
      var outcome = JsonDynamicTree.StorageNode.BuildTree(path[^1],json ?? "{}" , MergeRules.Nothing, ref rootNode);
      if (outcome != JsonDynamicTree.Outcome.Success)
        return outcome;

      // Wraps the node in one object per earlier segment, innermost first. For segments [c, a, b]
      // it builds b, then a {b}, then c {a}, leaving c as the root.
      var parserIdx = path.Length - 1;
      while (outcome == JsonDynamicTree.Outcome.Success && parserIdx-- > 0) {
        outcome = JsonDynamicTree.ObjectNode.Create(
          path[parserIdx], new Dictionary<string, JsonDynamicTree.StorageNode>(){{rootNode.Name,rootNode}}, ref rootNode);
      }

      if (outcome == JsonDynamicTree.Outcome.Success)
        cell = new StorageCell(rootNode);

      return outcome;
    }

    internal bool AcquireLockedAccess(AccessMode mode, out CellAccess lockedAccessToken)
    {
      // Waits up to Consts.MaximumCellAccessLockWait. The lock is non-recursive, so a thread that
      // already holds it gets an exception instead of a second entry.
      var success = mode switch {
        AccessMode.ReadOnly => locker.TryEnterReadLock(Consts.MaximumCellAccessLockWait),
        AccessMode.ReadWrite => locker.TryEnterWriteLock(Consts.MaximumCellAccessLockWait),
        _ => throw new System.Exception($"Unknown access mode: {mode}")
      };
      lockedAccessToken = success 
        ? new CellAccess(mode, locker, rootNode)
        : null;
      return success;
    }
  }
}
