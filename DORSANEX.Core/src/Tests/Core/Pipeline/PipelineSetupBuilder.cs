/*
 * Starts a pipeline setup. WithEntryPoint wraps a typed target in an entry point that accepts
 * object messages and returns a PipelineSetupBuilderEnd holding it under the message type. Each
 * entry point feeds its inputs, wrapped as AwaitableMessage, into a transform block that casts the
 * data to TMessage, so a message of another type fails there.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

using DORSANEX.Core.Pipeline;
using DORSANEX.Core.Pipeline.Blocks;

namespace DORSANEX.Core.Tests.Core.Pipeline
{
	public class PipelineSetupBuilder
	{
		public virtual PipelineSetupBuilderEnd WithEntryPoint<TMessage>(IPipelineBlockTarget<TMessage> entry)
		{
			if (entry == null)
				throw new ArgumentNullException(nameof(entry));

			var endPoint = new PipelineEntryPoint<TMessage>(entry);

			return new PipelineSetupBuilderEnd(typeof(TMessage), endPoint);
		}

		protected class PipelineEntryPoint<TMessage> : IPipelineBlockTarget<object>, IPipelineEntryPoint
		{
			private readonly TransformBlock<AwaitableMessage, AwaitableMessage> convert;
			private readonly IPipelineBlockTarget<TMessage> entry;

			public PipelineEntryPoint(IPipelineBlockTarget<TMessage> entry)
			{
				convert = new TransformBlock<AwaitableMessage, AwaitableMessage>(x => x.Continue((TMessage)x.Data));
				entry.SetLink(new Link<TMessage>(convert));
				this.entry = entry;
			}

			public PipelineResult Send(object input)
			{
				var awaitable = new AwaitableMessage(input);

				convert.Post(awaitable);

				return new PipelineResult(awaitable.Task);
			}

			public Task HandleAsync(object input)
			{
				var awaitable = new AwaitableMessage(input);
				// Completes only when the transform block has accepted the message and the
				// awaitable's task has finished.
				return Task.WhenAll(convert.SendAsync(awaitable), awaitable.Task);
			}

			public IDisposable SetLink(Link<object> link)
			{
				if (link == null)
					throw new ArgumentNullException(nameof(link));

				return link.SetEndPartOfLink(convert);
			}

			public Task ShutDownAsync()
			{
				// Complete stops new input; the transform block's completion is then awaited
				// together with the typed entry's shutdown.
				convert.Complete();
				return Task.WhenAll(convert.Completion, entry.ShutDownAsync());
			}
		}
	}
}
