/*
 * Builds ActionPipelineBlock instances that all report to the one monitor given at construction.
 * The synchronous overload wraps its action in an asynchronous delegate that runs the action and
 * then returns a completed task. A null options argument becomes a fresh default
 * ExecutionDataflowBlockOptions.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Monitor;

namespace DORSANEX.Core.Pipeline.Factory
{
	public class ActionPipelineBlockFactory
	{
		private readonly IPipelineMonitor monitor;

		public ActionPipelineBlock<TInput> Build<TInput>(string name, Func<TInput, Task> action, ExecutionDataflowBlockOptions options = null)
			=> new ActionPipelineBlock<TInput>(name, action, monitor, options ?? new ExecutionDataflowBlockOptions());

		public ActionPipelineBlock<TInput> Build<TInput>(string name, Action<TInput> action, ExecutionDataflowBlockOptions options = null)
			=> Build<TInput>(
				name,
				x =>
				{
					action(x);
					return Task.CompletedTask;
				},
				options ?? new ExecutionDataflowBlockOptions()
			);

		public ActionPipelineBlockFactory(IPipelineMonitor monitor)
			=> this.monitor = monitor;
	}
}
