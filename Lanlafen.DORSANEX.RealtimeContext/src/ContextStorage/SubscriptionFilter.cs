/*
 * Pairs a full node path with the change kinds a subscriber wants. A null path is stored as an
 * empty string, which subscriptions skip.
 */
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  public sealed class SubscriptionFilter
  {
    public string FullPath { get; }

    public ChangeKind ChangesMask { get; }

    public SubscriptionFilter(string fullPath, ChangeKind changesMask)
    {
      FullPath = string.Intern(fullPath ?? string.Empty);
      ChangesMask = changesMask;
    }
    public override int GetHashCode()
    {
      return FullPath.GetHashCode() ^ (int)ChangesMask;
    }
  }
}
