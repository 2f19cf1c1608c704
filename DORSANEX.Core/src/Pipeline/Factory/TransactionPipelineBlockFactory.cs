/*
 * Builds TransactionPipelineBlock instances, handing each the same scope executor and monitor
 * together with the transform, transform-many and cumulative-queue factories, plus the caller's
 * name and options.
 */
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Monitor;
using DORSANEX.Core.DependencyInjection;
using System;

namespace DORSANEX.Core.Pipeline.Factory;

public class TransactionPipelineBlockFactory
{
    private readonly IInScopeExecutor<IServiceProvider> executor;
    private readonly IPipelineMonitor monitor;
    private readonly TransformPipelineBlockFactory transform;
    private readonly TransformManyPipelineBlockFactory transformMany;
    private readonly CumulativeQueueBlockFactory cumulativeQueue;

    public TransactionPipelineBlock Build(string name, CumulativeQueueBlockOptions options)
    {
        // The argument order differs from this factory's constructor: transformMany and
        // cumulativeQueue come before transform.
        return new TransactionPipelineBlock(name, transformMany, cumulativeQueue,
            transform, monitor, executor, options);
    }

    public TransactionPipelineBlockFactory(IInScopeExecutor<IServiceProvider> executor, IPipelineMonitor monitor,
        TransformPipelineBlockFactory transform, TransformManyPipelineBlockFactory transformMany,
        CumulativeQueueBlockFactory cumulativeQueue)
    {
        this.executor = executor;
        this.monitor = monitor;
        this.transform = transform;
        this.transformMany = transformMany;
        this.cumulativeQueue = cumulativeQueue;
    }
}
