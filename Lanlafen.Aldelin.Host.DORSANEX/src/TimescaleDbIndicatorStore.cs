using Microsoft.Extensions.Logging;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Threading.Channels;

using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Timescale persistence for indicator values.
/// </summary>
public sealed class TimescaleDbIndicatorStore : IDbIndicatorStore, IAsyncDisposable
{
	/// <summary>
	/// One flush writes at most this many rows; a larger backlog is drained by repeated batches
	/// within the same flush call.
	/// </summary>
	private const int WriteBatchSize = 10000;
	private static readonly TimeSpan FlushInterval = TimeSpan.FromMilliseconds(500);

	/// <summary>
	/// Kept between flush calls, so rows that failed to write are retried on the next pass instead
	/// of being lost. Only the flush loop and the final flush in DisposeAsync touch it, and the
	/// latter runs only after the loop has ended.
	/// </summary>
	private readonly List<BufferedRow> writeBatch = new(WriteBatchSize);
	
	private readonly IDisposable retentionPolicySubscription;
	private readonly CancellationTokenSource cts = new();
	private readonly TimescaleDbConnector connector;
	private readonly Channel<BufferedRow> buffer;
	private readonly CancellationToken storeCancellationToken;
	private readonly Task flushTask;
	private readonly ILogger<TimescaleDbIndicatorStore> logger;

	// Thread-safe cache of the last value type per indicator: multiple writers add values concurrently.
	// The dictionary only grows (no Remove calls).
	private readonly ConcurrentDictionary<long, IndicatorValueType> indicatorLastValueTypes = new();

	//
	// Public API
	//

	/// <summary>
	/// Initializes a new instance of TimescaleDbIndicatorStore.
	/// </summary>
	/// <param name="connectionString">Npgsql connection string for the TimescaleDB database.</param>
	/// <param name="dorsanexSettings">DORSANEX settings.</param>
	/// <param name="loggerFactory">Logger factory.</param>
	/// <exception cref="InvalidOperationException">If connection string is not provided.</exception>
	public TimescaleDbIndicatorStore(
		string connectionString, DorsanexSettings dorsanexSettings, ILoggerFactory loggerFactory)
	{
		if (string.IsNullOrWhiteSpace(connectionString))
		{
			throw new InvalidOperationException("TimescaleDB indicator storage connection string is not configured.");
		}

		logger = loggerFactory.CreateLogger<TimescaleDbIndicatorStore>();
		storeCancellationToken = cts.Token;

		// Unbounded, so writers never wait on the database; memory grows while writes keep
		// failing. SingleReader matches the one flush path that drains it.
		buffer = Channel.CreateUnbounded<BufferedRow>(
			new UnboundedChannelOptions
			{
				SingleReader = true
			});

		connector = new TimescaleDbConnector(connectionString, loggerFactory.CreateLogger<TimescaleDbConnector>());

		// Subscribe to retention policy changes and apply immediately (and on future changes)
		retentionPolicySubscription = dorsanexSettings.Indicators.FileStoreDaysLimit
			.AsObservable()
			.Select(retentionDays => Observable.FromAsync(() => ApplyRetentionPolicyAsync(retentionDays)))
			.Concat()
			.Subscribe();

		// Start writing task
		flushTask = FlushIndicatorValuesTaskAsync();
	}

	/// <inheritdoc />
	public ValueTask AddValueAsync(
		long indicatorId, IndicatorValueType valueType, DateTimeOffset timestamp, object value)
	{
		// Recorded before the row is queued, so GetLastValueType can report a type whose value is
		// not yet in the database.
		indicatorLastValueTypes[indicatorId] = valueType;

		return buffer.Writer.WriteAsync(new BufferedRow(timestamp, indicatorId, Utility.ConvertToBytes(valueType, value)),
			storeCancellationToken);
	}

	/// <inheritdoc />
	public async Task<IndicatorValue?> GetPrevValueAsync(
		long indicatorId, DateTimeOffset timestamp, CancellationToken cancellationToken = default)
	{
		using var joinedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, storeCancellationToken);
		return await connector.GetPrevIndicatorValueAsync(indicatorId, timestamp, joinedCts.Token);
	}

	/// <inheritdoc />
	public async Task<IndicatorValue?> GetNextValueAsync(
		long indicatorId, DateTimeOffset timestamp, CancellationToken cancellationToken = default)
	{
		using var joinedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, storeCancellationToken);
		return await connector.GetNextIndicatorValueAsync(indicatorId, timestamp, joinedCts.Token);
	}

	/// <inheritdoc />
	public async Task<List<IndicatorValue>?> GetValuesAsync(
		long indicatorId, DateTimeOffset start, DateTimeOffset end, bool provideEndStamp = false,
		CancellationToken cancellationToken = default)
	{
		using var joinedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, storeCancellationToken);
		var result = await connector.GetIndicatorValuesReversedAsync(indicatorId, start, end, joinedCts.Token);
		if (result.Count == 0)
		{
			return result;
		}

		// Rows come newest first, so the last one is the oldest; if it lies before start it is
		// clamped to start, so the series begins exactly at the requested bound.
		if (result[^1].TimeStamp < start)
		{
			result[^1].TimeStamp = start;
		}

		result.Reverse();
		var last = result[^1];
		// Repeats the latest value at end so callers see the series extend to the range end.
		// Example: values at 10:00 and 10:05 with end 10:30 gain a third point at 10:30 holding
		// the 10:05 value.
		if (provideEndStamp && last.TimeStamp < end)
		{
			result.Add(new IndicatorValue(end, last.Value, last.ValueType));
		}

		return result;
	}

	/// <inheritdoc />
	public IndicatorValueType GetLastValueType(long indicatorId)
		=> indicatorLastValueTypes.GetValueOrDefault(indicatorId, default(IndicatorValueType));

	/// <inheritdoc />
	public Task DeleteDataAsync(long indicatorId)
	{
		return connector.DeleteIndicatorDataAsync(indicatorId, storeCancellationToken);
	}

	//
	// Private helpers
	//

	/// <summary>
	/// Writing task body, which also flushes the storage when disposed.
	/// </summary>
	/// <exception cref="Exception">Any connector code exception.</exception>
	private async Task FlushIndicatorValuesTaskAsync()
	{
		try
		{
			while (!storeCancellationToken.IsCancellationRequested)
			{
				var flushStartTimestamp = Stopwatch.GetTimestamp();

				await TryFlushIndicatorValuesAsync(storeCancellationToken);

				var writeTime = Stopwatch.GetElapsedTime(flushStartTimestamp);
				// Keeps a steady 500 ms cadence: a 120 ms write waits 380 ms, and a write longer
				// than the interval starts the next pass at once.
				var delay = FlushInterval - writeTime;
				if (delay < TimeSpan.Zero)
				{
					delay = TimeSpan.Zero;
				}

				await Task.Delay(delay, storeCancellationToken);
			}
		}
		finally
		{
			// TryComplete instead of Complete: makes shutdown idempotent.
			buffer.Writer.TryComplete();
		}
	}

	/// <summary>
	/// This method actually flushes the storage.
	/// Only one invocation at the same time.
	/// </summary>
	/// <exception cref="Exception">Any connector code exception.</exception>
	private async Task TryFlushIndicatorValuesAsync(CancellationToken flushCancellationToken)
	{
		while (!flushCancellationToken.IsCancellationRequested)
		{
			// Tops up whatever is left from a failed write, never past WriteBatchSize.
			while (writeBatch.Count < WriteBatchSize && buffer.Reader.TryRead(out var entry))
			{
				writeBatch.Add(entry);
			}

			if (writeBatch.Count == 0)
			{
				return;
			}

			try
			{
				await connector.BinaryWriteRowsAsync(writeBatch, flushCancellationToken);
				// Cleared only on success; on failure the batch stays for the next attempt.
				writeBatch.Clear();
			}
			catch (Exception ex)
			{
				logger.LogError(ex, string.Empty);
				// Returns instead of retrying at once, so a failing database is retried at the
				// flush interval rather than in a tight loop.
				return;
			}
		}
	}

	/// <summary>
	/// Disposes the storage.
	/// </summary>
	public async ValueTask DisposeAsync()
	{
		// Stops new retention updates before the token they use is cancelled.
		retentionPolicySubscription.Dispose();

		try
		{
			await cts.CancelAsync();
		}
		catch
		{
			// Already canceled, just ignore
		}

		try
		{
			// The loop ends with a cancellation exception from Task.Delay or the flush; it is
			// swallowed so the final flush still runs.
			await flushTask;
		}
		catch
		{
		}

		try
		{
			// Extra flushing, which guarantees cancellation safety
			using (var flushCts = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
			{
				try
				{
					// Writes what is still queued or left in the batch with a fresh 10-second
					// budget, since the store token is already cancelled. Values added after this
					// point are not written.
					await TryFlushIndicatorValuesAsync(flushCts.Token);
				}
				catch (OperationCanceledException) when (flushCts.IsCancellationRequested)
				{
					// When the time budget runs out, the remaining rows are dropped; the finally
					// block still disposes the connector and the token source.
					return;
				}
			}
		}
		finally
		{
			try
			{
				await connector.DisposeAsync();
			}
			finally
			{
				cts.Dispose();
			}
		}
	}

	/// <summary>
	/// Applies partition retention policy. Replaces any existing policy.
	/// </summary>
	/// <param name="retentionDays">Retention days.</param>
	private async Task ApplyRetentionPolicyAsync(long retentionDays)
	{
		try
		{
			await connector.AddOrUpdateRetentionPolicyAsync(retentionDays, storeCancellationToken);
		}
		catch (Exception ex)
		{
			logger.LogCritical(ex, "Failed to apply indicator retention policy ({RetentionDays} days)", retentionDays);
		}
	}
}
