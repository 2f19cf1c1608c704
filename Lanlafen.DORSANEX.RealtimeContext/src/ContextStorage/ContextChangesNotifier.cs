/*
 * Fans out change sets from merges to subscribers through one Rx subject. Each subscriber gets
 * only the entries whose path exactly matches one of its filters and whose change kind overlaps
 * that filter's mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  public sealed class ContextChangesNotifier :  IContextChangesNotifier, IDisposable
  {
    private readonly Subject<Dictionary<string, NodeChange>> globalSubject = new();
    private readonly ILogger logger;
    private bool disposed;

    public void Dispose()
    {
      disposed = true;
      try {
        globalSubject.Dispose();
      }
      catch {
        //Ignored
      }
    }

    public ContextChangesNotifier(ILogger<ContextChangesNotifier> logger)
    {
      this.logger = logger;
    }

    public IDisposable Subscribe(
      SubscriptionFilter[] filters, 
      Action<KeyValuePair<string, NodeChange>[]> handler)
    {
      // Only MaskByPath is used here; duplicate filter paths leave it empty, so such a subscriber
      // never receives anything.
      var subscription = new NodeChangeSubscription(filters, null);
      
      return globalSubject.Subscribe(changes => {
        var changesFrame = changes
          .Where(kvp => subscription.MaskByPath.TryGetValue(kvp.Key, out var anyOfMask) 
                        && (kvp.Value?.Change ?? ChangeKind.Nothing ) != ChangeKind.Nothing
                        && (kvp.Value!.Change & anyOfMask) != ChangeKind.Nothing)
          .ToArray();
        // Example: a filter for Value on root/a and changes {root/a: Added} have no overlap, so
        // the handler is not called.
        if (changesFrame.Length == 0)
          return;
        try {
          handler. Invoke(changesFrame);
        }
        catch (Exception e) {
          // Handler exceptions are logged so one subscriber cannot break delivery to the others.
          logger?.LogError(e, "Exception in ContextStorageService subscriber:");
        }
      });
    }

    public void HandleChanges(Dictionary<string, NodeChange> changes)
    {
      if (disposed || changes == null || changes.Count <= 0)
        return;
      globalSubject.OnNext(changes);
    }
  }
}
