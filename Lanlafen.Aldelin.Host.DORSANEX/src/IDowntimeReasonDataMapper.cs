/*
 * Declares mapping of equipment state records to an array of records enriched with downtime info.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeReasonDataMapper
    {
        EquipmentStateWithDowntimeInfoRecordModel[] GetModelsWithDowntimeInfo(List<EquipmentStateRecordModel> models);
    }
}
