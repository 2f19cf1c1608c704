/*
 * Acts as a sink: each accepted message is completed with no result and its input is dropped, so
 * callers only wait for the block to process it.
 */
namespace DORSANEX.Core.Pipeline.Blocks;

using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

public class NullPipelineBlock<TInput> : IPipelineBlockTarget<TInput>, IPipelineEntryPoint
{
    private readonly ActionBlock<AwaitableMessage> entry;

    public NullPipelineBlock()
    {
        entry = new ActionBlock<AwaitableMessage>(x => x.Complete(null));
    }

    public PipelineResult Send(TInput input)
    {
        var msg = new AwaitableMessage(input);
        // Post returns false when the block is shut down; the message's task then fails.
        if (!entry.Post(msg)) msg.Complete(new InvalidOperationException("The message was declined by the block."));

        return new PipelineResult(msg.Task);
    }

    public async Task HandleAsync(TInput input)
    {
        var msg = new AwaitableMessage(input);
        // Unlike Send, this waits both for the block to accept the message and for the message to
        // complete.
        if (!await entry.SendAsync(msg)) msg.Complete(new InvalidOperationException("The message was declined by the block."));
        await msg.Task;
    }

    public IDisposable SetLink(Link<TInput> link)
    {
        return link.SetEndPartOfLink(entry);
    }

    public Task ShutDownAsync()
    {
        // After this, Send and HandleAsync see their messages declined, and those messages' tasks
        // fail.
        entry.Complete();
        return entry.Completion;
    }
}
