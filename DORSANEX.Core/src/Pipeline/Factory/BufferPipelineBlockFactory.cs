/*
 * Builds named BufferPipelineBlock instances. Each one gets the monitor and link factory received
 * at construction, so all blocks from one factory share them.
 */
using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Monitor;

namespace DORSANEX.Core.Pipeline.Factory
{
	public class BufferPipelineBlockFactory
	{
		private readonly IPipelineMonitor monitor;
		private readonly IPipelineLinkFactory linkFactory;

		public BufferPipelineBlock<TInput> Build<TInput>(string name)
			=> new BufferPipelineBlock<TInput>(name, monitor, linkFactory);

		public BufferPipelineBlockFactory(IPipelineMonitor monitor, IPipelineLinkFactory linkFactory)
		{
			this.monitor = monitor;
			this.linkFactory = linkFactory;
		}
	}
}
