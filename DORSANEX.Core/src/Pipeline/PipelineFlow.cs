/*
 * Routes messages into a pipeline through one buffer block that is linked to each entry point of
 * the setup. HandleAsync and Send both check that the pipeline is not shut down, tell the entry
 * monitor a message was accepted, push it into the buffer and report it processed once handling
 * ends. ShutDownAsync cancels the token source, so later sends throw, and it shuts down the buffer
 * and every entry point together.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

using DORSANEX.Core.Pipeline.Blocks;
using DORSANEX.Core.Pipeline.Factory;
using DORSANEX.Core.Pipeline.Monitor;

namespace DORSANEX.Core.Pipeline
{
	public class PipelineFlow : IPipeline
	{
		private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();

		private readonly IPipelineSetup setup;
		private readonly IPipelineEntryMonitor entryMonitor;

		private readonly BufferPipelineBlock<object> entry;

		public PipelineFlow(IPipelineMonitor monitor, IPipelineSetupFactory setupFactory, IPipelineEntryMonitor entryMonitor, BufferPipelineBlockFactory bufferFactory)
		{
			ArgumentNullException.ThrowIfNull(monitor, nameof(monitor));
			ArgumentNullException.ThrowIfNull(setupFactory, nameof(setupFactory));
			ArgumentNullException.ThrowIfNull(entryMonitor, nameof(entryMonitor));
			ArgumentNullException.ThrowIfNull(bufferFactory, nameof(bufferFactory));

			this.setup = setupFactory.Build();
			this.entryMonitor = entryMonitor;

			entry = bufferFactory.Build<object>("Pipeline entry");

			foreach (var (entryPointMessageType, pipelineBlock) in setup.EntryPoints) {
				// A message reaches an entry point when its runtime type equals the registered
				// type or derives from or implements it; with an entry registered for Animal, a
				// Dog message matches.
				entry.LinkTo(pipelineBlock, message => message.GetType() == entryPointMessageType || entryPointMessageType.IsAssignableFrom(message.GetType()));
			}

			monitor.CompleteSetup();
		}

		public Task ShutDownAsync()
			=> Task.WhenAll(
				new[]
				{
					tokenSource.CancelAsync(),
					entry.ShutDownAsync()
				}.Concat(
					from pipelineBlock in setup.EntryPoints.Values
					select pipelineBlock.ShutDownAsync()
				)
			);

		public async Task HandleAsync<TMessage>(TMessage message)
		{
			EnsureNotShutDown();
			entryMonitor.MessageAccepted();

			await entry.HandleAsync(message);

			entryMonitor.MessageProcessed();
		}

		public void Send<TMessage>(TMessage message)
		{
			EnsureNotShutDown();
			entryMonitor.MessageAccepted();

			// ContinueWith runs whether Completion succeeds, faults or is cancelled, so the
			// processed notice is sent in each case, while Send returns without waiting.
			entry.Send(message).Completion.ContinueWith(t => entryMonitor.MessageProcessed());
		}

		private void EnsureNotShutDown()
		{
			if (tokenSource.IsCancellationRequested)
				throw new InvalidOperationException("Pipeline is shut down");
		}
	}
}
