/*
 * Groups subscribers that share one history read from storage and feeds them the stored frames in
 * order. After those it feeds the live frames from the owning source's pending queue.
 * nextFrameStart marks where the next expected frame begins, so later subscribers may join only
 * while nothing they need has been delivered. Once storage reports the end, or history reaches the
 * first pending frame, the rest of the pending frames are replayed and the request is completed.
 */
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives;

public class HistoryRequestSubscription<T, TD> where TD : DataFrame<T>
{
    private readonly ITimescaleOperations<T, TD> timescaleOperations;

    public Range<T> Range { get; }

    public bool IsCompleted { get; internal set; }
    public bool ValuesRequired { get; }

    public IEnumerable<Subscription<T, TD>> Subscriptions => subscriptions;

    private readonly List<Subscription<T, TD>> subscriptions = new();

    private T nextFrameStart;
    private readonly IEnumerable<TD> pendingFrames;

    public HistoryRequestSubscription(
        Subscription<T, TD> subscription,
        ITimescaleOperations<T, TD> timescaleOperations,
        IEnumerable<TD> pendingFrames
    )
    {
        subscriptions.Add(subscription);
        this.Range = subscription.Range;
        this.ValuesRequired = subscription.ValuesRequired;
        nextFrameStart = Range.Start;
        this.timescaleOperations = timescaleOperations;
        this.pendingFrames = pendingFrames;
    }

    /// <summary>
    /// Rejects a subscriber starting before nextFrameStart, whose earlier frames were already
    /// delivered, and one needing values when this request has none. After frames up to 10:00 were
    /// delivered, a subscriber from 09:00 opens its own request while one from 10:30 joins.
    /// </summary>
    public bool TrySubscribe(Subscription<T, TD> subscription)
    {
        if (IsCompleted
            || timescaleOperations.Compare(subscription.Range.Start, nextFrameStart) < 0
            || !ValuesRequired && subscription.ValuesRequired)
            return false;

        subscriptions.Add(subscription);
        return true;
    }

    public void DataReceived(TD dataFrame, bool completed)
    {
        if (IsCompleted)
            return;

        NotifySubscribers(dataFrame);

        nextFrameStart = timescaleOperations.GetNextRangeStart(dataFrame.Range);

        // pendingFrames is the source's live queue, so the replay sees frames queued up to now;
        // history meets it when the first pending frame starts exactly at nextFrameStart.
        if (completed || HistoryDataReceivedToPendingFrames())
        {
            foreach (var frame in pendingFrames.Where(f =>
                         timescaleOperations.Compare(f.Range.Start, nextFrameStart) >= 0))
            {
                NotifySubscribers(frame);
            }

            IsCompleted = true;
        }
    }

    private bool HistoryDataReceivedToPendingFrames() =>
        pendingFrames.Any() && timescaleOperations.Compare(pendingFrames.First().Range.Start, nextFrameStart) == 0;

    private void NotifySubscribers(TD dataFrame)
    {
        foreach (var subscription in subscriptions)
        {
            subscription.Notify(dataFrame, timescaleOperations);
        }
    }
}
