/*
 * Builds Gantt chart data for the processing programs of one equipment channel over a time window.
 * The public method clamps the window to the current time and to the channel's last NC program
 * event. It then takes records from the internal iterator: the latest record that began before the
 * window, if it still overlaps it, followed by the records that begin inside it. Three batch
 * queries then load, per record id, the timeline items, the download check results and the
 * suitable control program versions. Records with no items are dropped, and each remaining record
 * gets item segments built from consecutive item timestamps.
 */
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

/// <summary>
/// Uses the database session for every query, the last-event service to cap the window and open
/// records, and the clock to stop the window at the present.
/// </summary>
public class ProcessingProgramGanttDataSource(
    IDatabaseContext dbContext,
    ILastEventTimestampService lastEventTimestampService,
    IDateTimeOffsetProvider clock)
{
    private readonly IDatabaseContext dbContext = dbContext;
    private readonly IDateTimeOffsetProvider clock = clock;
    private readonly ILastEventTimestampService lastEventTimestampService = lastEventTimestampService;

    /// <summary>
    /// Yields the record that straddles from first, then the records starting in [from, to) in
    /// start order, so only element 0 can begin before from. Open records with no EndDate take
    /// lastEventTimestamp as their end, and that value may itself be null.
    /// </summary>
    private async IAsyncEnumerable<ProcessingProgramGanttSegment> GetProcessingProgramsInternalAsync(
        EquipmentThinModel equipment, int channel, DateTimeOffset from,
        DateTimeOffset to, DateTimeOffset? lastEventTimestamp,
        [EnumeratorCancellation]
        CancellationToken cancellationToken)
    {
        // Takes only the newest record that began before from; older records on the channel are
        // not examined. When the equipment's ParseNcDataType converts to 2 and the record has a
        // non-blank ControlProgramTag, that tag replaces MainProgram.
        ProcessingProgramGanttSegment? start = await dbContext.Session.Query.All<ProcessingProgramRecord>()
            .Where(x => x.DriverIdentifier == equipment.DriverIdentifier
                        && x.Number == channel
                        && x.StartDate < from)
            .OrderByDescending(x => x.StartDate)
            .Select(x =>
                new ProcessingProgramGanttSegment
                {
                    Id = x.Id,
                    Start = x.StartDate,
                    End = x.EndDate == null ? lastEventTimestamp : x.EndDate,
                    MainProgram = (int)equipment.ParseNcDataType == 2 && !string.IsNullOrWhiteSpace(x.ControlProgramTag) ? x.ControlProgramTag : x.MainProgram,
                    ProductCode = x.ProductVersion != null && x.ProductVersion.Product != null ? x.ProductVersion.Product.Code : null,
                    ProductName = x.ProductVersion != null && x.ProductVersion.Product != null ? x.ProductVersion.Product.Name : null,
                    FinalStatus = x.FinalStatus
                })
            .FirstOrDefaultAsync(cancellationToken);
        // The earlier record is kept only if it is open or ends after from. For example, with from
        // at 10:00, a record from 09:30 to 09:50 is skipped and one from 09:30 to 10:15 is kept. A
        // null End counts as open.
        if (start != null && (start.End == null || start.End.Value > from))
        {
            yield return start;
        }

        // The start bound is inclusive and the end bound exclusive, so a record starting exactly
        // at from comes from this query and not from the one above, which uses a strict less-than.
        await foreach (ProcessingProgramGanttSegment x in dbContext.Session.Query.All<ProcessingProgramRecord>()
                           .Where(x => x.DriverIdentifier == equipment.DriverIdentifier
                                       && x.Number == channel
                                       && x.StartDate >= from && x.StartDate < to)
                           .OrderBy(x => x.StartDate)
                           .Select(x => new ProcessingProgramGanttSegment
                           {
                               Id = x.Id,
                               Start = x.StartDate,
                               End = x.EndDate == null ? lastEventTimestamp : x.EndDate,
                               MainProgram = (int)equipment.ParseNcDataType == 2 && !string.IsNullOrWhiteSpace(x.ControlProgramTag) ? x.ControlProgramTag : x.MainProgram,
                               ProductCode = x.ProductVersion != null && x.ProductVersion.Product != null ? x.ProductVersion.Product.Code : null,
                               ProductName = x.ProductVersion != null && x.ProductVersion.Product != null ? x.ProductVersion.Product.Name : null,
                               FinalStatus = x.FinalStatus
                           })
                           .AsAsyncEnumerable().WithCancellation(cancellationToken))
        {
            yield return x;
        }
    }

    public async Task<IReadOnlyList<ProcessingProgramGanttSegment>> GetProcessingProgramsAsync(
        EquipmentThinModel equipment,
        int channel,
        DateTimeOffset from,
        DateTimeOffset to,
        CancellationToken cancellationToken)
    {
        // The window never reaches past the present. An empty or inverted window returns an empty
        // list before any query runs.
        to = to > clock.Now ? clock.Now : to;
        if (from >= to)
        {
            return Array.Empty<ProcessingProgramGanttSegment>();
        }

        // Pulls to back to the last NC program event for this driver and channel. For example, to
        // at 12:00 with a last event at 11:40 gives 11:40. A null timestamp leaves to unchanged.
        DateTimeOffset? lastEventTimestamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(
            equipment.DriverIdentifier, "NC program", channel, cancellationToken);
        if (lastEventTimestamp != null && lastEventTimestamp < to)
        {
            to = lastEventTimestamp.Value;
        }

        // Checked again because the cap can move to back to or before from.
        if (from >= to)
        {
            return Array.Empty<ProcessingProgramGanttSegment>();
        }

        // The stream is materialized because the loop below walks it backwards and removes
        // entries.
        var recordData = new List<ProcessingProgramGanttSegment>();
        await foreach (ProcessingProgramGanttSegment programGanttSegment in GetProcessingProgramsInternalAsync(equipment,
                           channel, from, to, lastEventTimestamp, cancellationToken))
        {
            recordData.Add(programGanttSegment);
        }

        // Returning here means the three batch queries run only when at least one record exists.
        if (recordData.Count == 0)
        {
            return Array.Empty<ProcessingProgramGanttSegment>();
        }

        cancellationToken.ThrowIfCancellationRequested();
        // Есть ли записи которые проходят через начало отображаемого отрезка
        long? leftRecordId = recordData[0].Start < from ? recordData[0].Id : null;

        // Because of the iterator's order, only element 0 can start before from. Its id widens
        // each of the three lookups below, which otherwise cover only records starting in [from,
        // to).
        var itemsByRecordId =
            await GetProgramRecordItemsAsync(equipment, channel, from, to, leftRecordId, cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();

        var downloadsByRecordAndTimestamp =
            await GetDownloadsAsync(equipment, channel, from, to, leftRecordId, cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();

        var suitableVersionsByRecord = await GetSuitableVersionsAsync(equipment, channel, from, to, leftRecordId, cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();

        // Walks backwards so that RemoveAt does not shift the indexes still to be visited.
        for (int index = recordData.Count - 1; index >= 0; index--)
        {
            var segment = recordData[index];
            if (!itemsByRecordId.TryGetValue(segment.Id, out var items) || items.Count == 0)
            {
                // В некоторых кейсах ProcessingProgramRecord записи есть, а ProcessingProgramRecordItem отсутствуют
                recordData.RemoveAt(index);
                continue;
            }

            // A record with no suitable versions gets an empty array rather than null.
            suitableVersionsByRecord.TryGetValue(segment.Id, out SuitableControlProgramVersionInfo[]? availableVersions);
            segment.SuitableControlProgramVersions = availableVersions ?? Array.Empty<SuitableControlProgramVersionInfo>();

            var resultSegments = new List<ProcessingProgramItemGanttSegment>();
            ProcessingProgramRecordItemData? previousItem = null;
            foreach (var item in items)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // The first item only opens the first segment; each later item closes the segment
                // begun by the item before it.
                if (previousItem == null)
                {
                    previousItem = item;
                    continue;
                }

                // A segment spans from the previous item's date to this item's date and carries
                // the previous item's status. For example, items at 10:00 S1, 10:05 S2 and 10:20
                // S3 give 10:00–10:05 S1 and 10:05–10:20 S2. The last item's status gets no
                // segment, and a record with a single item keeps an empty Items list.
                var itemSegment = new ProcessingProgramItemGanttSegment
                {
                    Id = item.Id,
                    Start = previousItem.Date,
                    End = item.Date,
                    Status = previousItem.Status
                };
                // A check result is attached only to Waiting segments whose start equals a
                // download timestamp for the same record exactly.
                if (itemSegment.Status == MachineProgramStatus.Waiting
                    && downloadsByRecordAndTimestamp.TryGetValue((segment.Id, itemSegment.Start), out var download))
                {
                    itemSegment.ProgramTextCheckResult = download.ProgramTextCheckResult;
                }

                resultSegments.Add(itemSegment);

                previousItem = item;
            }

            segment.Items = resultSegments;
        }

        return recordData;
    }

    /// <summary>
    /// Returns items per record id, with each list in ascending date order, because the query sorts
    /// by date before the in-memory GroupBy, which keeps that order. The left join followed by the
    /// non-null filter drops records without items, so those ids are absent from the dictionary.
    /// </summary>
    private async Task<Dictionary<long, List<ProcessingProgramRecordItemData>>> GetProgramRecordItemsAsync(
        EquipmentThinModel equipment,
        int channel,
        DateTimeOffset from,
        DateTimeOffset to,
        long? leftRecordId,
        CancellationToken cancellationToken)
    {
        var items = await dbContext.Session.Query.All<ProcessingProgramRecord>()
            .Where(x => x.DriverIdentifier == equipment.DriverIdentifier
                        && x.Number == channel
                        && (from <= x.StartDate && x.StartDate < to || x.Id == leftRecordId))
            .LeftJoin(dbContext.Session.Query.All<ProcessingProgramRecordItem>(),
                record => record, item => item.Record,
                (record, item) => new
                {
                    RecordId = record.Id,
                    Item = item
                })
            .Where(x => x.Item != null)
            .OrderBy(x => x.Item.Date)
            .Select(x => new ProcessingProgramRecordItemData(
                x.Item.Id, x.RecordId, x.Item.Date, x.Item.Status))
            .ToArrayAsync(cancellationToken);

        return items
            .GroupBy(x => x.RecordId)
            .ToDictionary(x => x.Key, x => x.ToList());
    }

    /// <summary>
    /// Keys downloads by record id and exact timestamp so they can be matched against item segment
    /// starts.
    /// </summary>
    private async Task<Dictionary<(long, DateTimeOffset), DownloadProgramRecordData>> GetDownloadsAsync(
        EquipmentThinModel equipment,
        int channel,
        DateTimeOffset from,
        DateTimeOffset to,
        long? leftRecordId,
        CancellationToken cancellationToken)
    {
        var downloads = await dbContext.Session.Query.All<ProcessingProgramRecord>()
            .Where(x => x.DriverIdentifier == equipment.DriverIdentifier
                        && x.Number == channel
                        && (from <= x.StartDate && x.StartDate < to || x.Id == leftRecordId))
            .LeftJoin(dbContext.Session.Query.All<DownloadProgramRecord>(),
                record => record, download => download.ProcessingProgramRecord,
                (record, download) => new
                {
                    RecordId = record.Id,
                    Download = download
                })
            .Where(x => x.Download != null)
            .Select(x => new DownloadProgramRecordData(x.RecordId, x.Download.Timestamp, x.Download.ProgramTextCheckResult))
            .ToArrayAsync(cancellationToken);

        // Several downloads can share a key; Last keeps one of them so ToDictionary does not throw
        // on duplicates. The query sets no order, so the kept row is whichever one the database
        // returns last.
        return downloads.GroupBy(x => (x.RecordId, x.Timestamp))
            .ToDictionary(x => x.Key, x => x.Last());
    }

    /// <summary>
    /// Flattens each record's suitable versions into rows, then regroups them into one array per
    /// record. Records with no versions have no entry, which the caller turns into an empty array.
    /// </summary>
    private async Task<Dictionary<long, SuitableControlProgramVersionInfo[]>> GetSuitableVersionsAsync(
        EquipmentThinModel equipment,
        int channel,
        DateTimeOffset from,
        DateTimeOffset to,
        long? leftRecordId,
        CancellationToken cancellationToken)
    {
        var versions = await dbContext.Session.Query.All<ProcessingProgramRecord>()
            .Where(x => x.DriverIdentifier == equipment.DriverIdentifier
                        && x.Number == channel
                        && (x.StartDate < to && x.StartDate >= from || x.Id == leftRecordId))
            .SelectMany(x => x.SuitableVersionsOfControlProgram.Select(version => new SuitableVersionData(
                x.Id,
                version.Id,
                version.ControlProgram.Id,
                version.ControlProgram.Name,
                version.VersionNumber
            )))
            .ToArrayAsync(cancellationToken);

        return versions.GroupBy(x => x.RecordId)
            .ToDictionary(x => x.Key, x => x.Select(version => new SuitableControlProgramVersionInfo
            {
                VersionId = version.VersionId,
                ControlProgramId = version.ControlProgramId,
                Name = version.Name,
                VersionNumber = version.VersionNumber
            }).ToArray());
    }

    /// <summary>
    /// One timeline item with its owning record id, timestamp and status, as read from the item
    /// query.
    /// </summary>
    private record ProcessingProgramRecordItemData(
        long Id,
        long RecordId,
        DateTimeOffset Date,
        MachineProgramStatus Status);

    /// <summary>
    /// One download row reduced to the match key (record id and timestamp) plus its check result.
    /// </summary>
    private record DownloadProgramRecordData(
        long RecordId,
        DateTimeOffset Timestamp,
        ProgramTextCheckResult ProgramTextCheckResult);

    /// <summary>
    /// A flattened version row, converted per record into SuitableControlProgramVersionInfo.
    /// </summary>
    private record SuitableVersionData(
        long RecordId,
        long VersionId,
        long ControlProgramId,
        string Name,
        int VersionNumber);
}
