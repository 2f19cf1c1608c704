/*
 * Base for composite blocks that only take input. Sending, handling, incoming links and shutdown
 * are all forwarded to the Entry block that the subclass provides.
 */
using System;
using System.Threading.Tasks;


namespace DORSANEX.Core.Pipeline.Blocks;

public abstract class BasePipelineBlock<TInput> : IPipelineBlockTarget<TInput>, IPipelineEntryPoint
{
    protected abstract IPipelineBlockTarget<TInput> Entry { get; }

    public PipelineResult Send(TInput input)
    {
        return Entry.Send(input);
    }
    public Task HandleAsync(TInput input)
    {
        return Entry.HandleAsync(input);
    }

    IDisposable IPipelineBlockTarget<TInput>.SetLink(Link<TInput> link)
    {
        return Entry.SetLink(link);
    }

    public virtual Task ShutDownAsync()
    {
        return Entry.ShutDownAsync();
    }
}
