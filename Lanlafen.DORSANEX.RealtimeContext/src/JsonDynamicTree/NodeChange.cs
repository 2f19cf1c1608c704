/*
 * One change record at a path; several changes to the same path in one merge form a singly linked
 * chain.
 */
using System;

namespace Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree
{
  public class NodeChange
  {
    public DateTimeOffset MomentUtc { get; }
    public ChangeKind Change { get; }
    public ValueType? Type { get; }
    public string Data { get; }
    public NodeChange NextChange { get; private set; }

    internal void AppendChange(NodeChange newChange)
    {
      // Walks recursively to the tail, so records stay in the order they were registered.
      if (NextChange == null)
        NextChange = newChange;
      else
        NextChange.AppendChange(newChange);
    }

    public NodeChange(DateTimeOffset momentUtc, ChangeKind change, ValueType? type, string data)
    {
      MomentUtc = momentUtc;
      Change = change;
      Type = type;
      Data = data;
    }
  }
}
