/*
 * Groups incoming items into arrays. An entry stage drops null messages, completing those whose
 * data is null, and reports the rest as accepted; a batch block then collects them in groups of
 * MaxQueueSize. The exit stage joins each group into one message with AwaitableMessage.Union,
 * restarts a shared stopwatch and maps the message through a MessageConverter that serves every
 * LinkTo. A background task started in the constructor reads that stopwatch and flushes a partial
 * batch once MaximumDelayBeforeDequeue passes without output. ShutDownAsync completes the stages
 * in order and also waits for that task.
 */
using DORSANEX.Core.Pipeline.Monitor;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks
{
    public class CumulativeQueueBlock<T> : PipelineBlock, IPipelineBlockTarget<T>, IPipelineEntryPoint, IPipelineBlockSource<T[]>
    {
        /// <summary>
        /// Lower bound on each wait of the background loop, so short or nearly elapsed delays never
        /// poll more often than every 100 ms.
        /// </summary>
        private readonly static TimeSpan MinimalDelayBeforeDequeue = TimeSpan.FromMilliseconds(100);
        private readonly IPipelineMonitor monitor;
        private readonly BatchBlock<AwaitableMessage> batch;
        private readonly CumulativeQueueBlockOptions options;
        /// <summary>
        /// Restarted each time the exit stage handles a batch. The background loop uses it to
        /// measure time since the last batch.
        /// </summary>
        private readonly Stopwatch triggerTimer = Stopwatch.StartNew();
        private readonly TransformBlock<AwaitableMessage, AwaitableMessage> entryPoint;
        private readonly TransformBlock<AwaitableMessage[], AwaitableMessage> exit;
        private readonly MessageConverter<T[]> converter;
        private readonly Task trigger;
        

        /// <summary>
        /// Counts of messages waiting in the exit and batch outputs. TriggerBatch flushes only when
        /// both are zero.
        /// </summary>
        public int ExitOutputCount => exit.OutputCount;
        public int InternalBatchOutputCount => batch.OutputCount;

        public CumulativeQueueBlock(string name, IPipelineMonitor monitor, IPipelineLinkFactory linkFactory, CumulativeQueueBlockOptions options) : base(name, null)
        {
            this.monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
            if (linkFactory == null)
            {
                throw new ArgumentNullException(nameof(linkFactory));
            }

            this.options = options ?? throw new ArgumentNullException(nameof(options));
            entryPoint = new TransformBlock<AwaitableMessage, AwaitableMessage>(MessageAccepted);
            batch = new BatchBlock<AwaitableMessage>(options.MaxQueueSize);
            // A capacity of one lets the exit stage hold a single batch at a time, so further full
            // batches wait in the batch block's output.
            exit = new TransformBlock<AwaitableMessage[], AwaitableMessage>(PassthroughAndResetTimer, new ExecutionDataflowBlockOptions()
            {
                BoundedCapacity = 1
            });

            // Null results from the exit stage are dropped here. The converter's links are added
            // later.
            exit.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>(), x => x == null);
            entryPoint.LinkTo(batch, x => x != null);
            // Nulls from the entry stage go to a null target so they don't stay in its output and
            // block later messages.
            entryPoint.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>(), x => x == null);
            batch.LinkTo(exit, new DataflowLinkOptions { PropagateCompletion = true });
            converter = new MessageConverter<T[]>(exit, monitor, linkFactory, Info);
            // The loop starts at construction and ends only once the entry stage completes.
            trigger = Task.Run(PeriodicalTriggerAsync);
        }

        private AwaitableMessage MessageAccepted(AwaitableMessage message)
        {
            if (message == null)
            {
                return null;
            }
            // Null data never reaches the batch: the message is completed at once and the null
            // result is discarded.
            if (message.Data == null)
            {
                message.Complete();
                return null;
            }

            monitor.MessageAccepted(Info(message.Data));
            return message;
        }       

        private AwaitableMessage PassthroughAndResetTimer(AwaitableMessage[] arg)
        {
            triggerTimer.Restart();
            // A full batch holds MaxQueueSize messages, e.g. 3 for MaxQueueSize 3; a triggered
            // batch holds fewer.
            return converter.Map(AwaitableMessage.Union(arg));
        }

        private async Task PeriodicalTriggerAsync()
        {
            // A zero or negative delay, the options' default, disables the timed flush, so batches
            // leave only when full or when TriggerBatch is called.
            if (options.MaximumDelayBeforeDequeue <= TimeSpan.Zero)
            {
                return;
            }
            var delay = options.MaximumDelayBeforeDequeue;

            while (true)
            {
                // Example: with a 50 ms maximum every wait is raised to 100 ms, and each round
                // finds at least 50 ms elapsed and triggers.
                if (delay < MinimalDelayBeforeDequeue)
                {
                    delay = MinimalDelayBeforeDequeue;
                }

                // Waking on entry completion lets shutdown end the loop without waiting out the
                // delay.
                await Task.WhenAny(entryPoint.Completion, Task.Delay(delay));
                if (entryPoint.Completion.IsCompleted)
                {
                    break;
                }

                var elapsed = triggerTimer.Elapsed;
                // With a 500 ms maximum and 320 ms since the last batch, the next wait is 180 ms.
                // With a 1 s maximum and 950 ms elapsed, the 50 ms remainder is raised to 100 ms.
                if (elapsed < options.MaximumDelayBeforeDequeue)
                {
                    delay = options.MaximumDelayBeforeDequeue - elapsed;
                }
                else
                {
                    delay = options.MaximumDelayBeforeDequeue;
                    // Once the maximum has passed, a partial batch is requested and the loop waits
                    // the full delay again.
                    TriggerBatch();
                }
            }
        }

        public void TriggerBatch()
        {
            // Flushes only when no earlier batch is waiting in either output.
            // BatchBlock.TriggerBatch releases whatever is queued as a smaller group.
            if (batch.OutputCount == 0 && exit.OutputCount == 0)
            {
                batch.TriggerBatch();
            }
        }

        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<T[], TTarget> map, Predicate<T[]> predicate = null)
        {
            return converter.LinkTo(target, map, predicate);
        }

        public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget[]> target, Predicate<T[]> predicate = null) where TTarget : T
        {
            // Keeps only the elements of type TTarget, e.g. [a, b, c] where only b is a TTarget
            // becomes [b].
            return converter.LinkTo<TTarget[]>(target, x => x.OfType<TTarget>().ToArray(), predicate);
        }        

        IDisposable IPipelineBlockSource<T[]>.LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<T[]> predicate)
        {
            return converter.LinkTo(target, predicate);
        }        

        public PipelineResult Send(T input)
        {
            var message = new AwaitableMessage(input);
            if (!entryPoint.Post(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
            return new PipelineResult(message.Task);
        }

        public async Task HandleAsync(T input)
        {
            var message = new AwaitableMessage(input);
            if (!await entryPoint.SendAsync(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
            await message.Task;
        }

        IDisposable IPipelineBlockTarget<T>.SetLink(Link<T> link)
        {
            return (link ?? throw new ArgumentNullException(nameof(link))).SetEndPartOfLink(entryPoint);
        }

        public async Task ShutDownAsync()
        {
            // Each stage is completed only after the one before it has finished, so queued items
            // pass on before the next stage closes. The last wait also covers the background loop,
            // which ends once the entry stage has completed.
            entryPoint.Complete();
            await entryPoint.Completion;
            batch.Complete();
            await batch.Completion;
            exit.Complete();
            await Task.WhenAll(trigger, entryPoint.Completion, exit.Completion, batch.Completion);
        }
    }
}
