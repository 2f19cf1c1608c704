/*
 * Builds BroadcastPipelineBlock instances that share one monitor and one link factory. The
 * overload without a clone function passes the identity x => x, so every receiver of a broadcast
 * message gets the same instance rather than a copy.
 */
using System;

using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Monitor;

namespace DORSANEX.Core.Pipeline.Factory
{
	public class BroadcastPipelineBlockFactory
	{
		private readonly IPipelineMonitor monitor;
		private readonly IPipelineLinkFactory linkFactory;

		public BroadcastPipelineBlock<TInput> Build<TInput>(string name, Func<TInput, TInput> cloneFunction)
			=> new BroadcastPipelineBlock<TInput>(name, cloneFunction, monitor, linkFactory);

		public BroadcastPipelineBlock<TInput> Build<TInput>(string name)
			=> Build<TInput>(name, x => x);

		public BroadcastPipelineBlockFactory(IPipelineMonitor monitor, IPipelineLinkFactory linkFactory)
		{
			this.monitor = monitor;
			this.linkFactory = linkFactory;
		}
	}
}
