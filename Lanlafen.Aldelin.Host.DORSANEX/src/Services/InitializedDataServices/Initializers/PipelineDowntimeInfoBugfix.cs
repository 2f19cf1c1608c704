/*
 * Creates downtime info for equipment state records that started on or after a fixed date, are in
 * a downtime state according to DowntimeReasonService's predicate, and are not yet referenced by
 * any DowntimeInfo.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
    [DataInitializer("PipelineDowntimeInfoBugfix")]
    public class PipelineDowntimeInfoBugfix : IDataInitializer
    {
        private readonly IDowntimeInfoService downtimeInfoService;
        private readonly ILogger<PipelineDowntimeInfoBugfix> logger;

        public PipelineDowntimeInfoBugfix(IDowntimeInfoService downtimeInfoService, ILogger<PipelineDowntimeInfoBugfix> logger)
        {
            this.downtimeInfoService = downtimeInfoService;
            this.logger = logger;
        }

        public void OnInitialize()
        {
            var bugStartDate = new DateTimeOffset(new DateTime(2021, 10, 20));
            var recordsSinceEpDayNotUsed = Query.All<EquipmentStateRecord>().Where(x => x.StartDate >= bugStartDate);
            var recordsUsed = Query.All<DowntimeInfo>().Select(x => x.Record);
            // ToArray builds the list before anything is created, so the loop walks a fixed array
            // rather than the live query.
            var recordsMaybeRequiredRecalc = recordsSinceEpDayNotUsed.Except(recordsUsed)
                .Where(DowntimeReasonService.IsRecordInDowntimeStatePredicate).ToArray();
            foreach (var record in recordsMaybeRequiredRecalc)
            {
                // A failure for one record is logged and the loop continues with the next record.
                try
                {
                    downtimeInfoService.Create(record.Id);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Error");
                }
            }
        }

        public void OnStart()
        {
        }
    }
}
