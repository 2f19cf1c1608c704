/*
 * Sends magazine events to a single message block handled by MagazinePlaceEventHandler. The block
 * is built once in the constructor and has only an entry.
 */
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventHandlers.MagazinePlace;

namespace DORSANEX.Adapter.Core.Pipeline;

public class MagazinePipelineBlock : BasePipelineBlock<MagazineEventInfo>
{
    protected override IPipelineBlockTarget<MagazineEventInfo> Entry { get; }

    public MagazinePipelineBlock(PipelineMessageBlockFactory messageBlockFactory)
    {
        Entry = messageBlockFactory.ForMessage<MagazineEventInfo>()
            .Use<MagazinePlaceEventHandler>();
    }
}
