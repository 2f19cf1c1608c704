/*
 * Loads a stage's operations once and keeps them as an in-memory singly linked list ordered by
 * Order, with cycle operations marked by a subclass. The query methods answer navigation questions
 * by id: the next operation, whether an operation is in a cycle, the cycle's first operation and
 * the operation that follows the cycle. Only ids are stored, so entities are re-read through
 * Query.Single when returned, and changes to the stage after construction are not seen.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyStageModel
    {
        private readonly TechnologyOperationListItem? head;
        /// <summary>
        /// Ids that do not belong to this stage are absent, and the lookup methods then throw
        /// KeyNotFoundException from the dictionary indexer.
        /// </summary>
        private readonly Dictionary<long, TechnologyOperationListItem> items = new();

        public TechnologyStageModel(long stageId)
        {
            var stageStructure = Query.Single<TechnologyStage>(stageId).Operations
                .OrderBy(x => x.Order)
                .ToArray();

            var isEmpty = !stageStructure.Any();
            // An empty stage leaves head null and items empty; First then throws
            // InvalidOperationException and every id lookup throws.
            if (isEmpty)
            {
                IsEmpty = true;
                return;
            }

            IsEmpty = false;

            TechnologyOperationListItem? prevuiousItem = null;
            TechnologyOperationListItem? currentHead = null;
            TechnologyOperationListCycleItem? cycleHead = null;
            TechnologyOperationListItem? cycleNext = null;
            var operationAfterFirstEle = false;
            foreach (var technologyOperation in stageStructure)
            {
                var newItem = technologyOperation.IsCycleOperation()
                    ? new TechnologyOperationListCycleItem(technologyOperation)
                    : new TechnologyOperationListItem(technologyOperation);

                // Only the first cycle operation met gets IsFirst, and the flag stops any later
                // one from being marked.
                if (!operationAfterFirstEle)
                {
                    if (newItem is TechnologyOperationListCycleItem cycleItem)
                    {
                        cycleItem.IsFirst = true;
                        operationAfterFirstEle = true;
                    }
                }
                currentHead ??= newItem;
                if (prevuiousItem != null) prevuiousItem.Next = newItem;
                prevuiousItem = newItem;
                items[technologyOperation.Id] = newItem;
                // cycleHead becomes the first cycle operation in order, and cycleNext the first
                // non-cycle operation after it. Example: A(1), C1(2), C2(3), B(4), where C1 and C2
                // are cycle operations, gives head A, cycleHead C1 and cycleNext B. If the stage
                // ends inside the cycle, cycleNext stays null.
                if (cycleHead == null && newItem is TechnologyOperationListCycleItem cycleNode) cycleHead = cycleNode;
                if (cycleHead != null && cycleNext == null && newItem is not TechnologyOperationListCycleItem)
                    cycleNext = newItem;
            }

            // Linking happens after the loop because cycleNext is known only once a later
            // operation has been seen; every cycle item receives the same two references.
            foreach (var item in items)
                if (item.Value is TechnologyOperationListCycleItem cycleItem)
                {
                    cycleItem.CycleHead = cycleHead;
                    cycleItem.CycleNext = cycleNext;
                }

            head = currentHead;
        }

        public bool IsEmpty { get; }

        public TechnologyOperation First()
        {
            if (IsEmpty) throw new InvalidOperationException();

            return Query.Single<TechnologyOperation>(head!.TechnologyOperationId);
        }

        public long? NextOperation(long technologyOperationId)
        {
            return items[technologyOperationId].Next?.TechnologyOperationId;
        }

        /// <summary>
        /// For a cycle operation, returns the cycle's first operation, so C2 leads back to C1.
        /// Otherwise walks forward to the next cycle operation, so A yields C1 and B yields null.
        /// </summary>
        public TechnologyOperation? NextCycle(TechnologyOperation technologyOperation)
        {
            var currentTechnologyOperation = items[technologyOperation.Id];
            if (currentTechnologyOperation is TechnologyOperationListCycleItem cycleListItem)
                return Query.Single<TechnologyOperation>(cycleListItem.CycleHead!.TechnologyOperationId);

            var nextItem = currentTechnologyOperation.Next;

            while (nextItem != null && nextItem is not TechnologyOperationListCycleItem)
            {
                nextItem = nextItem.Next;
                if (nextItem == null) break;
            }


            return nextItem == null ? null : Query.Single<TechnologyOperation>(nextItem.TechnologyOperationId);
        }

        /// <summary>
        /// Returns null for non-cycle operations and for a cycle that ends the stage; in the
        /// example, C1 and C2 both give B.
        /// </summary>
        public long? NextOperationAfterCycle(long technologyOperationId)
        {
            return (items[technologyOperationId] as TechnologyOperationListCycleItem)?.CycleNext?.TechnologyOperationId;
        }

        public bool IsLast(long technologyOperationId)
        {
            return !NextOperation(technologyOperationId).HasValue;
        }

        public bool IsCycle(long technologyOperationId)
        {
            return items[technologyOperationId] is TechnologyOperationListCycleItem;
        }

        public bool IsFirstInCycle(long technologyOperationId)
        {
            if (items[technologyOperationId] is not TechnologyOperationListCycleItem item) return false;

            return item.IsFirst;
        }

        /// <summary>
        /// True when the item's successor is the operation after the cycle: C2 is last because its
        /// Next is B, while C1 is not. In a cycle that ends the stage, the final item compares null
        /// with null and counts as last.
        /// </summary>
        public bool IsLastInCycle(long technologyOperationId)
        {
            if (items[technologyOperationId] is not TechnologyOperationListCycleItem item) return false;

            return item.Next == item.CycleNext;
        }

        private class TechnologyOperationListItem
        {
            public TechnologyOperationListItem(TechnologyOperation technologyOperation)
            {
                TechnologyOperationId = technologyOperation.Id;
            }

            public long TechnologyOperationId { get; }
            public TechnologyOperationListItem? Next { get; set; }
        }

        private class TechnologyOperationListCycleItem : TechnologyOperationListItem
        {
            public TechnologyOperationListCycleItem(TechnologyOperation technologyOperation) : base(technologyOperation)
            {
            }

            public TechnologyOperationListCycleItem? CycleHead { get; set; }
            public TechnologyOperationListItem? CycleNext { get; set; }
            public bool IsFirst { get; set; }
        }
    }
}
