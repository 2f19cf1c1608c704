/*
 * Publishes two counters on the meter named dorsanex.host.audit, counting dropped and processed
 * audit events, each tagged with the queue name.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	public class AuditMetrics {
		private readonly Counter<long> queueEventDroppedCounter;
		private readonly Counter<long> queueEventProcessedCounter;

		public void QueueEventDropped(string queueName) {
			var tags = new TagList { { "queue", queueName } };
			// Adds one per dropped item; AuditAsyncQueue calls this from its channel's drop
			// callback.
			queueEventDroppedCounter.Add(1, tags);
		}
		public void QueueEventProcessed(string queueName, AuditPublishStatus status) {
			// The status tag is the lowercased enum name, so AuditPublishStatus.Failed is recorded
			// as failed.
			var tags = new TagList { { "queue", queueName }, { "status", status.ToString().ToLowerInvariant() } };
			queueEventProcessedCounter.Add(1, tags);
		}

		public AuditMetrics(IMeterFactory meterFactory) {
			var meter = meterFactory.Create("dorsanex.host.audit");
			queueEventDroppedCounter = meter.CreateCounter<long>("queue_event_dropped", description: "Audit events dropped because the queue reached its maximum size.");
			queueEventProcessedCounter = meter.CreateCounter<long>("queue_event_processed", description: "Audit events processed by the queue grouped by publish status.");
		}
	}
}
