/*
 * Base for composite blocks made of an inner entry block and an inner exit block. Sending,
 * handling, incoming links and shutdown go to Entry, while outgoing links are made from Exit.
 * Subclasses supply both properties, and ShutDownAsync is virtual so a subclass can also wait on
 * later stages.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;


namespace DORSANEX.Core.Pipeline.Blocks;

public abstract class BasePipelineBlock<TInput, TOutput> : IPipelineBlockSource<TOutput>, IPipelineEntryPoint, IPipelineBlockTarget<TInput>
{
    protected abstract IPipelineBlockTarget<TInput> Entry { get; }
    protected abstract IPipelineBlockSource<TOutput> Exit { get; }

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
        // Only the entry is completed, and its completion task is returned. Whether the exit
        // finishes too depends on how the subclass connects the two.
        return Entry.ShutDownAsync();
    }

    public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Func<TOutput, TTarget> map, Predicate<TOutput>? predicate = null)
    {
        return Exit.LinkTo(target, map, predicate);
    }

    public IDisposable LinkTo<TTarget>(IPipelineBlockTarget<TTarget> target, Predicate<TOutput>? predicate = null) where TTarget : TOutput
    {
        return Exit.LinkTo(target, predicate);
    }
}
