/*
 * Pairs each equipment state record with its stored downtime info, fetched in one query for all
 * the records' ids and matched back by record id.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Attaches each state record's downtime info (with its reasons) to the record model.
    /// </summary>
    public class DowntimeReasonDataMapper : IDowntimeReasonDataMapper
    {
        public DowntimeReasonDataMapper()
        {
        }

        public EquipmentStateWithDowntimeInfoRecordModel[] GetModelsWithDowntimeInfo(List<EquipmentStateRecordModel> models)
        {
            var recordIds = models.Select(model => model.Id).ToArray();
            // ToList runs the query before ToDictionary, which throws if two infos share a record
            // id.
            var downtimeInfos = Query.All<DowntimeInfo>()
                .Where(info => recordIds.Contains(info.Record.Id))
                .ToList()
                .ToDictionary(info => info.Record.Id);

            // Order and length follow the input: ids [5, 7] with info only for 7 give [(5, null),
            // (7, info)].
            return models
                .Select(model => new EquipmentStateWithDowntimeInfoRecordModel(model,
                    downtimeInfos.TryGetValue(model.Id, out var info) ? new DowntimeInfoModel(info) : null))
                .ToArray();
        }
    }
}
