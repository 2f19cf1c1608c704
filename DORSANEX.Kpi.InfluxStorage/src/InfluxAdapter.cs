/*
 * Buffers time intervals of one value for one equipment and context, merges them into InfluxDB
 * rows on flush, and reads them back as intervals. AppendAsync only queues intervals that end
 * after the last stored row. FlushAsync drains the queue in batches, and EnqueueToWriteBuffer
 * extends, truncates or gap-fills each row against the last row of the batch or of storage.
 * Appends, flushes and single-value reads first call InitLastValueAsync, which on its first run
 * creates the bucket if needed and loads the newest stored row into recentStorageRow. A failure
 * resets the client and that cached state, so the next call reloads it from storage, but queued
 * intervals stay queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using InfluxDB.Client.Api.Domain;
using InfluxDB.Client.Core.Flux.Domain;
using InfluxDB.Client.Writes;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime;
using Microsoft.Extensions.Logging;
using NodaTime;
using static DORSANEX.Kpi.InfluxStorage.FlexQueryExtensions;

namespace DORSANEX.Kpi.InfluxStorage
{
    public class InfluxAdapter : InfluxAdapterBase
    {
        /// <summary>
        /// Intervals accepted by AppendAsync but not yet written; they reach storage only when
        /// FlushAsync runs.
        /// </summary>
        private readonly Queue<(double? value, DateTimeOffset from, DateTimeOffset to)> pendingRows = new();

        private readonly string context;
        private readonly string valueName;
        private readonly string equipment;
        /// <summary>
        /// True once the bucket check and the recent-row load have succeeded; Reset clears it so
        /// they run again on the next call.
        /// </summary>
        private bool init;
        /// <summary>
        /// Newest row known to be in storage, either loaded at init or the last row of the latest
        /// written batch. Extend may change it in place, and it is then written again.
        /// </summary>
        protected InfluxRecord recentStorageRow { get; set; }

        public InfluxAdapter(
            InfluxStorageSchema schema,
            string context,
            string valueName,
            string equipment,
            ILogger logger,
            CancellationToken cancellationToken)
            : base(schema, logger, cancellationToken)
        {
            this.context = context;
            this.valueName = valueName;
            this.equipment = equipment;
        }

        /// <summary>
        /// Adapts a void action to the generic overload so FlushAsync gets the same
        /// reset-on-failure handling.
        /// </summary>
        private Task<bool> ResetOnErrorAsync(Func<Task> action)
        {
            return ResetOnErrorAsync<bool>(async () =>
            {
                await action();
                return true;
            });
        }

        /// <summary>
        /// Any exception resets the client and cached state, then is rethrown unchanged with
        /// `throw;` so callers still see the original error.
        /// </summary>
        private async Task<T> ResetOnErrorAsync<T>(Func<Task<T>> action)
        {
            try
            {
                return await action();
            }
            catch
            {
                Reset();
                throw;
            }
        }

        /// <summary>
        /// Drops the cached recent row and init flag along with the client, so stale state isn't
        /// reused after a failure; pendingRows is left untouched.
        /// </summary>
        private void Reset()
        {
            RecreateClient();
            recentStorageRow = null;
            init = false;
        }

        private async Task AppendImplAsync(double? value, DateTimeOffset from, DateTimeOffset to)
        {
            if (Logger.IsEnabled(LogLevel.Trace))
            {
                Logger.LogTrace("Appending interval {value} {from} {to}", value, from, to);
            }
            await InitLastValueAsync();
            // When nothing is stored, the lifted comparison with null is false and the interval is
            // queued. Example: stored end 10:00 and to = 09:59 gives an ignored interval. Only the
            // stored row is checked here; overlaps between queued intervals are settled at flush.
            if (to <= recentStorageRow?.End)
            {
                Logger.LogTrace("Ignoring interval {value} {from} {to} overlapped by {recentTimestamp} {recentEnd}", value, from, to, recentStorageRow.Timestamp, recentStorageRow.End);
                return;
            }
            if (Logger.IsEnabled(LogLevel.Trace))
            {
                Logger.LogTrace("Added interval {value} {from} {to} to pending rows", value, from, to);
            }
            pendingRows.Enqueue((value, from, to));
        }

        private void EnqueueToWriteBuffer(List<InfluxRecord> rowsBuffer, double? value, DateTimeOffset from, DateTimeOffset to)
        {
            // The merge target is the last row already in this batch, or else the stored row.
            var lastFlushRow = rowsBuffer.LastOrDefault() ?? recentStorageRow;
            if (lastFlushRow == null)
            {
                rowsBuffer.Add(FillRow(value, @from, to));
                Logger.LogTrace("Writing first row in buffer {from} {to}", from, to);
                return;
            }

            var recentTo = lastFlushRow.End;
            // Rows merge only when the new interval touches or overlaps the previous end and both
            // the value (two nulls count as equal) and the has-value tag match.
            if (recentTo >= from && value.Equals(lastFlushRow.Value) && lastFlushRow.HasValue == InfluxRecord.HasValueTag(value))
            {
                // The new end is compared with the row's start timestamp, not its end; if it isn't
                // later, the interval is dropped without a write.
                if (Instant.FromDateTimeOffset(to) > lastFlushRow.Timestamp)
                {
                    if (Logger.IsEnabled(LogLevel.Trace))
                    {
                        Logger.LogTrace("Extending row {recentTo} with {from} {to}", recentTo, from, to);
                    }
                    lastFlushRow.Extend(to);
                    // When the extended row is the stored one, it is added so it gets written
                    // again with its new end under the same timestamp and tags.
                    if (!rowsBuffer.Contains(lastFlushRow))
                    {
                        rowsBuffer.Add(lastFlushRow);
                        Logger.LogTrace("Adding recentRow to rows buffer");
                    }
                }
                return;
            }

            if (Logger.IsEnabled(LogLevel.Trace))
            {
                Logger.LogTrace("Appending new row {from} {to}", from, to);
            }
            // Positive means a hole after the previous row, negative means an overlap with it.
            var intervalsGap = (@from - recentTo).TotalMilliseconds;
            // Gaps under 10 ms either way are treated as contiguous. Example: previous end
            // 12:00:00.000 and from 12:00:00.004 give a 4 ms gap, so a new row starts at
            // 12:00:00.004 and no null filler is added.
            if (Math.Abs(intervalsGap) < 10)
            {
                if (intervalsGap != 0 && Logger.IsEnabled(LogLevel.Trace))
                {
                    Logger.LogTrace("Time gap {totalMs} ms ignored for context={context}, value={value}", intervalsGap, context, value);
                }
                rowsBuffer.Add(FillRow(value, @from, to));
                return;
            }

            if (intervalsGap < 0)
            {
                Logger.LogError("Overlapping value for influx row {from}-{recentTo}={totalMs} for context={context}, value={value}", @from, recentTo, intervalsGap, context, value);
                // Only the part past the previous end is kept. Example: previous end 10:05,
                // interval 10:03–10:08 gives a row from 10:05 to 10:08; an interval 10:03–10:04 is
                // dropped.
                if (recentTo < to)
                {
                    rowsBuffer.Add(FillRow(value, recentTo, to));
                    Logger.LogTrace("Adding truncated interval for context={context}, value={value}", context, value);
                }
                else
                {
                    Logger.LogTrace("Skipping overlapped interval={intervalsGapMs}ms for context={context}, value={value}", intervalsGap, context, value);
                }
            }
            else
            {
                Logger.LogWarning("Filling empty space {recentTo}-{from}={totalMs} with null value for context={context}, value={value}", recentTo, @from, intervalsGap, context, value);
                // The hole is covered by an explicit null row before the new value. Example:
                // previous end 10:00 and from 10:01 give a null row 10:00–10:01, then the value
                // row.
                rowsBuffer.Add(FillRow(null, recentTo, @from));
                rowsBuffer.Add(FillRow(value, @from, to));
            }
        }

        /// <summary>
        /// The Flux query unions the last row stored before start, which can span into the range,
        /// with the rows inside the range. Both are pivoted to the Duration, DurationTicks and
        /// Value fields before the result is sorted and passed to Cut with the requested bounds.
        /// </summary>
        private async Task<Interval<double>[]> RequestValuesImplAsync(DateTimeOffset start, DateTimeOffset end, int? limit = null, bool valuesRequired = true)
        {
            await InitLastValueAsync();

            var startOffset = start.GetTimeString();
            var endOffset = end.GetTimeString();
            // limit 5 gives "|> limit(n:5)". With no limit and valuesRequired false, "|> last()"
            // keeps only the newest row in range; with the defaults, every row in range is kept.
            var limitQueryVar = limit != null ? $"|> limit(n:{limit})" : valuesRequired ? "" : "|> last()";

            var query = FlexQueryExtensions.PivotFields(FlexQueryExtensions.SelectFields<InfluxRecord>(
                            "selector = (tables=<-) =>{ return  tables",
                            new Expression<Func<InfluxRecord, object>>[] { r => r.Duration, r => r.DurationTicks, r => r.Value }))
                        + "}"
                        + GetOriginQuery(equipment, valueName)
                        + FlexQueryExtensions.Yield(FlexQueryExtensions.Union(new[]
                        {
                            "origin(start: -1000y, stop: " + startOffset + ") |> last() |> selector()",
                            $" origin(start:{startOffset}, stop: {endOffset}) {limitQueryVar}|> selector()"
                        }), null);

            var api = InfluxDBClient.GetQueryApi();
            var result = await api.QueryAsync<RequestedRow>(query, Schema.Organization, CancellationToken);

            if (Logger.IsEnabled(LogLevel.Trace))
            {
                Logger.LogTrace("Requested {valueName}: intervals = {resultCount}", valueName, result.Count);
                if (result.Count > 0)
                {
                    Logger.LogTrace("Requested {valueName}: range = {start} - {end}", valueName, result.First().Timestamp, result.Last().Timestamp.AddHours(result.Last().Duration));
                }
            }

            // The union's rows come back in no set order, so they are sorted by timestamp; rows
            // without the has-value tag become NaN intervals.
            return result
                .OrderBy(v => v.Timestamp)
                .Select(row => new Interval<double>(row.Timestamp, row.End, InfluxRecord.HasValueTag(row.HasValue) ? row.Value : double.NaN))
                .Cut(start, end)
                .ToArray();
        }

        /// <summary>
        /// Matches several equipment tags at once through a regex and skips InitLastValueAsync.
        /// Rows without a value are dropped, the value is cast to long, and EquipmentId must parse
        /// as a long or the call fails and resets.
        /// </summary>
        private async Task<Interval<(long val, long ec)>[]> RequestValuesImplAsync(DateTimeOffset start, DateTimeOffset end, long[] equipmentList, string tagName)
        {
            var startOffset = start.GetTimeString();
            var endOffset = end.GetTimeString();

            var query = FlexQueryExtensions.PivotFields(FlexQueryExtensions.SelectFields<InfluxRecord>(
                            "selector = (tables=<-) =>{ return  tables",
                            new Expression<Func<InfluxRecord, object>>[] { r => r.Duration, r => r.DurationTicks, r => r.Value }))
                        + "}"
                        + GetOriginQuery(equipmentList, tagName)
                        + FlexQueryExtensions.Yield(FlexQueryExtensions.Union(new[]
                        {
                            "origin(start: -1000y, stop: " + startOffset + ") |> last() |> selector()",
                            $" origin(start:{startOffset}, stop: {endOffset})|> selector()"
                        }), null);

            var api = InfluxDBClient.GetQueryApi();
            var result = await api.QueryAsync<RequestedRowWithEquipment>(query, Schema.Organization, CancellationToken);

            if (Logger.IsEnabled(LogLevel.Trace))
            {
                Logger.LogTrace("Requested {valueName}: intervals = {resultCount}", valueName, result.Count);
                if (result.Count > 0)
                {
                    Logger.LogTrace("Requested {valueName}: range = {start} - {end}", valueName, result.First().Timestamp, result.Last().Timestamp.AddHours(result.Last().Duration));
                }
            }

            return result
                .OrderBy(v => v.Timestamp)
                .Where(r => InfluxRecord.HasValueTag(r.HasValue))
                .Select(row => new Interval<(long val, long ec)>(row.Timestamp, row.End, ((long)row.Value, long.Parse(row.EquipmentId))))
                .Cut(start, end)
                .ToArray();
        }

        private async Task FlushImplAsync()
        {
            // Counted before draining so the queue's capacity can be trimmed afterwards.
            var accumulatedRowsNum = pendingRows.Count;
            Logger.LogTrace("Pending rows {count} preparing for flush", accumulatedRowsNum);

            await InitLastValueAsync();

            const int batchSize = 10000;
            var flushBuffer = new List<InfluxRecord>(batchSize);

            while (pendingRows.Count > 0)
            {
                // Recomputed for each batch because recentStorageRow moves to the last written
                // row. MinValue lets every item through when nothing is stored.
                var globalRecentTo = recentStorageRow?.End ?? DateTimeOffset.MinValue;
                while (flushBuffer.Count < batchSize && pendingRows.TryDequeue(out var item))
                {
                    if (item.to > globalRecentTo)
                    {
                        EnqueueToWriteBuffer(flushBuffer, item.value, item.from, item.to);
                    }
                }

                if (flushBuffer.Count > 0)
                {
                    Logger.LogTrace("Writing rows {count} of {id}", flushBuffer.Count, valueName);
                    await WriteRecordsAsync(flushBuffer);
                    // Set before Clear so the next batch merges against this row; Clear empties
                    // the list but leaves the record itself.
                    recentStorageRow = flushBuffer.LastOrDefault();
                    flushBuffer.Clear();
                }
            }

            // Capacity is released only after a backlog larger than one batch.
            if (accumulatedRowsNum > batchSize)
            {
                pendingRows.TrimExcess();
            }
            Logger.LogTrace("Completed flushing rows of {id}", valueName);
        }

        /// <summary>
        /// A failure before the flag is set leaves init false, so the next call retries.
        /// </summary>
        private async Task InitLastValueAsync()
        {
            if (init)
            {
                return;
            }
            Logger.LogTrace("Initializing bucket");
            await InitBucketAsync();
            recentStorageRow = await LoadRecentRowAsync();
            Logger.LogTrace("Recent row found: {recentRowFound}", recentStorageRow != null);
            if (recentStorageRow != null)
            {
                Logger.LogInformation("Recent row for value={valueId} equipment={equipmentId}: {start} {end} {duration} {value}",
                    recentStorageRow.ValueId,
                    recentStorageRow.EquipmentId,
                    recentStorageRow.Timestamp,
                    recentStorageRow.End,
                    recentStorageRow.Duration,
                    recentStorageRow.Value);
            }
            init = true;
        }

        /// <summary>
        /// Every row is tagged with this adapter's measurement, context, value name and equipment.
        /// </summary>
        private InfluxRecord FillRow(double? value, DateTimeOffset from, DateTimeOffset to)
        {
            return new(value, from, to)
            {
                Measurement = Schema.Measurement,
                ContextId = context,
                ValueId = valueName,
                EquipmentId = equipment
            };
        }

        /// <summary>
        /// Lists every bucket of the organization and compares names exactly.
        /// </summary>
        private async Task<bool> CheckBucketExistsAsync(InfluxDB.Client.BucketsApi bucketsApi)
        {
            var buckets = await bucketsApi.FindBucketsByOrgNameAsync(Schema.Organization);
            return buckets.Any(b => b.Name == Schema.Bucket);
        }

        /// <summary>
        /// Static, so it is shared by all adapter instances in the process. Existence is checked
        /// without the lock, then again inside it, so only one instance creates a bucket that
        /// several find missing.
        /// </summary>
        private static readonly SemaphoreSlim GlobalBucketLock = new(1);
        protected virtual async Task InitBucketAsync()
        {
            var bucketsApi = InfluxDBClient.GetBucketsApi();
            if (!await CheckBucketExistsAsync(bucketsApi))
            {
                // Correlates the log lines of a single creation attempt.
                var originator = Guid.NewGuid();
                Logger.LogTrace("Initializing bucket {originator}", originator);
                try
                {
                    await GlobalBucketLock.WaitAsync();
                    if (!await CheckBucketExistsAsync(bucketsApi))
                    {
                        Logger.LogInformation("Creating bucket {bucket} {originator}", Schema.Bucket, originator);
                        // First throws when no organization has the schema's name.
                        var org = (await InfluxDBClient.GetOrganizationsApi().FindOrganizationsAsync(org: Schema.Organization)).First();
                        await bucketsApi.CreateBucketAsync(Schema.Bucket, org, CancellationToken);
                        Logger.LogInformation("Bucket {bucket} created", Schema.Bucket);
                    }
                    else
                    {
                        Logger.LogTrace("Bucket already created {originator}", originator);
                    }
                }
                finally
                {
                    GlobalBucketLock.Release();
                }
            }
            else
            {
                Logger.LogTrace("Bucket {bucket} found", Schema.Bucket);
            }
        }
        
        /// <summary>
        /// Scans the whole time range for this equipment and value, sorts by time and keeps the
        /// last row; returns null when no rows exist.
        /// </summary>
        protected virtual async Task<InfluxRecord> LoadRecentRowAsync()
        {
            var startOffset = DateTimeOffset.MinValue.GetTimeString();
            var endOffset = DateTimeOffset.MaxValue.GetTimeString();
            var query = GetOriginQuery(equipment, valueName) +
                        FlexQueryExtensions.Yield(FlexQueryExtensions.Tail(FlexQueryExtensions.SortByTime(FlexQueryExtensions.PivotFields($"origin(start: {startOffset}, stop: {endOffset})")), 1), null);
            Logger.LogTrace("Requesting recent row {valueId}", valueName);
            var api = InfluxDBClient.GetQueryApi();
            var result = await api.QueryAsync<InfluxRecord>(query, Schema.Organization, CancellationToken);
            var lastRow = result.FirstOrDefault();
            return lastRow;
        }

        public async Task AppendAsync(double? value, DateTimeOffset from, DateTimeOffset to)
        {
            // Same reset-and-rethrow as ResetOnErrorAsync.
            try
            {
                await AppendImplAsync(value, from, to);
            }
            catch
            {
                Reset();
                throw;
            }
        }

        public async Task<Interval<double>[]> RequestValuesAsync(
            DateTimeOffset start,
            DateTimeOffset end,
            int? limit = null,
            bool valuesRequired = true)
        {
            return await ResetOnErrorAsync(async () => await RequestValuesImplAsync(start, end, limit, valuesRequired));
        }

        public async Task<Interval<(long, long)>[]> RequestValuesAsync(DateTimeOffset start, DateTimeOffset end, long[] equipmentLst, string tagName)
        {
            return await ResetOnErrorAsync(async () => await RequestValuesImplAsync(start, end, equipmentLst, tagName));
        }

        public async Task FlushAsync()
        {
            await ResetOnErrorAsync(FlushImplAsync);
        }

        /// <summary>
        /// Builds an InfluxRequest around this adapter for the given description, equipment and
        /// period, and returns its sum.
        /// </summary>
        public Task<double> RequestSumAsync(long descriptionId, long[] equipmentIds, Contracts.Period period)
        {
            var request = new InfluxRequest(this, descriptionId, equipmentIds, period);
            return request.RequestSumAsync();
        }

        public Task<double> RequestDurationAsync(long descriptionId, long[] equipmentIds, Contracts.Period period)
        {
            var request = new InfluxRequest(this, descriptionId, equipmentIds, period);
            return request.RequestDurationAsync();
        }
    }
}
