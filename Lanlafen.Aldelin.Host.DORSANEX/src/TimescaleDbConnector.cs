using Microsoft.Extensions.Logging;

using Npgsql;
using NpgsqlTypes;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// TimescaleDB access for indicator values: one hypertable of (time, indicator_id, data) rows,
/// where data holds the value bytes of Utility.ConvertToBytes. The table is created on first use.
/// </summary>
public sealed class TimescaleDbConnector : IAsyncDisposable
{
	private const string TableName = "indicator_values";

	private readonly NpgsqlDataSource dataSource;
	private readonly ILogger<TimescaleDbConnector> logger;
	private readonly SemaphoreSlim schemaLock = new(1, 1);
	private volatile bool schemaReady;

	public TimescaleDbConnector(string connectionString, ILogger<TimescaleDbConnector> logger)
	{
		dataSource = NpgsqlDataSource.Create(connectionString);
		this.logger = logger;
	}

	/// <summary>
	/// Writes the rows in one binary COPY; timestamps are stored in UTC.
	/// </summary>
	public async Task BinaryWriteRowsAsync(IReadOnlyList<BufferedRow> rows, CancellationToken cancellationToken)
	{
		await EnsureSchemaAsync(cancellationToken);

		await using var connection = await dataSource.OpenConnectionAsync(cancellationToken);
		await using var writer = await connection.BeginBinaryImportAsync(
			$"COPY {TableName} (time, indicator_id, data) FROM STDIN (FORMAT BINARY)", cancellationToken);
		foreach (var row in rows)
		{
			await writer.StartRowAsync(cancellationToken);
			await writer.WriteAsync(row.Timestamp.ToUniversalTime(), NpgsqlDbType.TimestampTz, cancellationToken);
			await writer.WriteAsync(row.IndicatorId, NpgsqlDbType.Bigint, cancellationToken);
			await writer.WriteAsync(row.Data, NpgsqlDbType.Bytea, cancellationToken);
		}

		await writer.CompleteAsync(cancellationToken);
	}

	/// <summary>
	/// The last value stored before the timestamp, or null.
	/// </summary>
	public Task<IndicatorValue?> GetPrevIndicatorValueAsync(long indicatorId, DateTimeOffset timestamp, CancellationToken cancellationToken)
		=> ReadSingleAsync(
			$"SELECT time, data FROM {TableName} WHERE indicator_id = @indicatorId AND time < @timestamp ORDER BY time DESC LIMIT 1",
			indicatorId, timestamp, cancellationToken);

	/// <summary>
	/// The first value stored at or after the timestamp, or null.
	/// </summary>
	public Task<IndicatorValue?> GetNextIndicatorValueAsync(long indicatorId, DateTimeOffset timestamp, CancellationToken cancellationToken)
		=> ReadSingleAsync(
			$"SELECT time, data FROM {TableName} WHERE indicator_id = @indicatorId AND time >= @timestamp ORDER BY time LIMIT 1",
			indicatorId, timestamp, cancellationToken);

	/// <summary>
	/// The values after start up to end, and the one in effect at start (the last at or before it),
	/// newest first.
	/// </summary>
	public async Task<List<IndicatorValue>> GetIndicatorValuesReversedAsync(long indicatorId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken)
	{
		await EnsureSchemaAsync(cancellationToken);

		await using var command = dataSource.CreateCommand(
			$"(SELECT time, data FROM {TableName} WHERE indicator_id = @indicatorId AND time > @start AND time <= @end) " +
			"UNION ALL " +
			$"(SELECT time, data FROM {TableName} WHERE indicator_id = @indicatorId AND time <= @start ORDER BY time DESC LIMIT 1) " +
			"ORDER BY time DESC");
		command.Parameters.AddWithValue("indicatorId", indicatorId);
		command.Parameters.AddWithValue("start", start.ToUniversalTime());
		command.Parameters.AddWithValue("end", end.ToUniversalTime());

		var result = new List<IndicatorValue>();
		await using var reader = await command.ExecuteReaderAsync(cancellationToken);
		while (await reader.ReadAsync(cancellationToken))
		{
			result.Add(ReadValue(reader));
		}

		return result;
	}

	public async Task DeleteIndicatorDataAsync(long indicatorId, CancellationToken cancellationToken)
	{
		await EnsureSchemaAsync(cancellationToken);

		await using var command = dataSource.CreateCommand($"DELETE FROM {TableName} WHERE indicator_id = @indicatorId");
		command.Parameters.AddWithValue("indicatorId", indicatorId);
		var deleted = await command.ExecuteNonQueryAsync(cancellationToken);
		logger.LogInformation("Deleted {Count} stored values of indicator {IndicatorId}", deleted, indicatorId);
	}

	/// <summary>
	/// Drops the current retention policy and, for a positive number of days, adds one that drops
	/// chunks older than that; zero or less keeps everything, as for the file storage.
	/// </summary>
	public async Task AddOrUpdateRetentionPolicyAsync(long retentionDays, CancellationToken cancellationToken)
	{
		await EnsureSchemaAsync(cancellationToken);

		await using var connection = await dataSource.OpenConnectionAsync(cancellationToken);
		await using var transaction = await connection.BeginTransactionAsync(cancellationToken);

		await using (var remove = new NpgsqlCommand($"SELECT remove_retention_policy('{TableName}', if_exists => TRUE)", connection, transaction))
		{
			await remove.ExecuteNonQueryAsync(cancellationToken);
		}

		if (retentionDays > 0)
		{
			await using var add = new NpgsqlCommand($"SELECT add_retention_policy('{TableName}', drop_after => @dropAfter)", connection, transaction);
			add.Parameters.AddWithValue("dropAfter", NpgsqlDbType.Interval, TimeSpan.FromDays(retentionDays));
			await add.ExecuteNonQueryAsync(cancellationToken);
		}

		await transaction.CommitAsync(cancellationToken);
		logger.LogInformation("Indicator retention policy set to {RetentionDays} days", retentionDays);
	}

	public async ValueTask DisposeAsync()
	{
		await dataSource.DisposeAsync();
		schemaLock.Dispose();
	}

	private async Task<IndicatorValue?> ReadSingleAsync(string sql, long indicatorId, DateTimeOffset timestamp, CancellationToken cancellationToken)
	{
		await EnsureSchemaAsync(cancellationToken);

		await using var command = dataSource.CreateCommand(sql);
		command.Parameters.AddWithValue("indicatorId", indicatorId);
		command.Parameters.AddWithValue("timestamp", timestamp.ToUniversalTime());
		await using var reader = await command.ExecuteReaderAsync(cancellationToken);
		return await reader.ReadAsync(cancellationToken) ? ReadValue(reader) : null;
	}

	private static IndicatorValue ReadValue(NpgsqlDataReader reader)
		=> Utility.BuildIndicatorValue(reader.GetFieldValue<DateTimeOffset>(0), reader.GetFieldValue<byte[]>(1));

	/// <summary>
	/// Creates the extension, the hypertable and its (indicator, time) index once per connector.
	/// </summary>
	private async Task EnsureSchemaAsync(CancellationToken cancellationToken)
	{
		if (schemaReady)
		{
			return;
		}

		await schemaLock.WaitAsync(cancellationToken);
		try
		{
			if (schemaReady)
			{
				return;
			}

			await using var command = dataSource.CreateCommand(
				"CREATE EXTENSION IF NOT EXISTS timescaledb; " +
				$"CREATE TABLE IF NOT EXISTS {TableName} (time timestamptz NOT NULL, indicator_id bigint NOT NULL, data bytea NOT NULL); " +
				$"SELECT create_hypertable('{TableName}', 'time', if_not_exists => TRUE); " +
				$"CREATE INDEX IF NOT EXISTS {TableName}_indicator_id_time_idx ON {TableName} (indicator_id, time DESC);");
			await command.ExecuteNonQueryAsync(cancellationToken);
			schemaReady = true;
		}
		finally
		{
			schemaLock.Release();
		}
	}
}
