/*
 * Accepts user action, user session and security audit records without waiting, placing each kind
 * in its own AuditAsyncQueue whose workers forward it to the matching IAuditAdapter. Publishing
 * failures never reach callers: each LogAsync overload turns an exception into a Failed status and
 * a throttled warning. Disposal shuts the three queues down one after another.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	public class AuditService : IAuditService, IAsyncDisposable {
		private readonly Stopwatch timeSinceLastLog = new();
		/// <summary>
		/// Minimum gap between two logged publishing warnings.
		/// </summary>
		private readonly TimeSpan maxFrequency = TimeSpan.FromSeconds(30);

		private readonly IAuditAdapter<global::DORSANEX.Audit.Common.Models.UserActionModel> userActionAuditProvider;
		private readonly IAuditAdapter<global::DORSANEX.Audit.Common.Models.UserSessionRecordModel> userSessionAuditProvider;
		private readonly IAuditAdapter<global::DORSANEX.Audit.Common.Models.SecurityAuditActionModel> securityAuditProvider;

		private readonly Microsoft.Extensions.Logging.ILogger<AuditService> logger;

		private const string UserActionQueueName = "user_action";
		private const string UserSessionQueueName = "user_session";
		private const string SecurityAuditQueueName = "security_audit";

		private readonly AuditAsyncQueue<global::DORSANEX.Audit.Common.Models.UserActionModel> userActionQueue;
		private readonly AuditAsyncQueue<global::DORSANEX.Audit.Common.Models.UserSessionRecordModel> userSessionQueue;
		private readonly AuditAsyncQueue<global::DORSANEX.Audit.Common.Models.SecurityAuditActionModel> securityAuditQueue;

		public AuditService(
			IAuditAdapter<global::DORSANEX.Audit.Common.Models.UserActionModel> userActionAuditProvider,
			IAuditAdapter<global::DORSANEX.Audit.Common.Models.UserSessionRecordModel> userSessionAuditProvider,
			IAuditAdapter<global::DORSANEX.Audit.Common.Models.SecurityAuditActionModel> securityAuditProvider,
			AuditMetrics metrics,
			Microsoft.Extensions.Logging.ILogger<AuditService> logger
			)
		{
			this.userActionAuditProvider = userActionAuditProvider;
			this.userSessionAuditProvider = userSessionAuditProvider;
			this.securityAuditProvider = securityAuditProvider;
			this.logger = logger;
			// The method group LogAsync binds to the overload whose parameter type matches each
			// queue's item type.
			userSessionQueue = new(UserSessionQueueName, LogAsync, metrics, logger);
			userActionQueue = new(UserActionQueueName, LogAsync, metrics, logger);
			securityAuditQueue = new(SecurityAuditQueueName, LogAsync, metrics, logger);
		}

		private async Task<AuditPublishStatus> LogAsync(global::DORSANEX.Audit.Common.Models.UserActionModel data, CancellationToken cancellationToken) {
			try {
				return await userActionAuditProvider.AuditAsync(data, cancellationToken);
			}
			catch (Exception e) {
				LogError($"Error writing user action ({data}).", e);
				return AuditPublishStatus.Failed;
			}
		}

		private async Task<AuditPublishStatus> LogAsync(global::DORSANEX.Audit.Common.Models.UserSessionRecordModel data, CancellationToken cancellationToken) {
			try {
				return await this.userSessionAuditProvider.AuditAsync(data, cancellationToken);
			}
			catch (Exception e) {
				LogError($"Error writing user session ({data}).", e);
				return AuditPublishStatus.Failed;
			}
		}

		private async Task<AuditPublishStatus> LogAsync(global::DORSANEX.Audit.Common.Models.SecurityAuditActionModel data, CancellationToken cancellationToken) {
			try {
				return await this.securityAuditProvider.AuditAsync(data, cancellationToken);
			}
			catch (Exception e) {
				LogError($"Error writing security event ({data}).", e);
				return AuditPublishStatus.Failed;
			}
		}

		private void LogError(string message, Exception exception) {
			// The stopwatch is not running until the first warning, so the first error is always
			// logged. After that, errors within 30 seconds are dropped: errors at 0 s, 10 s and 31
			// s log only the first and the last. One stopwatch serves all three record kinds, so a
			// warning for one kind also silences the others.
			if (timeSinceLastLog.IsRunning && timeSinceLastLog.Elapsed < maxFrequency) {
				return;
			}

			logger.LogWarning(exception, message);
			timeSinceLastLog.Restart();
		}

		public async ValueTask DisposeAsync() {
			// Each queue may wait up to its 5-second shutdown timeout, so disposal can take about
			// 15 seconds in total.
			await userActionQueue.DisposeAsync();
			await userSessionQueue.DisposeAsync();
			await securityAuditQueue.DisposeAsync();
		}

		public void RegisterUserAction(global::DORSANEX.Audit.Common.Models.UserActionModel model) {
			// Returns at once. Push ignores a null model, and under backlog the oldest queued item
			// is dropped.
			userActionQueue.Push(model);
		}

		public void RegisterUserSessionRecord(global::DORSANEX.Audit.Common.Models.UserSessionRecordModel model) {
			userSessionQueue.Push(model);
		}

		public void RegisterSecurityAuditRecord(global::DORSANEX.Audit.Common.Models.SecurityAuditActionModel model) {
			securityAuditQueue.Push(model);
		}
	}
}
