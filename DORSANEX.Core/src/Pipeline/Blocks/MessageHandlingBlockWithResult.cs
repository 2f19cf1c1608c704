/*
 * Adapts a result-returning IMessageHandler into a transform block: each message runs HandleAsync
 * on a THandler inside the executor's scope.
 */
namespace DORSANEX.Core.Pipeline.Blocks;

using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Pipeline.Monitor;

public class MessageHandlingBlockWithResult<THandler, TMessage, TResult> : TransformPipelineBlock<TMessage, TResult> where THandler : IMessageHandler<TMessage, TResult>
{
    private static Task<TResult?> MessageHandlerAsync(TMessage message, IInScopeExecutor<THandler> executor)
    {
        // The read variant passes the handler's result back, and it becomes the block's output.
        return executor.ExecuteReadAsync(handler => handler.HandleAsync(message));
    }

    private static Func<TMessage, Task<TResult?>> Build(IInScopeExecutor<THandler> executor)
    {
        if (executor == null)
            throw new ArgumentNullException(nameof(executor));

        return x => MessageHandlerAsync(x, executor);
    }

    /// <summary>
    /// Names the block after the handler type; the second constructor takes an explicit name and an
    /// optional group instead.
    /// </summary>
    internal MessageHandlingBlockWithResult(IInScopeExecutor<THandler> executor, IPipelineMonitor monitor, IPipelineLinkFactory linkFactory) : base(typeof(THandler).Name, Build(executor), new(), monitor, linkFactory)
    {
    }

    internal MessageHandlingBlockWithResult(string name, IInScopeExecutor<THandler> executor, IPipelineMonitor monitor, IPipelineLinkFactory linkFactory, string? group = null) : base(name, Build(executor), new(), monitor, linkFactory, group)
    {
    }
}
