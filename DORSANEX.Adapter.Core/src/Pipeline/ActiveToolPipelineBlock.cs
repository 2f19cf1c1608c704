/*
 * Routes each ActiveToolEventInfo that enters this block to ActiveToolEventHandler, through one
 * message block built in the constructor and exposed as the base class's Entry.
 */
using DORSANEX.Adapter.Core.EventHandlers.ActiveTool;
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core.Pipeline
{
    public class ActiveToolPipelineBlock: BasePipelineBlock<ActiveToolEventInfo>
    {
        protected override IPipelineBlockTarget<ActiveToolEventInfo> Entry { get; }

        public ActiveToolPipelineBlock(PipelineMessageBlockFactory messageBlockFactory)
        {
            Entry = messageBlockFactory.ForMessage<ActiveToolEventInfo>().Use<ActiveToolEventHandler>();
        }
    }
}
