/*
 * Builds CumulativeQueueBlock instances for any message type, giving each one the monitor and link
 * factory received at construction plus the caller's name and options.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Monitor;


namespace DORSANEX.Core.Pipeline.Factory;

public class CumulativeQueueBlockFactory
{
    private readonly IPipelineMonitor monitor;
    private readonly IPipelineLinkFactory linkFactory;

    public CumulativeQueueBlock<TMessage> Build<TMessage>(string name, CumulativeQueueBlockOptions options)
    {
        return new CumulativeQueueBlock<TMessage>(name, monitor, linkFactory, options);
    }

    public CumulativeQueueBlockFactory(IPipelineMonitor monitor, IPipelineLinkFactory linkFactory)
    {
        this.monitor = monitor;
        this.linkFactory = linkFactory;
    }
}
