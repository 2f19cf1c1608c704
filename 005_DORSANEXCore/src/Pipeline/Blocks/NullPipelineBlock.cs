namespace DORSANEX.Core.Pipeline.Blocks;

using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

/// <summary>
/// Accepts messages and completes each one at once with no error, doing nothing with the payload.
/// </summary>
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
        entry.Post(msg);

        // Post returns false when the block is shut down; the message is then never completed and
        // its task stays pending.
        return new PipelineResult(msg.Task);
    }

    public Task HandleAsync(TInput input)
    {
        var msg = new AwaitableMessage(input);
        // Completes only after the message is both accepted and completed.
        return Task.WhenAll(entry.SendAsync(msg), msg.Task);
    }

    public IDisposable SetLink(Link<TInput> link)
    {
        return link.SetEndPartOfLink(entry);
    }

    public Task ShutDownAsync()
    {
        entry.Complete();
        return entry.Completion;
    }
}
