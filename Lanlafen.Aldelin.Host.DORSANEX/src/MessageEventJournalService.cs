/*
 * Builds the message event journal. A message is kept when the span from TimeStamp to EndTimeStamp
 * overlaps the filter range and its driver belongs to a work centre from GetWorkCenters. The base
 * GetData maps the query to rows and a count, and each row then lists the work centres on its
 * driver.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MessageEventJournalService : BaseJournalService<MessageEvent, MessageEventJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<MessageEventJournalViewModel> GetJournalData(JournalFilter filter)
        {
            var workCenters = GetWorkCenters(filter.ItemIds);
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
            MessageEventJournalViewModel[] events;
         
            var driverIdentifiers = result.Keys.ToArray();
            // This is an overlap test rather than a point-in-range test. A message raised before
            // the range start still counts while its EndTimeStamp is null or falls on or after
            // DateTimeFrom; for a 10:00 to 11:00 range, a message from 09:30 to 10:15 is kept.
            var  itemsFiltered = GetQueryable().Where(e => e.TimeStamp <= filter.DateTimeUntil &&
                                               (e.EndTimeStamp == null ||
                                               e.EndTimeStamp >= filter.DateTimeFrom))

                                              .Where(r => driverIdentifiers.Contains( r.DriverIdentifier));
            (events, int? recordsFiltered) = GetData(itemsFiltered, filter);

            foreach (var row in events)
            {

                // Every work centre sharing the row's driver is attached; the driver filter
                // ensures the key exists.
                row.WorkCenters = result[row.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
            }



            return new global::DORSANEX.Core.Grid.GridRequestResult<MessageEventJournalViewModel>()
            {
                Data = events,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public MessageEventJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<MessageEvent, MessageEventJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }


        #endregion


    }
}
