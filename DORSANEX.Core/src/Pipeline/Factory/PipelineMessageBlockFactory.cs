/*
 * Fluent entry point for building handler blocks. ForMessage fixes the message type; then either
 * Use picks a handler for a block without output, or WithResult fixes a result type and its Use
 * picks a handler for a block that produces results. Each step passes its monitor, service
 * provider and link factory on to the next. Blocks do not receive handlers directly; each gets an
 * IInScopeExecutor for its handler type from the service provider.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Pipeline.Monitor;

using Microsoft.Extensions.DependencyInjection;

using System;

namespace DORSANEX.Core.Pipeline.Factory;

/// <summary>Factory for creating <see cref="IPipelineBlock"/> and derivatives.</summary>
public class PipelineMessageBlockFactory
{
    private readonly IPipelineMonitor monitor;
    private readonly IServiceProvider serviceProvider;
    private readonly IPipelineLinkFactory linkFactory;

    /// <summary>
    /// Returns a new start object on each call, holding only the three dependencies.
    /// </summary>
    public PipelineMessageBlockFactoryStart<TMessage> ForMessage<TMessage>()
    {
        return new PipelineMessageBlockFactoryStart<TMessage>(monitor, serviceProvider, linkFactory);
    }

    public PipelineMessageBlockFactory(IPipelineMonitor monitor, IServiceProvider serviceProvider, IPipelineLinkFactory linkFactory)
    {
        this.monitor = monitor;
        this.serviceProvider = serviceProvider;
        this.linkFactory = linkFactory;
    }
}

public class PipelineMessageBlockFactoryStart<TMessage>
{
    private readonly IPipelineMonitor monitor;
    private readonly IServiceProvider serviceProvider;
    private readonly IPipelineLinkFactory linkFactory;

    public MessageHandlingBlock<THandler, TMessage> Use<THandler>()
        where THandler : IMessageHandler<TMessage>
    {
        // GetRequiredService throws when no IInScopeExecutor for THandler is registered, so a
        // missing registration fails when the block is built rather than on the first message.
        return new MessageHandlingBlock<THandler, TMessage>(serviceProvider.GetRequiredService<IInScopeExecutor<THandler>>(), monitor);
    }

    public PipelineMessageBlockWithResultFactory<TMessage, TResult> WithResult<TResult>()
    {
        return new PipelineMessageBlockWithResultFactory<TMessage, TResult>(monitor, serviceProvider, linkFactory);
    }

    public PipelineMessageBlockFactoryStart(IPipelineMonitor monitor, IServiceProvider serviceProvider, IPipelineLinkFactory linkFactory)
    {
        this.monitor = monitor;
        this.serviceProvider = serviceProvider;
        this.linkFactory = linkFactory;
    }
}

public class PipelineMessageBlockWithResultFactory<TMessage, TResult>
{
    private readonly IPipelineMonitor monitor;
    private readonly IServiceProvider serviceProvider;
    private readonly IPipelineLinkFactory linkFactory;

    public MessageHandlingBlockWithResult<THandler, TMessage, TResult> Use<THandler>()
        where THandler : class, IMessageHandler<TMessage, TResult>
    {
        return new MessageHandlingBlockWithResult<THandler, TMessage, TResult>(serviceProvider.GetRequiredService<IInScopeExecutor<THandler>>(), monitor, linkFactory);
    }

    /// <summary>
    /// Passes the name and optional group to the block. The overload above leaves naming to the
    /// block's own constructor.
    /// </summary>
    public MessageHandlingBlockWithResult<THandler, TMessage, TResult> Use<THandler>(string name, string? group = null)
        where THandler : class, IMessageHandler<TMessage, TResult>
    {
        return new MessageHandlingBlockWithResult<THandler, TMessage, TResult>(name,
            serviceProvider.GetRequiredService<IInScopeExecutor<THandler>>(), monitor, linkFactory, group);
    }

    public PipelineMessageBlockWithResultFactory(IPipelineMonitor monitor, IServiceProvider serviceProvider, IPipelineLinkFactory linkFactory)
    {
        this.monitor = monitor;
        this.serviceProvider = serviceProvider;
        this.linkFactory = linkFactory;
    }
}
