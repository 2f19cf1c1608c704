/*
 * Buffers audit items in a bounded channel and has five background tasks hand them to the supplied
 * handler, recording each outcome in AuditMetrics. Push never blocks: once 1000 items are waiting,
 * the oldest is dropped and counted. Because five readers run at once, items can be handled out of
 * order. DisposeAsync stops intake and waits a bounded time for the backlog to drain.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	internal class AuditAsyncQueue<T> : IAsyncDisposable {
		private const int MaxQueueSize = 1000;
		private const int MaxDegreeOfParallelism = 5;

		private static readonly TimeSpan ShutdownTimeout = TimeSpan.FromSeconds(5);

		private readonly Func<T, CancellationToken, Task<AuditPublishStatus>> handler;
		private readonly ILogger logger;
		private readonly string queueName;
		private readonly AuditMetrics metrics;

		private readonly Channel<T> eventsChannel;
		private readonly Task[] publishers;
		private readonly CancellationTokenSource cancellationTokenSource = new();

		public AuditAsyncQueue(string queueName, Func<T, CancellationToken, Task<AuditPublishStatus>> handler, AuditMetrics metrics, ILogger logger) {
			this.queueName=queueName;
			this.handler = handler;
			this.metrics = metrics;
			this.logger = logger;

			// DropOldest keeps writes from failing while the buffer is full, and each evicted item
			// is passed to OnEventDropped.
			eventsChannel = Channel.CreateBounded<T>(new BoundedChannelOptions(MaxQueueSize) {
				FullMode = BoundedChannelFullMode.DropOldest,
				SingleReader = false,
				SingleWriter = false
			}, OnEventDropped);
			publishers = new Task[MaxDegreeOfParallelism];
			for (var i = 0; i < publishers.Length; i++) {
				// The readers are started here, so the queue begins draining as soon as it is
				// constructed.
				publishers[i] = Task.Run(PublishQueuedEventsAsync);
			}
		}

		private async Task PublishQueuedEventsAsync() {
			var cancellationToken = cancellationTokenSource.Token;
			try {
				await foreach (var item in eventsChannel.Reader.ReadAllAsync(cancellationToken)) {
					try {
						var status = await handler(item, cancellationToken);
						metrics.QueueEventProcessed(queueName, status);
					}
					catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) {
						break;
					}
					catch (Exception e) {
						metrics.QueueEventProcessed(queueName, AuditPublishStatus.Failed);
						logger.LogWarning(e, "Error publishing audit event");
					}
				}
			}
			catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) {
				// normal shutdown
			}
		}

		private void OnEventDropped(T item)
		{
			metrics.QueueEventDropped(queueName);
			logger.LogDebug("Audit queue {QueueName} dropped an event because max queue size {MaxQueueSize} was exceeded.", queueName, MaxQueueSize);
		}

		public void Push(T item) {
			if (item is null) {
				return;
			}
			// Once DisposeAsync has completed the writer, TryWrite returns false and the item is
			// discarded without a metric.
			eventsChannel.Writer.TryWrite(item);
		}

		public async ValueTask DisposeAsync() {
			try {
				eventsChannel.Writer.TryComplete();
				var publishTask = Task.WhenAll(publishers);
				// Waits up to 5 seconds for the readers to empty the channel. On timeout the token
				// is cancelled to stop them, and the method returns without awaiting them.
				if (await Task.WhenAny(publishTask, Task.Delay(ShutdownTimeout)) != publishTask) {
					logger.LogWarning("Audit queue did not stop within {Timeout}. Pending audit events will be dropped.", ShutdownTimeout);
					await cancellationTokenSource.CancelAsync();
					return;
				}
				await publishTask;
			}
			catch (OperationCanceledException) when (cancellationTokenSource.IsCancellationRequested) {
				// normal shutdown
			}
			catch (Exception e) {
				logger.LogWarning(e, "Error stopping audit queue");
			}
			finally {
				cancellationTokenSource.Dispose();
			}
		}
	}
}
