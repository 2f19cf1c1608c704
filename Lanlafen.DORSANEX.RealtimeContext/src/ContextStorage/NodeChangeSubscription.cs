/*
 * Turns subscription filters into a per-path change mask and assigns an id only when there is a
 * handler and at least one usable filter.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  internal sealed class NodeChangeSubscription
  {
    private readonly Action<Guid, KeyValuePair<string, NodeChange>[]> handler;

    internal Guid Id { get; }
    internal ChangeKind CumulativeChangesMask { get; }
    internal Dictionary<string, ChangeKind> MaskByPath { get; }

    internal void InvokeHandler(KeyValuePair<string, NodeChange>[] changes)
    {
      handler?.Invoke(Id, changes);
    }

    internal NodeChangeSubscription(SubscriptionFilter[] filters, Action<Guid, KeyValuePair<string, NodeChange>[]> handler)
    {
      MaskByPath = new Dictionary<string, ChangeKind>();
      CumulativeChangesMask = ChangeKind.Nothing;
      foreach (var filter in filters ?? Array.Empty<SubscriptionFilter>()) {
        // Null filters, empty masks and empty paths are skipped.
        if (null == filter
              || ChangeKind.Nothing == filter.ChangesMask
              || string.IsNullOrEmpty(filter.FullPath))
          continue;
        // A repeated path empties the map and stops the loop, so Id becomes Guid.Empty.
        // CumulativeChangesMask still keeps the bits of filters added before the repeat.
        if (MaskByPath.ContainsKey(filter.FullPath)) {
          MaskByPath.Clear();
          break;
        }
        MaskByPath.Add(filter.FullPath, filter.ChangesMask);
        CumulativeChangesMask |= filter.ChangesMask;
      }
      this.handler = handler;
      this.Id = handler != null && CumulativeChangesMask != ChangeKind.Nothing && MaskByPath.Count > 0
        ? Guid.NewGuid()
        : Guid.Empty;
    }
  }
}
