/*
 * Fans each sent item out to every linked target. An entry transform drops null messages,
 * completing those whose data is null, and hands the rest to a broadcast block that clones the
 * data for each offer. Each LinkTo call adds a per-target transform that applies the predicate and
 * the map, then attaches it to the target through a link from the link factory. Until the first
 * LinkTo, the broadcast block feeds a terminating action that reports each message to the monitor
 * and completes it. Send and HandleAsync wrap the item in an awaitable message, and callers wait
 * on that message's task.
 */
using DORSANEX.Core.Pipeline.Monitor;
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class BroadcastPipelineBlock<T> : PipelineBlock, IPipelineBlockSource<T>, IPipelineEntryPoint, IPipelineBlockTarget<T>
    {
        private readonly BroadcastBlock<AwaitableMessage> block;
        private readonly TransformBlock<AwaitableMessage, AwaitableMessage> entry;
        private readonly IPipelineMonitor monitor;
        private readonly IPipelineLinkFactory linkFactory;
        /// <summary>
        /// Link to the terminating action used while no target is linked. The first LinkTo disposes
        /// it and sets it to null, so later calls skip it.
        /// </summary>
        private IDisposable terminationLink;
        /// <summary>
        /// Number of LinkTo calls made so far. The entry transform reads it as each message passes
        /// through.
        /// </summary>
        private int linkedBlocksCount = 0;

        internal BroadcastPipelineBlock(string name, Func<T, T> clone, IPipelineMonitor monitor, IPipelineLinkFactory linkFactory, string parent = null) : base(name, parent)
        {
            if (clone == null)
            {
                throw new ArgumentNullException(nameof(clone));
            }
            this.monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
            this.linkFactory = linkFactory ?? throw new ArgumentNullException(nameof(linkFactory));

            entry = new TransformBlock<AwaitableMessage, AwaitableMessage>(x =>
            {
                if (x == null)
                {
                    return null;
                }

                if (x.Data == null)
                {
                    x.Complete();
                    return null;
                }
                // Passes the unchanged data with one less than the current link count, e.g. 2 when
                // three targets are linked.
                return x.Continue(x.Data, linkedBlocksCount - 1);
            });

            block = new BroadcastBlock<AwaitableMessage>(x =>
            {
                try
                {
                    // Runs once for each target the broadcast block offers to, so each target gets
                    // its own clone. If clone throws, the monitor is told, the message is
                    // completed and null is offered, which every predicate added by LinkTo
                    // rejects.
                    return x.Continue(clone(((T)(x.Data))), 0);
                }
                catch (Exception ex)
                {
                    monitor.MessageRaisedException(Info(x.Data), ex);
                    x.Complete();
                    return null;
                }
            });

            // Only non-null results go on to the broadcast block, and completion carries over. The
            // second link takes the nulls so they don't stay in the entry's output and hold up the
            // messages behind them.
            entry.LinkTo(block, new DataflowLinkOptions { PropagateCompletion = true }, x => x != null);
            entry.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>());

            // The terminating action also receives completion from the broadcast block.
            terminationLink = block.LinkTo(new ActionBlock<AwaitableMessage>(x => { monitor.MessageTerminated(Info(x.Data)); x.Complete(); }), new DataflowLinkOptions { PropagateCompletion = true });
        }

        public IDisposable LinkTo(IPipelineBlockTarget<object> target, Predicate<T> predicate = null)
        {
            return LinkTo<object>(target, x => x, predicate);
        }

        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<T, TTarget> map, Predicate<T> predicate = null)
        {
            // The count is raised before the new link exists. Detaching the terminating action
            // means messages now go only to linked targets.
            linkedBlocksCount++;
            terminationLink?.Dispose();
            terminationLink = null;

            if (predicate == null)
            {
                predicate = x => true;
            }

            var transform = new TransformBlock<AwaitableMessage, AwaitableMessage>(x =>
            {
                if (x == null)
                {
                    return null;
                }

                if (x.Data == null)
                {
                    x.Complete();
                    return null;
                }

                try
                {
                    // Maps the clone to the target's type. A throwing map is reported, completes
                    // the message and yields null, which the null-target link below absorbs.
                    return x.Continue(map(((T)(x.Data))), 0);
                }
                catch (Exception ex)
                {
                    monitor.MessageRaisedException(Info(x.Data), ex);
                    x.Complete();
                    return null;
                }
            });

            // The predicate sees SourceData rather than Data. A false result or an exception
            // completes the message here instead of passing it on, and an exception is also
            // reported to the monitor.
            block.LinkTo(transform, new DataflowLinkOptions { PropagateCompletion = true }, x =>
            {
                if (x == null)
                {
                    return false;
                }

                bool result = false;

                try
                {
                    result = predicate(((T)x.SourceData));
                }
                catch (Exception ex)
                {
                    monitor.MessageRaisedException(Info(x.Data), ex);
                }

                if (!result)
                {
                    x.Complete();
                }

                return result;
            });

            // Catch-all for null results. When the target is one of these blocks,
            // Link.SetEndPartOfLink prepends the factory link built below, so non-null messages
            // are offered to the target first.
            transform.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>());

            return linkFactory
                .Build<TTarget>(transform, Info, x => x != null)
                .To(target ?? throw new ArgumentNullException(nameof(target)));
        }


        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<T> predicate = null) where TTarget : T
        {
            if (predicate == null)
            {
                predicate = x => true;
            }

            // Casts through object to reuse the mapping overload. Items that aren't a TTarget fail
            // the predicate and are completed without reaching the target.
            return LinkTo(target, x => (TTarget)(object)x, x => typeof(TTarget).IsInstanceOfType(x) && predicate(x));
        }

        public PipelineResult Send(T input)
        {
            var message = new AwaitableMessage(input);
            // Post returns false when the entry declines, for example after shutdown; the returned
            // task then fails.
            if (!entry.Post(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
            return new PipelineResult(message.Task);
        }

        public async Task HandleAsync(T input)
        {
            var message = new AwaitableMessage(input);
            // SendAsync waits until the entry accepts or declines the message; the call then waits
            // for the message's own task.
            if (!await entry.SendAsync(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
            await message.Task;
        }

        public Task ShutDownAsync()
        {
            entry.Complete();
            // Waits for the entry to finish its queued messages before completing the broadcast
            // block, then waits for both. Unwrap turns the nested task into one.
            return entry.Completion.ContinueWith(_ =>
            {
                block.Complete();
                return Task.WhenAll(block.Completion, entry.Completion);
            }, TaskScheduler.Default).Unwrap();
        }

        IDisposable IPipelineBlockTarget<T>.SetLink(Link<T> link)
        {
            // Upstream links end at the entry transform, so linked sources get the same null
            // handling as Send.
            return (link ?? throw new ArgumentNullException(nameof(link))).SetEndPartOfLink(entry);
        }
    }
}
