/*
 * Groups incoming items into arrays of batchSize and passes each array on as a single message.
 * Inputs go through an entry TransformBlock that reports acceptance and drops null data, then a
 * BatchBlock that gathers them, then an exit TransformBlock that merges each group into one
 * AwaitableMessage. Completing that merged message completes every item in it. Outgoing links are
 * made through the MessageConverter built over the exit block, and shutdown completes the entry,
 * which reaches the batch and exit blocks through the completion-propagating links.
 */
using DORSANEX.Core.Pipeline.Monitor;

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks;

public class BatchPipelineBlock<T> : PipelineBlock, IPipelineBlockTarget<T>, IPipelineEntryPoint, IPipelineBlockSource<T[]>
{
    private readonly IPipelineMonitor monitor;
    private readonly TransformBlock<AwaitableMessage, AwaitableMessage> entry;
    private readonly BatchBlock<AwaitableMessage> batch;
    private readonly TransformBlock<AwaitableMessage[], AwaitableMessage> exit;
    private readonly MessageConverter<T[]> converter;

    internal BatchPipelineBlock(string name, int batchSize, IPipelineMonitor monitor, IPipelineLinkFactory linkFactory) : base(name)
    {
        this.monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
        if (linkFactory is null) throw new ArgumentNullException(nameof(linkFactory));
        // The BatchBlock emits only full groups until TriggerBatch is called or completion flushes
        // a shorter final group.
        batch = new BatchBlock<AwaitableMessage>(batchSize);
        exit = new TransformBlock<AwaitableMessage[], AwaitableMessage>(Transform);
        entry = new TransformBlock<AwaitableMessage, AwaitableMessage>(x =>
        {
            if (x == null) return null;
            // A message with null data has nothing to batch, so it is completed at once and turned
            // into null, which the links below route away from the batch.
            if (x.Data == null)
            {
                x.Complete();
                return null;
            }
            this.monitor.MessageAccepted(Info(x.Data));

            return x;
        });

        // LinkTo offers each output to links in the order they were made. Real messages go to the
        // batch, and nulls fall through to the NullTarget, so they do not stall the entry's
        // output.
        entry.LinkTo(batch, new DataflowLinkOptions { PropagateCompletion = true }, x => x != null);
        entry.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>());
        batch.LinkTo(exit, new DataflowLinkOptions { PropagateCompletion = true });
        exit.LinkTo(DataflowBlock.NullTarget<AwaitableMessage>());
        converter = new(exit, monitor, linkFactory, Info);
    }

    private AwaitableMessage Transform(AwaitableMessage[] message)
    {
        // The union holds an object array of the items. When the union completes, each item
        // message completes, and with it the task of every Send or HandleAsync caller in that
        // batch.
        return converter.Map(AwaitableMessage.Union(message));
    }

    public void TriggerBatch()
    {
        // Sends a partial batch on now. For example, 3 waiting items with a batchSize of 10 go out
        // as a 3-item array.
        batch.TriggerBatch();
    }

    public PipelineResult Send(T input)
    {
        AwaitableMessage message = new(input!);
        if (!entry.Post(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
        return new PipelineResult(message.Task);
    }
    public async Task HandleAsync(T input)
    {
        AwaitableMessage message = new(input!);
        if (!await entry.SendAsync(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
        await message.Task;
    }

    IDisposable IPipelineBlockTarget<T>.SetLink(Link<T> link)
    {
        if (link is null) throw new ArgumentNullException(nameof(link));
        return link.SetEndPartOfLink(entry);
    }

    public Task ShutDownAsync()
    {
        entry.Complete();
        // This is the entry's completion only, so it can finish before the batch and exit blocks
        // have drained.
        return entry.Completion;
    }

    public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<T[], TTarget> map, Predicate<T[]>? predicate = null)
    {
        return converter.LinkTo(target, map, predicate);
    }

    public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget[]> target, Predicate<T[]>? predicate = null) where TTarget : T
    {
        // Each batch is narrowed with OfType. For example, a batch of 5 with 2 TTarget items
        // reaches the target as a 2-item array.
        return LinkTo(target, x => x.OfType<TTarget>().ToArray(), predicate);
    }

    IDisposable IPipelineBlockSource<T[]>.LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<T[]>? predicate)
    {
        return converter.LinkTo(target, predicate);
    }
}
