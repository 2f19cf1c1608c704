/*
 * Turns a stage's operations into an ordered singly linked list and answers navigation questions
 * about it: the next operation, whether one is last, and how a run of cycle operations loops. The
 * constructor sorts by Order, links the nodes and fills a dictionary from each operation to its
 * node. Every query method looks up through that dictionary, so an operation not in the list
 * throws KeyNotFoundException. All cycle nodes share one loop target and one exit node, which are
 * set after linking.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TechnologyOperationList
  {
    private readonly Dictionary<TechnologyOperation, TechnologyOperationListItem> items = new Dictionary<TechnologyOperation, TechnologyOperationListItem>();
    
    public bool IsEmpty { get; }

    private readonly TechnologyOperationListItem head;

    public TechnologyOperationList(TechnologyStage stage)
    {
      // Sorting by Order fixes the link order, and equal Order values keep their source order
      // because OrderBy is stable.
      var technologyOperations = stage.Operations.OrderBy(x => x.Order).ToArray();
      if (!technologyOperations.Any()) {
        IsEmpty = true;
        return;
      }

      IsEmpty = false;

      TechnologyOperationListItem first = null;
      TechnologyOperationListItem prev = null;
      TechnologyOperationListCycleItem firstCycleItem = null;
      TechnologyOperationListItem cycleNextItem = null;
      var firstCyclePreviusFounded = false;
      foreach (var technologyOperation in technologyOperations) {
        var current = technologyOperation.IsCycleOperation()
          ? (TechnologyOperationListItem) new TechnologyOperationListCycleItem(technologyOperation)
          : new TechnologyOperationListItem(technologyOperation);

        // Only the first cycle operation in the whole list gets IsFirst, and later cycle
        // operations keep false.
        if (!firstCyclePreviusFounded)
          if (current is TechnologyOperationListCycleItem cycleCurrent) {
            cycleCurrent.IsFirst = true;
            firstCyclePreviusFounded = true;
          }

        if (first == null)
          first = current;

        if (prev != null)
          prev.Next = current;

        prev = current;

        // An operation equal to an earlier one replaces it in the lookup, while both stay linked.
        items[technologyOperation] = current;

        if (firstCycleItem == null && current is TechnologyOperationListCycleItem cycleItem)
          firstCycleItem = cycleItem;
        
        // The exit node is the first non-cycle operation after the first cycle one: for A,
        // B(cycle), C(cycle), D it is D.
        if (firstCycleItem != null && cycleNextItem == null && !(current is TechnologyOperationListCycleItem))
          cycleNextItem = current;
      }
      
      // This runs after the loop because the exit is known only once later items are seen, and
      // every cycle node, even one in a later separate run, gets the same head and exit.
      foreach (var item in items) 
        if (item.Value is TechnologyOperationListCycleItem cycleItem) {
          cycleItem.CycleHead = firstCycleItem;
          cycleItem.CycleNext = cycleNextItem;
        }

      head = first;
    }

    public TechnologyOperation First()
    {
      if (IsEmpty)
        throw new System.InvalidOperationException();

      return head.TechnologyOperation;
    }

    public TechnologyOperation NextOperation(TechnologyOperation technologyOperation)
      => items[technologyOperation].Next?.TechnologyOperation;

    public TechnologyOperation NextCycle(TechnologyOperation technologyOperation)
    {
      // From a cycle node the answer is the loop start; from any other node the list is scanned
      // forward to the next cycle node, or null if none follows.
      var item = items[technologyOperation];
      if (item is TechnologyOperationListCycleItem cycleItem)
        return cycleItem.CycleHead.TechnologyOperation;

      var nextItem = item.Next;
      while (nextItem != null && nextItem is not TechnologyOperationListCycleItem) {
        nextItem = nextItem.Next;

        if (nextItem == null)
          break;
      }

      return nextItem == null
        ? null
        : nextItem.TechnologyOperation;
    }

    public TechnologyOperation NextOperationAfterCycle(TechnologyOperation technologyOperation)
      => (items[technologyOperation] as TechnologyOperationListCycleItem)?.CycleNext?.TechnologyOperation;

    public bool IsLast(TechnologyOperation technologyOperation)
      => NextOperation(technologyOperation) == null;

    public bool IsCycle(TechnologyOperation technologyOperation)
      => items[technologyOperation] is TechnologyOperationListCycleItem;

    public bool IsFirstInCycle(TechnologyOperation technologyOperation)
      => (items[technologyOperation] as TechnologyOperationListCycleItem)?.IsFirst ?? false;

    public bool IsLastInCycle(TechnologyOperation technologyOperation)
    {
      if (items[technologyOperation] is not TechnologyOperationListCycleItem cycleItem)
        return false;

      // With A, B(cycle), C(cycle), D, C.Next is the exit D, so C is last; a run at the list end
      // has both null and also counts as last.
      return cycleItem.Next == cycleItem.CycleNext;
    }

    private class TechnologyOperationListItem
    {
      public TechnologyOperation TechnologyOperation { get; }
      public TechnologyOperationListItem Next { get; set; }
      
      public TechnologyOperationListItem(TechnologyOperation technologyOperation) => TechnologyOperation = technologyOperation;
    }
    
    private class TechnologyOperationListCycleItem : TechnologyOperationListItem
    {
      public TechnologyOperationListCycleItem CycleHead { get; set; }
      public TechnologyOperationListItem CycleNext { get; set; }
      public bool IsFirst { get; set; }

      public TechnologyOperationListCycleItem(TechnologyOperation technologyOperation) : base(technologyOperation)
      { }
    }
  }
}
