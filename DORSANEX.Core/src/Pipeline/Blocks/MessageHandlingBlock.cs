/*
 * Adapts an IMessageHandler into an action block: each message is handled by a THandler run
 * through the in-scope executor, and the block is named after the handler type.
 */
namespace DORSANEX.Core.Pipeline.Blocks;

using System;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Pipeline.Monitor;

public class MessageHandlingBlock<THandler, TMessage> : ActionPipelineBlock<TMessage> where THandler : IMessageHandler<TMessage>
{
    private static Task MessageHandlerAsync(TMessage message, IInScopeExecutor<THandler> executor)
    {
        return executor.ExecuteAsync(x => x.HandleAsync(message));
    }

    private static Func<TMessage, Task> Build(IInScopeExecutor<THandler> executor)
    {
        // Checked here because Build runs as a base constructor argument, before any constructor
        // body.
        if (executor == null)
            throw new ArgumentNullException(nameof(executor));

        return x => MessageHandlerAsync(x, executor);
    }

    internal MessageHandlingBlock(IInScopeExecutor<THandler> scopeFactory, IPipelineMonitor monitor) : base(typeof(THandler).Name, Build(scopeFactory), monitor)
    {
    }
}
