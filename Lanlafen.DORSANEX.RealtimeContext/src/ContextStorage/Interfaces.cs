/*
 * Declares the storage contract, whose operations report an Outcome instead of throwing, and the
 * notifier contract, which publishes node changes keyed by string.
 */
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage;

public interface IContextStorageService
{
   Outcome CreateContext(string cellId, string json, string pathStr);
   Outcome DeleteContext(string cellId);
   Outcome SetSchemeImmutability(string cellId, string pathStr, bool immutable, bool recursively);
   Outcome TraceSubtree(string cellId, string pathStr, out DateTimeOffset result);
   Outcome GetSubtree(string cellId, string pathStr, out string jsonResult);
   Outcome PatchSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings);
   Outcome PutSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings);
   Outcome PostSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings);
   Outcome DeleteSubtree(string cellId, string json, string pathStr, out MergeRuleViolation[] warnings);
}

public interface IContextChangesNotifier : IDisposable
{
   /// <summary>
   /// The returned IDisposable represents the subscription made with the given filters.
   /// </summary>
   IDisposable Subscribe(SubscriptionFilter[] filters, Action< KeyValuePair<string,NodeChange>[] > handler);
   /// <summary>
   /// ContextStorageService calls this with a MergeContext's ChangesMade outside any cell lock.
   /// </summary>
   void HandleChanges(Dictionary<string, NodeChange> changes);
}
