/*
 * Keeps live frames, a history store and subscribers in step. Every command runs one at a time on
 * an ActionBlock actor, so the queues and flags need no locking. Frames from AddFrames are queued,
 * stored in batches by StoreHistoryData and pushed to active subscriptions. A new subscriber joins
 * or opens a HistoryRequestSubscription. Requests go to RequestHistoryData one at a time, and
 * replies return as StorageData commands. When a request completes, its subscribers become active,
 * and SubscribeToOrigin is called once, from the end of the stored range. StoreHistoryData and
 * RequestHistoryData start null and must be set before frames or subscriptions arrive.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

#endregion

#nullable enable

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives;

public class DataSource<T, TD> where TD : DataFrame<T>
{
    public object? Tag;

    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// Called once, after the first history request completes, with a range from the end of the
    /// stored data to the latest End among active subscriptions.
    /// </summary>
    public Action<Range<T>> SubscribeToOrigin = (Range<T> _) => { };

    /// <summary>
    /// The returned task's outcome reaches the actor as a StorageCompleted command, with Failed set
    /// when it faulted or was cancelled.
    /// </summary>
    public Func<TD[], Task> StoreHistoryData = null!;
    public RequestHistoryDelegate<T, TD> RequestHistoryData = null!;

    public DataSource(ITimescaleOperations<T, TD> timescaleOperations)
    {
        this.timescaleOperations = timescaleOperations;
        actor = new(Handle);
    }


    public Exception? Exception => actor.Completion.Exception;

    public void AddFrames(TD[] frames) => actor.Post(new AddFramesCommand(frames));

    /// <summary>
    /// Completes each active subscription; the actor itself keeps running and still accepts
    /// commands.
    /// </summary>
    public void Complete() => actor.Post(new CompleteCommand());

    /// <summary>
    /// Called by consumers, when they have access to current values, but still need access to full history of values since some point in time
    /// </summary>
    /// <param name="range">Range of interest</param>
    /// <param name="callback">Callback by which new values would come</param>
    public void Subscribe(Range<T> range, Action<TD> callback, Action? completeCallback = null,
        object? Tag = null,
        bool valuesRequired = true)
        => actor.Post(new SubscribeCommand()
        {
            subscription = new Subscription<T, TD>(range, callback, completeCallback, valuesRequired),
            valuesRequired = valuesRequired,
            Tag = Tag
        });


    /// <summary>
    /// Frames not yet confirmed as stored, oldest first; open history requests also read this queue
    /// to replay live frames newer than the stored history.
    /// </summary>
    private readonly Queue<TD> pendingFrames = new();
    private readonly ITimescaleOperations<T, TD> timescaleOperations;
    private readonly List<HistoryRequestSubscription<T, TD>> historyRequests = new();
    private readonly List<Subscription<T, TD>> subscriptions = new();
    /// <summary>
    /// Count of frames at the head of pendingFrames covered by the store call in flight; zero means
    /// no store call is running.
    /// </summary>
    private int lastStoringFrameIndex = 0;

    private readonly ActionBlock<Command> actor;

    private class Command
    {
    }

    private class AddFramesCommand : Command
    {
        public TD[] frames;

        public AddFramesCommand(TD[] frames)
        {
            this.frames = frames;
        }
    }

    private class CompleteCommand : Command
    {
    }

    private class StorageCompleted : Command
    {
        public bool Failed;
    }

    private class SubscribeCommand : Command
    {
        public Subscription<T, TD> subscription = null!;
        internal bool valuesRequired;
        public object? Tag;
    }

    private class StorageData : Command
    {
        public StorageData(RequestHistoryResponse<T, TD> response)
        {
            Response = response;
        }

        public RequestHistoryResponse<T, TD> Response { get; }

        public TD Data => Response.data;

        public bool NoMoreDataInStorage => Response.RequestCompleted;
    }


    /// <summary>
    /// Exceptions, including one for an unknown command type, are logged and swallowed so the
    /// ActionBlock is not faulted.
    /// </summary>
    private void Handle(Command command)
    {
        try
        {
            switch (command)
            {
                case AddFramesCommand add:
                {
                    Logger.LogTrace(
                        "{Tag} receives total {count} frames {firstRange}-{lastRange}",
                        Tag,
                        add.frames.Length,
                        add.frames.FirstOrDefault()?.Range,
                        add.frames.LastOrDefault()?.Range
                    );

                    HandleAddFrames(add);

                    break;
                }

                case StorageCompleted completed:
                {
                    Logger.LogTrace(
                        "{Tag} receives storage completed notification",
                        Tag
                    );

                    // On failure only the in-flight marker is cleared; nothing is stored again
                    // until the next AddFrames.
                    if (completed.Failed)
                        lastStoringFrameIndex = 0;
                    else
                        HandleStorageCompleted();
                    break;
                }

                case SubscribeCommand subscribe:
                {
                    Logger.LogTrace(
                        "{Tag} receives subscription request for range={range}. {subscriberTag}",
                        Tag,
                        subscribe.subscription.Range,
                        subscribe.Tag
                    );

                    HandleSubscribe(subscribe);
                    break;
                }

                case CompleteCommand _:
                {
                    Logger.LogTrace("{Tag} completed", Tag);

                    foreach (var subscription in subscriptions)
                    {
                        subscription.Complete();
                    }

                    break;
                }

                case StorageData storageData:
                {
                    Logger.LogTrace(
                        "{Tag} receives data from storage range={range}. Request is completed={completed}",
                        Tag,
                        storageData.Data.Range,
                        storageData.NoMoreDataInStorage
                    );
                    if (storageData.NoMoreDataInStorage)
                    {
                        Logger.LogTrace(
                            "Available range in storage {availableRange}",
                            storageData.Response.AvailableRange
                        );
                    }

                    HandleStorageDataReceived(storageData);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(command));
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Exception thrown in {tag} while handling command {command}", Tag, command);
        }
    }

    private void HandleAddFrames(AddFramesCommand add)
    {
        Logger.LogTrace(
            "Adding {newFrames} frames to queue with {pendingFrames}",
            add.frames.Length,
            pendingFrames.Count
        );

        foreach (var dataFrame in add.frames)
            this.pendingFrames.Enqueue(dataFrame);

        if (pendingFrames.Count > 10000)
            Logger.LogWarning("{pendingFrames} in queue", pendingFrames.Count);

        // A store call starts only when none is in flight, so at most one runs at a time.
        if (this.lastStoringFrameIndex == 0)
            SendPendingFramesToStorage();

        // Only subscriptions whose history has completed are in this list; those still waiting get
        // these frames later by replay from pendingFrames.
        foreach (var dataFrame in add.frames)
        foreach (var subscription in subscriptions)
        {
            subscription.Notify(dataFrame, timescaleOperations);
        }
    }


    /// <summary>
    /// Removes exactly the frames the finished store call covered, then stores whatever arrived
    /// meanwhile. With 3 frames stored and 2 added during the call, the queue holds 5; three
    /// dequeues bring the counter to 0 and the other 2 are sent, making it 2. The do-while needs a
    /// counter of at least 1, which holds because a store starts only with a non-empty queue.
    /// </summary>
    private void HandleStorageCompleted()
    {
        int index;
        do
        {
            pendingFrames.Dequeue();
            index = --lastStoringFrameIndex;
        } while (index > 0);

        SendPendingFramesToStorage();
    }

    /// <summary>
    /// A subscriber joins the first open request that accepts it and shares that storage read;
    /// otherwise a new request is queued.
    /// </summary>
    private void HandleSubscribe(SubscribeCommand subscribe)
    {
        var alreadyPending = historyRequests.Any(r => r.TrySubscribe(subscribe.subscription));
        if (!alreadyPending)
        {
            this.historyRequests.Add(
                new HistoryRequestSubscription<T, TD>(subscribe.subscription, timescaleOperations, pendingFrames));
            TrySendHistoryRequest();
        }
    }

    /// <summary>
    /// Replies always belong to the first request, since only the head of the list is sent and a
    /// request leaves it only when completed.
    /// </summary>
    private void HandleStorageDataReceived(StorageData storageData)
    {
        var request = historyRequests.First();
        request.DataReceived(storageData.Data, storageData.NoMoreDataInStorage);
        if (request.IsCompleted)
        {
            waitingHistoryData = false;

            historyRequests.RemoveAt(0);
            // From here on these subscribers receive live frames through HandleAddFrames.
            subscriptions.AddRange(request.Subscriptions);
            BeginReceiveNewFrames(storageData.Response.AvailableRange.End);
            TrySendHistoryRequest();
        }
    }

    /// <summary>
    /// Aggregate without a seed throws on an empty sequence; the caller avoids it because each
    /// request holds at least one subscription.
    /// </summary>
    private T GetMaximalRangeEnd(IEnumerable<Subscription<T, TD>> subscriptions)
        => subscriptions.Select(s => s.Range.End).Aggregate((t1, t2) =>
            timescaleOperations.Compare(t1, t2) > 0 ? t1 : t2);

    /// <summary>
    /// Later subscriptions don't widen the range passed the first time.
    /// </summary>
    private void BeginReceiveNewFrames(T since)
    {
        if (!subscribedToOrigin)
        {
            this.SubscribeToOrigin(new(since, GetMaximalRangeEnd(subscriptions)));
            subscribedToOrigin = true;
        }
    }

    private void SendPendingFramesToStorage()
    {
        if (pendingFrames.Any())
        {
            this.lastStoringFrameIndex = pendingFrames.Count;
            // The continuation posts StorageCompleted also when the store call fails; failed frames
            // stay queued and are sent again with the next added frames.
            this.StoreHistoryData(pendingFrames.ToArray())
                .ContinueWith(t =>
                {
                    var failed = t.IsFaulted || t.IsCanceled;
                    if (failed)
                        Logger.LogError(t.Exception, "{Tag} failed to store frames", Tag);
                    actor.Post(new StorageCompleted() { Failed = failed });
                });
        }
    }

    private bool subscribedToOrigin;
    private bool waitingHistoryData = false;

    /// <summary>
    /// Keeps at most one history request outstanding; replies are posted back to the actor so they
    /// run in order with other commands.
    /// </summary>
    private void TrySendHistoryRequest()
    {
        if (historyRequests.Any() && !waitingHistoryData)
        {
            RequestHistoryData(
                historyRequests.First().Range,
                historyRequests.First().ValuesRequired,
                new((response) => actor.Post(new StorageData(response)))
            );
            waitingHistoryData = true;
        }
    }
}
