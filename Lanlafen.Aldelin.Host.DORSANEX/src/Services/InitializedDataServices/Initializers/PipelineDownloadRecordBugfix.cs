/*
 * Repairs download records that were saved with duplicate timestamps. OnInitialize finds the
 * earliest timestamp shared by two or more downloads of one processing record. It then loads the
 * uploaded items and the downloads of records started from that point on, keeping only records
 * with more than one of each. For each record whose downloads all carry a single timestamp, the
 * item timestamps are queued newest-created first and handed to downloads in descending id order
 * through GetNextTimeStamp, which consumes the queue as it goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
    [DataInitializer("PipelineDownloadRecordBugfix")]
    public class PipelineDownloadRecordBugfix : IDataInitializer
    {
        private readonly ILogger<PipelineDownloadRecordBugfix> log;

        public PipelineDownloadRecordBugfix(ILogger<PipelineDownloadRecordBugfix> log)
        {
            this.log = log;
        }

        /// <summary>
        /// Timestamp for download, possibly updated from ProcessingProgramRecordItem
        /// </summary>
        private DateTimeOffset GetNextTimeStamp(Queue<(DateTimeOffset time, DateTime created)> orderedTimeStamps, long recordId, DownloadProgramRecord download)
        {
            // Each item is dequeued whether it is accepted or not, so an item goes to at most one
            // download and a rejected item is lost to later downloads; the loop ends when it finds
            // an item created before the download or when the queue runs dry.
            while (true)
            {
                if (orderedTimeStamps.Count == 0)
                {
                    log.LogWarning($"Unable to find item of record {recordId} for download record {download.Id}");
                    // With no items left the download keeps its own timestamp, so the caller's
                    // comparison sees no change and nothing is written.
                    return download.Timestamp;
                }
                var item = orderedTimeStamps.Dequeue();
                if (item.created < download.CreatedOn)
                    return item.time;
                log.LogWarning($"Possible host unavailability during downloads for record {recordId} (download creation ({download.CreatedOn}) is less then item creation ({item.created}))");
            }
        }

        public void OnInitialize()
        {
            // This is the earliest timestamp that appears on more than one download of the same
            // processing record; null means there are no duplicates and the method does nothing.
            var dProcRecords = Query.All<DownloadProgramRecord>()
                .GroupBy(x => new { x.ProcessingProgramRecord.Id, x.Timestamp })
                .Where(x => x.Count() > 1)
                .Select(x => new { x.Key.Timestamp })
                .OrderBy(x => x.Timestamp)
                .FirstOrDefault();

            if (dProcRecords == null)
                return;

            var firstDayOfRelease = dProcRecords.Timestamp;

            var uploads = Query.All<ProcessingProgramRecordItem>().Where(x => x.Record.StartDate >= firstDayOfRelease && x.Status == ProcessingStatus.Uploaded)
                .Select(x => new { RecordId = x.Record.Id, RecordTimeStamp = x.Record.StartDate, ItemTimeStamp = x.Date, ItemCreateOn = x.CreatedOn })
                .GroupBy(x => x.RecordId)
                .Where(x => x.Count() > 1)
                .ToArray();

            if (uploads.Length == 0)
                return;

            var downloads = Query.All<DownloadProgramRecord>().Where(x => x.ProcessingProgramRecord.StartDate >= firstDayOfRelease)
                .Select(x => new { RecordId = x.ProcessingProgramRecord.Id, Download = x })
                .GroupBy(x => x.RecordId)
                .Where(x => x.Count() > 1)
                .ToArray()
                .ToDictionary(x => x.Key);

            if (downloads.Count == 0)
                return;
            log.LogInformation($"Found {uploads.Length} entries and {downloads.Select(x => x.Value.Count()).Sum()} uploads for processing with start date = {firstDayOfRelease}");
            var counter = -1;
            foreach (var upload in uploads)
            {
                counter++;
                // The counter starts at -1, so the first record logs at 0 and every 100th record
                // logs after that.
                if (counter % 100 == 0)
                    log.LogInformation($"Processed {counter} of {uploads.Length} records");

                var first = upload.Select(x => x.RecordTimeStamp).First();
                if (!downloads.TryGetValue(upload.Key, out var prec))
                    continue;

                var orderedDownloads = prec.OrderByDescending(x => x.Download.Id).ToArray();
                if (orderedDownloads.Length <= 1)
                    continue;

                // Records whose downloads already have differing timestamps are left alone; only a
                // fully duplicated set is rewritten.
                if (orderedDownloads.Select(x => x.Download.Timestamp).Distinct().Count() > 1)
                    continue;

                var orderedTimeStamps = new Queue<(DateTimeOffset time, DateTime created)>(upload
                    .Select(x => (x.ItemTimeStamp, x.ItemCreateOn))
                    .OrderByDescending(x => x.ItemCreateOn)
                    .ThenByDescending(x => x.ItemTimeStamp));

                // Example: downloads 7 and 5 share timestamp T, and items were created at C3 > C2
                // > C1. Download 7 takes the time of the C3 item if that item was created before
                // download 7; otherwise C3 is dropped and C2 is tried. Download 5 then gets the
                // next remaining item.
                foreach (var download in orderedDownloads.OrderByDescending(x => x.Download.Id))
                {
                    var nextTimeStamp = GetNextTimeStamp(orderedTimeStamps, download.RecordId, download.Download);
                    if (nextTimeStamp != download.Download.Timestamp)
                        download.Download.SetProperty("Timestamp", nextTimeStamp);
                }
            }

            log.LogInformation("Processing completed");
        }

        public void OnStart()
        {
        }
    }
}
