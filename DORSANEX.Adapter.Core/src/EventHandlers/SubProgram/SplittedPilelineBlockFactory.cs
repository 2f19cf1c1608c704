/*
 * Creates SplittedPilelineBlock instances that share one monitor and one transform factory; each
 * Build call registers the block name as a monitor group, then passes the key selector, the
 * per-key block builder and the transform factory to the new block.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.SubProgram;

using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Pipeline.Monitor;

public class SplittedPilelineBlockFactory
{
    private readonly IPipelineMonitor monitor;
    /// <summary>
    /// Passed unchanged to every block this factory builds.
    /// </summary>
    private readonly TransformPipelineBlockFactory transform;

    public SplittedPilelineBlockFactory(
        IPipelineMonitor monitor,
        TransformPipelineBlockFactory transform)
    {
        this.monitor = monitor;
        this.transform = transform;
    }

    /// <summary>
    /// Registers the name as a block group in the monitor before the block is built.
    /// </summary>
    public SplittedPilelineBlock<TMessage, TKey> Build<TMessage, TKey>(string name, Func<TMessage, TKey> keyBuilder, Func<TKey, IPipelineBlockTarget<TMessage>> builder)
    {
        this.monitor.RegisterBlockGroup(name);
        return new SplittedPilelineBlock<TMessage, TKey>(name, keyBuilder, builder, this.transform);
    }
}
