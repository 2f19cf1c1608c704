/*
 * Keeps one current audit strategy, rebuilding it whenever a watched audit setting changes, and
 * lets calls already running on a replaced strategy finish before that strategy is disposed. Every
 * strategy sits in tasks with a counter of running AuditAsync calls. A rebuild retires each
 * non-current entry, and whichever of the retirement or the last finishing call pushes the counter
 * below zero disposes it. A failed rebuild keeps the previous strategy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class AuditAdapter<T> : IAuditAdapter<T>, IDisposable
	{
		public AuditAdapter(IAuditStrategyFactory factory, IAuditDescriptor<T> auditDescriptor, DorsanexSettings dorsanexSettings, ILogger<AuditAdapter<T>> logger)
		{
			this.factory = factory;
			this.auditDescriptor = auditDescriptor;
			this.logger = logger;
			Reinitialize();
			Subscribe(auditDescriptor.GetAuditSettings(dorsanexSettings.AuditSettings));
		}

		public void Reinitialize()
		{
			// Rebuilds triggered by several settings changing at once run one at a time.
			lock (reinitializeLock)
			{
				try
				{
					var strategy = factory.Build<T>(auditDescriptor);
					tasks.TryAdd(strategy, new TaskInfo { auditStrategy = strategy });
					currentStrategy = strategy;
				}
				catch (Exception e)
				{
					logger.LogError(e, "Unable to initialize audit strategy");
				}

				DisposeExcessiveStrategies();
			}
		}

		private void Subscribe(IAuditSettings settings)
		{
			var subscriptions = new ISetting[]
			{
				settings.Save,
				settings.RabbitQueueSettings.HostName,
				settings.RabbitQueueSettings.IsEnabled,
				settings.RabbitQueueSettings.Password,
				settings.RabbitQueueSettings.QueueName,
				settings.RabbitQueueSettings.UserName
			}
				.Select(x => x.BaseObservable())
				.Select(x => x.Subscribe(s => Reinitialize()));
			Subscriptions.AddRange(subscriptions);
		}

		public async Task<AuditPublishStatus> AuditAsync(T data, CancellationToken cancellationToken = default)
		{
			TaskInfo info;
			while (true)
			{
				var strategy = Volatile.Read(ref currentStrategy);
				if (strategy == null)
				{
					throw new InvalidOperationException("Audit strategy is not initialized");
				}

				if (tasks.TryGetValue(strategy, out info))
				{
					// Above zero means this call is now counted on a live entry; zero means the
					// entry was already retired at -1, so the loop rereads currentStrategy.
					if (Interlocked.Increment(ref info.Counter) > 0)
					{
						break;
					}
				}
				else if (strategy == Volatile.Read(ref currentStrategy))
				{
					// This happens once Dispose has removed the current strategy from tasks.
					throw new ObjectDisposedException(GetType().Name);
				}
			}

			try
			{
				return await info.auditStrategy.AuditAsync(data, cancellationToken).ConfigureAwait(false);
			}
			finally
			{
				// Example: two calls are in flight (counter 2) when a rebuild retires this
				// strategy, leaving 1; the first call to finish leaves 0, and the second leaves -1
				// and disposes it.
				if (Interlocked.Decrement(ref info.Counter) < 0)
				{
					DisposeStrategy(info.auditStrategy);
				}
			}
		}

		private void DisposeStrategy(IAuditStrategy auditStrategy)
		{
			try
			{
				tasks.TryRemove(auditStrategy, out _);
				auditStrategy?.Dispose();
			}
			catch (Exception e)
			{
				logger.LogError(e, $"Unable to dispose audit strategy ({auditStrategy})");
			}
		}

		private void DisposeExcessiveStrategies()
		{
			foreach (var excessiveStrategy in tasks.Where(x => x.Key != currentStrategy).Select(x => x.Key).ToArray())
			{
				// Removing the entry first stops new calls from finding it. The decrement is the
				// retirement mark, and -1 means no call is running, so the strategy is disposed
				// now.
				if (tasks.TryRemove(excessiveStrategy, out var info) && Interlocked.Decrement(ref info.Counter) < 0)
				{
					DisposeStrategy(excessiveStrategy);
				}
			}
		}

		private class TaskInfo
		{
			/// <summary>
			/// 0 when the entry is live and idle, +1 for each running AuditAsync call, and -1 once
			/// it is retired with none running.
			/// </summary>
			public int Counter;
			public IAuditStrategy auditStrategy;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposeLock.TryAcquire())
			{
				if (disposing)
				{
					DisposeExcessiveStrategies();
					DisposeStrategy(currentStrategy);
					Subscriptions?.ForEach(x => x?.Dispose());
					Subscriptions?.Clear();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private readonly List<IDisposable> Subscriptions = new();
		private BooleanLock disposeLock = new();
		private readonly object reinitializeLock = new();
		private ConcurrentDictionary<IAuditStrategy, TaskInfo> tasks = new();

		private readonly IAuditStrategyFactory factory;
		private readonly IAuditDescriptor<T> auditDescriptor;
		private readonly ILogger logger;
		private IAuditStrategy currentStrategy;
	}
}
