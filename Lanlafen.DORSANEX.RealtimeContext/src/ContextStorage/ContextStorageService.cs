/*
 * Keeps one JSON-derived tree per cell id in a concurrent dictionary and serves create, delete,
 * read and merge requests against it. Each call on an existing cell validates the id, looks the
 * cell up, takes read-only or read-write access through AcquireLockedAccess, and works on that
 * access's root node inside a using block. Mutating calls collect changes in a MergeContext and
 * pass its ChangesMade to the notifier only after the lock is disposed. Patch, Put, Post and
 * DeleteSubtree share PerformMergeAction and differ only in their MergeRules flags.
 */
using System.Collections.Concurrent;
using System.Text;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage;

public class ContextStorageService: IContextStorageService
{
   /// <summary>
   /// Keyed by cell id. Keys are interned when added.
   /// </summary>
   private readonly ConcurrentDictionary<string,StorageCell> storage;

   private readonly IContextChangesNotifier changesNotifier;

   public ContextStorageService(IContextChangesNotifier changesNotifier)
   {
      storage = new ConcurrentDictionary<string, StorageCell>();
      this.changesNotifier = changesNotifier;
   }

   /// <summary>
   /// The added tree's changes are collected before the cell is published, but the notifier only
   /// hears of them once TryAdd succeeds.
   /// </summary>
   public Outcome CreateContext(string cellId, string json, string pathStr)
   {
      if (!Utility.CellIdValid(cellId))
         return Outcome.InvalidCellId;

      // This check is not atomic with TryAdd below. It only spares building a tree for an id
      // already taken. TryAdd makes the final decision.
      if (storage.ContainsKey(cellId))
         return Outcome.CellAlreadyExists;

      var res = StorageCell.Create(cellId, json, pathStr, out var cell, out var rootNode);
      if (res != Outcome.Success)
         return res;

      var ctx = new MergeContext(MergeRules.Nothing);
      rootNode.PropagateIndirectChange(ctx,ChangeKind.Added,rootNode.Name);

      // A concurrent create of the same id can win between the two checks. This call then returns
      // CellAlreadyExists and sends no notification.
      if (!storage.TryAdd(string.Intern(cellId), cell))
         return Outcome.CellAlreadyExists;

      changesNotifier.HandleChanges(ctx.ChangesMade);

      return Outcome.Success;
   }

   /// <summary>
   /// Removes specified context with all data stored in it.
   /// </summary>
   public Outcome DeleteContext(string cellId)
   {
      if (!Utility.CellIdValid(cellId))
         return Outcome.InvalidCellId;

      if (!storage.TryGetValue(cellId, out var cell))
         return Outcome.CellNotFound;

      // The dictionary entry is removed while holding the cell's read-write access.
      if (!cell.AcquireLockedAccess(AccessMode.ReadWrite, out var access))
         return Outcome.CellAcquireLockFailed;

      StorageNode rootNode;
      using (access)
      {
         // Another delete may have removed the cell after TryGetValue succeeded. The using block
         // still releases the access on this return.
         if (!storage.Remove(cellId, out _))
            return Outcome.CellNotFound;

         rootNode = access.RootNode;
      }

      // Deleted changes are built after the access is released, from the root node captured inside
      // the lock.
      var ctx = new MergeContext(MergeRules.Nothing);
      rootNode.PropagateIndirectChange(ctx, ChangeKind.Deleted, rootNode.Name);

      changesNotifier.HandleChanges(ctx.ChangesMade);

      return Outcome.Success;
   }

   public Outcome SetSchemeImmutability(string cellId, string pathStr, bool immutable, bool recursively)
   {
      if (!Utility.CellIdValid(cellId))
         return Outcome.InvalidCellId;

      if (!storage.TryGetValue(cellId, out var cell))
         return Outcome.CellNotFound;

      if (!cell.AcquireLockedAccess(AccessMode.ReadWrite, out var access))
         return Outcome.CellAcquireLockFailed;

      using (access)
      {
         var path = new List<StorageNode>();
         // The cell id becomes the first path segment and empty segments are dropped, so "a//b/"
         // in cell c1 becomes [c1, a, b]. On success FindSubNode fills path from the root down,
         // making path[^1] the addressed node.
         var outcome = access.RootNode.FindSubNode(Utility.NormalizedPath(cellId, pathStr), ref path);
         if (outcome == Outcome.Success)
            path[^1].SetSchemeImmutability(immutable, recursively);

         return outcome;
      }
   }

   public Outcome TraceSubtree(string cellId, string pathStr, out DateTimeOffset result)
   {
      // Set first so that every failing return leaves the default value.
      result = default;

      if (!Utility.CellIdValid(cellId))
         return Outcome.InvalidCellId;

      if (!storage.TryGetValue(cellId, out var cell))
         return Outcome.CellNotFound;

      if (!cell.AcquireLockedAccess(AccessMode.ReadOnly, out var access))
         return Outcome.CellAcquireLockFailed;

      using (access)
      {
         var path = new List<StorageNode>();
         var outcome = access.RootNode.FindSubNode(Utility.NormalizedPath(cellId, pathStr), ref path);
         if (outcome == Outcome.Success)
            result = path[^1].SubtreeLatestModifiedAtUtc;

         return outcome;
      }
   }

   /// <summary>
   /// Retrieves a copy of node optionally specified by a path string.
   /// Result is provided as JSON text representation.
   /// </summary>
   public Outcome GetSubtree(string cellId, string pathStr, out string jsonResult)
   {
      // Every early return therefore yields an empty string.
      jsonResult = string.Empty;

      if (!Utility.CellIdValid(cellId))
         return Outcome.InvalidCellId;

      if(!storage.TryGetValue(cellId, out var cell))
         return Outcome.CellNotFound;

      if (!cell.AcquireLockedAccess(AccessMode.ReadOnly, out var access))
         return Outcome.CellAcquireLockFailed;

      using (access)
      {
         var path = new List<StorageNode>();
         var findResult = access.RootNode.FindSubNode(Utility.NormalizedPath(cellId, pathStr), ref path);
         if (findResult != Outcome.Success)
            return findResult;

         var resultBuilder = new StringBuilder();
         path[^1].RenderJson(resultBuilder, false);
         jsonResult = resultBuilder.ToString();

         return Outcome.Success;
      }
   }

   /// <summary>
   /// Modify values of existing node with controlled JSON object.
   /// </summary>
   public Outcome PatchSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings)
   {
      // There is no append and no ForceCreateMissingNodes. A path that does not fully exist
      // therefore returns FindSubNode's outcome unchanged.
      return PerformMergeAction(
         MergeRules.AllowOverwriteNulls
         | MergeRules.AllowOverwriteValues

         ,cellId , json , pathStr , out warnings);
   }

   /// <summary>
   /// Modify node (with possibility to add new structure) with controlled JSON object.
   /// </summary>
   public Outcome PutSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings)
   {
      // New nodes may be added and missing path nodes are created. Without AllowOverwriteValues,
      // existing values are kept.
      return PerformMergeAction(

         MergeRules.AllowSchemeAppend  | MergeRules.ForceCreateMissingNodes,
         
         cellId, json, pathStr, out warnings);
   }

   /// <summary>
   /// Extends/adds new structure and overwrites existing values and their types.
   /// No deletions are made.
   /// </summary>
   public Outcome PostSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings)
   {
      return PerformMergeAction(
         MergeRules.AllowOverwriteNulls
         | MergeRules.AllowOverwriteValues
         | MergeRules.AllowValueTypeChange

         | MergeRules.AllowSchemeAppend
         | MergeRules.AllowSchemeChange

         // forces new structure creation
         | MergeRules.ForceCreateMissingNodes,

         cellId, json, pathStr, out warnings);
   }


   /// <summary>
   /// There is no ForceCreateMissingNodes, so the path must already exist.
   /// </summary>
   public Outcome DeleteSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings)
   {
      return PerformMergeAction(
         // values you pass in are just properties to remove
         MergeRules.AllowSchemeRemove

         | MergeRules.DoNotStoreNulls
         | MergeRules.NullCausesDeletion

         , cellId, json, pathStr, out warnings);
   }


   /// <summary>
   /// A parent method for 'put / post / patch / delete' performs corresponding merge/update logics.
   /// </summary>
   private Outcome PerformMergeAction(MergeRules actionRules, string cellId, string json, string pathStr, out MergeRuleViolation[] warnings)
   {
      warnings = Array.Empty<MergeRuleViolation>();

      if (!Utility.CellIdValid(cellId))
         return Outcome.InvalidCellId;

      // The JSON is parsed into a detached tree named after the last path segment before the cell
      // is looked up or locked. Malformed input is therefore rejected without taking any lock.
      var path = Utility.NormalizedPath(cellId, pathStr);

      StorageNode subtreeToMerge = null;
      var outcome = StorageNode.BuildTree(path[^1], json, MergeRules.Nothing, ref subtreeToMerge);
      if (outcome != Outcome.Success)
         return outcome;

      if (!storage.TryGetValue(cellId, out var cell))
         return Outcome.CellNotFound;

      if (!cell.AcquireLockedAccess(AccessMode.ReadWrite, out var access))
         return Outcome.CellAcquireLockFailed;

      var ctx = new MergeContext(actionRules);

      using (access)
      {
         var rootNode = access.RootNode;

         // Finds the deepest existing node and replaces rootNode with it. With
         // ForceCreateMissingNodes, it wraps the subtree in object nodes for each missing segment.
         // Example: path [c1, a, b] where only c1 exists and FindSubNode reports FindNodeNeedNext.
         // The subtree b is wrapped in a, then in c1, so its name matches the target c1.
         outcome = Utility.PrepareTargetNodeForMerge(
            path,
            ref subtreeToMerge,
            (actionRules & MergeRules.ForceCreateMissingNodes) != 0,
            out var existedPath,
            ref rootNode,
            out var targetNodePath
         );
         if (outcome != Outcome.Success)
            return outcome;

         // A failing merge outcome is still returned after the steps below. Changes and warnings
         // already recorded in ctx are still published.
         outcome = rootNode.MergeSubtree(ctx, subtreeToMerge, targetNodePath);

         // When the merge recorded any change, each existing ancestor above the target gets a
         // Subtree change. This happens while the lock is still held.
         Utility.EnsureParentNodesNotified(ctx, existedPath);
      }

      changesNotifier.HandleChanges(ctx.ChangesMade);
      warnings = ctx.Warnings.ToArray();

      return outcome;
   }


}
