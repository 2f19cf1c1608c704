/*
 * Builds TransformManyPipelineBlock instances that turn one input into an array of outputs. The
 * synchronous overload wraps its action in an already completed task, and the single-type overload
 * builds a block that splits an input array into its elements.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks.Dataflow;
using System.Threading.Tasks;
using DORSANEX.Core.Pipeline.Monitor;
using DORSANEX.Core.Pipeline.Blocks;

namespace DORSANEX.Core.Pipeline.Factory;

public class TransformManyPipelineBlockFactory
{
    private readonly IPipelineMonitor monitor;
    private readonly IPipelineLinkFactory linkFactory;

    public TransformManyPipelineBlock<TInput, TOutput> Build<TInput, TOutput>(string name, Func<TInput, Task<TOutput[]>> action)
    {
        return new TransformManyPipelineBlock<TInput, TOutput>(name, action, monitor, linkFactory);
    }
    public TransformManyPipelineBlock<TInput, TOutput> Build<TInput, TOutput>(string name, Func<TInput, TOutput[]> action)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        // Task.FromResult runs only after the action returns, so an exception from the action is
        // thrown inside the lambda instead of being stored in a task.
        return Build<TInput, TOutput>(name, x => Task.FromResult(action.Invoke(x)));
    }

    public TransformManyPipelineBlock<TInput[], TInput> Build<TInput>(string name)
    {
        // This is an identity mapping. For example, an int array {1, 2, 3} yields three separate
        // int outputs.
        return Build<TInput[], TInput>(name, x => Task.FromResult(x));
    }

    public TransformManyPipelineBlockFactory(IPipelineMonitor monitor, IPipelineLinkFactory linkFactory)
    {
        this.monitor = monitor;
        this.linkFactory = linkFactory;
    }
}
