/*
 * Sends magazine place events to a single message block handled by MagazinePlaceEventHandler, the
 * same handler type the magazine block uses. The block has only an entry.
 */
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Core.EventHandlers.MagazinePlace;

namespace DORSANEX.Adapter.Core.Pipeline;

public class MagazinePlacePipelineBlock : BasePipelineBlock<MagazinePlaceEventInfo>
{
    protected override IPipelineBlockTarget<MagazinePlaceEventInfo> Entry { get; }

    public MagazinePlacePipelineBlock(PipelineMessageBlockFactory messageBlockFactory)
    {
        Entry = messageBlockFactory.ForMessage<MagazinePlaceEventInfo>()
            .Use<MagazinePlaceEventHandler>();
    }
}
