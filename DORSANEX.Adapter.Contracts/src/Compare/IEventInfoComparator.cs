/*
 * Non-generic contract for comparing two events of the comparator's ComparableType.
 */
using System;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Contracts.Compare
{
    public interface IEventInfoComparator
    {
        Type ComparableType { get; }
        bool AreEqual(EventInfo x, EventInfo y);
    }
}
