/*
 * Holds the merge rule sets for each write kind, plus the timeouts for the lock and for shutdown.
 */
using System;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  internal static class Consts
  {
    /// <summary>
    /// Patch only rewrites existing values; without scheme append, keys missing from the tree are
    /// recorded as warnings.
    /// </summary>
    internal const MergeRules PatchRules
      = MergeRules.AllowOverwriteNulls
      | MergeRules.AllowOverwriteValues;

    /// <summary>
    /// Put may add new keys but cannot overwrite existing values.
    /// </summary>
    internal const MergeRules PutRules
      = MergeRules.AllowSchemeAppend
      | MergeRules.ForceCreateMissingNodes;

    internal const MergeRules PostRules
      = MergeRules.AllowOverwriteNulls
      | MergeRules.AllowOverwriteValues
      | MergeRules.AllowValueTypeChange
      | MergeRules.AllowSchemeAppend
      | MergeRules.AllowSchemeChange
      | MergeRules.ForceCreateMissingNodes;

    /// <summary>
    /// A null in the incoming tree removes the matching key instead of being stored.
    /// </summary>
    internal const MergeRules DeleteRules
      = MergeRules.AllowSchemeRemove
      | MergeRules.DoNotStoreNulls
      | MergeRules.NullCausesDeletion;

    /// <summary>
    /// StorageCell uses this as the timeout for entering the cell lock.
    /// </summary>
    internal static TimeSpan MaximumCellAccessLockWait { get; private set; } = TimeSpan.FromSeconds(10);

    internal static TimeSpan WaitForNotificationLoopExit { get; private set; } = TimeSpan.FromSeconds(10);
  }
}
