/*
 * Wraps a Dataflow ActionBlock so that each input runs a caller-supplied async action, and the
 * monitor is told when a message is accepted, processed or fails. Each input is packed into an
 * AwaitableMessage whose task ExecuteAsync completes, so a caller waits for its own message rather
 * than for the whole block. ShutDownAsync stops intake and returns the block's completion.
 */
using DORSANEX.Core.Pipeline.Monitor;

using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Blocks;

public class ActionPipelineBlock<TInput> : PipelineBlock, IPipelineBlockTarget<TInput>, IPipelineEntryPoint
{
    private readonly ActionBlock<AwaitableMessage> block;
    private readonly IPipelineMonitor monitor;

    internal ActionPipelineBlock(string name, Func<TInput, Task> action, IPipelineMonitor monitor, ExecutionDataflowBlockOptions? options = null) : base(name)
    {
        this.monitor = monitor ?? throw new ArgumentNullException (nameof (monitor));
        if (action is null) throw new ArgumentNullException(nameof(action));
        // Both branches wrap the same action. The second only passes the caller's options, such as
        // parallelism or bounded capacity, to the ActionBlock.
        block = options == null ? new ActionBlock<AwaitableMessage>(x => ExecuteAsync(x, action)) : new ActionBlock<AwaitableMessage>(x => ExecuteAsync(x, action), options);
    }

    private async Task ExecuteAsync(AwaitableMessage input, Func<TInput, Task> action)
    {
        try
        {
            monitor.MessageAccepted(Info(input.Data));
            // The cast assumes Data holds a TInput. A failed cast lands in the catch like any
            // other error from the action.
            await action.Invoke((TInput)input.Data);
            monitor.MessageProcessed(Info(input.Data));
            input.Complete();
        }
        catch (Exception ex)
        {
            monitor.MessageRaisedException(Info(input.Data), ex);
            // The exception goes to the message's task instead of being rethrown, so one failing
            // message does not fault the ActionBlock and later messages still run.
            input.Complete(ex);
        }
    }
    public PipelineResult Send(TInput input)
    {
        AwaitableMessage message = new(input!);
        // A refused message, for example after shutdown, completes the returned task with an
        // exception.
        if (!block.Post(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
        return new PipelineResult(message.Task);
    }
    public async Task HandleAsync(TInput input)
    {
        AwaitableMessage message = new(input!);
        // Unlike Post in Send, SendAsync waits for room when the block is bounded. The await that
        // follows then waits until the action for this message has finished.
        if (!await block.SendAsync(message)) message.Complete(new InvalidOperationException("The message was declined by the block."));
        await message.Task;
    }
    public Task ShutDownAsync()
    {
        block.Complete();
        return block.Completion;
    }

    IDisposable IPipelineBlockTarget<TInput>.SetLink(Link<TInput> link)
    {
        if (link == null) throw new ArgumentNullException(nameof(link));
        // The inner ActionBlock is handed to the link as its end part, and the IDisposable
        // returned comes from the link.
        return link.SetEndPartOfLink(block);
    }
}
