/*
 * Builds the host's pipeline setup from injected block factories. Each Build call creates a
 * server-events block and a client-events block, links the server block into the client block, and
 * registers both as entry points of a new setup. The constructor only stores the options,
 * factories, event source and time provider, which Build passes on to the two blocks.
 */
using DORSANEX.Adapter.Core.EventHandlers.SubProgram;
using DORSANEX.Adapter.Core.EventLogging;
using DORSANEX.Adapter.Core.EventSourcing;
using DORSANEX.Core.Pipeline;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Services;
using DORSANEX.Core.Tests.Core.Pipeline;
using System;

namespace DORSANEX.Adapter.Core.Pipeline;

public class HostPipelineFactory: IPipelineSetupFactory
{
    private readonly HostPipelineOptions options;
    private readonly PipelineMessageBlockFactory message;
    private readonly TransformPipelineBlockFactory transform;
    private readonly BroadcastPipelineBlockFactory broadcast;
    private readonly TransactionPipelineBlockFactory transaction;
    private readonly BufferPipelineBlockFactory buffer;
    private readonly TransformManyPipelineBlockFactory transformMany;
    private readonly SplittedPilelineBlockFactory split;
    private readonly ActionPipelineBlockFactory action;
    private readonly EventSource eventSource;
    private readonly IDateTimeOffsetProvider timeProvider;

    /// <summary>
    /// Static default queue options built from the values 100 and one second. Build does not use
    /// them.
    /// </summary>
    public static readonly CumulativeQueueBlockOptions DefaultQueueOptions = new(100, TimeSpan.FromSeconds(1));

    public IPipelineSetup Build()
    {
        // Every call creates new block instances, so nothing is shared between two setups built by
        // the same factory.
        var serverEvents = new ServerEventsPipelineBlock(options, message, transformMany);
        var clientEvents = new ClientEventsPipelineBlock(options, message, broadcast, transform, buffer, transaction, split, action, eventSource, timeProvider);

        // The link is made before the setup is built, so output of the server-events block flows
        // into the client-events block.
        serverEvents.LinkTo(clientEvents);

        // Both blocks are registered as entry points, not only the server block, so the
        // client-events block can also take input directly.
        return new PipelineSetupBuilder()
            .WithEntryPoint(serverEvents)
            .WithEntryPoint(clientEvents)
            .Build();
    }

    public HostPipelineFactory(HostPipelineOptions options, PipelineMessageBlockFactory message, TransformPipelineBlockFactory transform,
        BroadcastPipelineBlockFactory broadcast, TransactionPipelineBlockFactory transaction, BufferPipelineBlockFactory buffer, TransformManyPipelineBlockFactory transformMany,
        SplittedPilelineBlockFactory split, ActionPipelineBlockFactory action, EventSource eventSource, IDateTimeOffsetProvider timeProvider)
    {
        this.options = options;
        this.message = message;
        this.transform = transform;
        this.broadcast = broadcast;
        this.transaction = transaction;
        this.buffer = buffer;
        this.transformMany = transformMany;
        this.split = split;
        this.action = action;
        this.eventSource = eventSource;
        this.timeProvider = timeProvider;
    }
}
