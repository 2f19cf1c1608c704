/*
 * Builds TransformPipelineBlock instances that map one input to one output, from either an async
 * action or a synchronous one wrapped in a completed task. Missing options are replaced with a
 * default ExecutionDataflowBlockOptions, so the block always receives an options object.
 */
using DORSANEX.Core.Pipeline.Monitor;
using DORSANEX.Core.Pipeline.Blocks;
using System.Threading.Tasks;
using System;
using System.Threading.Tasks.Dataflow;

namespace DORSANEX.Core.Pipeline.Factory;

public class TransformPipelineBlockFactory
{
    private readonly IPipelineMonitor monitor;
    private readonly IPipelineLinkFactory linkFactory;

    public TransformPipelineBlock<TInput, TOutput> Build<TInput, TOutput>(string name, Func<TInput, Task<TOutput>> action, ExecutionDataflowBlockOptions options = null)
    {
        // Default Dataflow options process one message at a time, with unbounded capacity.
        return new TransformPipelineBlock<TInput, TOutput>(name, action, options ?? new ExecutionDataflowBlockOptions(), monitor, linkFactory);
    }
    public TransformPipelineBlock<TInput, TOutput> Build<TInput, TOutput>(string name, Func<TInput, TOutput> action, ExecutionDataflowBlockOptions options = null)
    {
        if (action is null) throw new ArgumentNullException(nameof(action));
        // Checking for null here reports a missing action at build time, because inside the
        // wrapping lambda it would surface only when the first message arrives.
        return Build<TInput, TOutput>(name, x => Task.FromResult(action.Invoke(x)),options);
    }

    public TransformPipelineBlockFactory(IPipelineMonitor monitor, IPipelineLinkFactory linkFactory)
    {
        this.monitor = monitor;
        this.linkFactory = linkFactory;
    }
}
