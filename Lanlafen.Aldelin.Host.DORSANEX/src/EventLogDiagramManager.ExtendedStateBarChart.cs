using Lanlafen.Orm;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class EventLogDiagramManager
    {
        /// <summary>
        /// Данные для графика состояний станков с данными по причинам простоев: for each available equipment of the filter,
        /// the time in each machine state over the period and, within a state, the time of each downtime reason set in it.
        /// Open records and reasons run up to now; everything is clipped to the period.
        /// </summary>
        public ExtendedStateBarChartData GetExtendedStateBarChartData(DepartmentEventFilter filter)
        {
            var now = timeProvider.Now;
            var from = filter.DateTimeOffsetFrom;
            var until = filter.DateTimeOffsetUntil;
            TimeSpan Clipped(DateTimeOffset start, DateTimeOffset? end)
            {
                var clippedStart = start < from ? from : start;
                var clippedEnd = (end ?? now) > until ? until : end ?? now;
                return clippedEnd > clippedStart ? clippedEnd - clippedStart : TimeSpan.Zero;
            }

            var result = new ExtendedStateBarChartData(DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Default).Id);
            foreach (var reason in Query.All<ReferenceBookReasonsOfDowntime>().ToArray())
                result.ReasonNamesAndColors[reason.Id] = Tuple.Create(reason.Name, reason.Color);

            var equipmentIds = equipmentDataService.GetAvailableEquipments<EquipmentIdent>(filter.ItemIds?.ToArray())
                .Select(x => x.Id).ToArray();
            var equipments = Query.All<Equipment>()
                .Where(x => equipmentIds.Contains(x.Id))
                .Select(x => new { x.Id, x.Name, x.InventoryNumber })
                .ToArray();
            foreach (var equipment in equipments.OrderBy(x => x.Name))
            {
                var data = new ExtendedStateBarChartEquipmentData(equipment.Id, equipment.Name, equipment.InventoryNumber);
                var records = Query.All<EquipmentStateRecord>()
                    .Where(x => x.Equipment.Id == equipment.Id && x.StartDate < until && (x.EndDate == null || x.EndDate > from))
                    .Select(x => new { x.Type, x.StartDate, x.EndDate })
                    .ToArray();
                foreach (var state in records.GroupBy(x => x.Type))
                    data.StateDatas.Add(new ExtendedStateBarChartStateData(state.Key,
                        state.Aggregate(TimeSpan.Zero, (sum, x) => sum + Clipped(x.StartDate, x.EndDate))));

                var reasons = Query.All<DowntimeReason>()
                    .Where(x => x.DowntimeInfo.Record.Equipment.Id == equipment.Id && x.StartDate < until && (x.EndDate == null || x.EndDate > from))
                    .Select(x => new { x.DowntimeInfo.Record.Type, ReasonId = x.Reason.Id, x.StartDate, x.EndDate })
                    .ToArray();
                foreach (var reason in reasons)
                {
                    var stateData = data.StateDatas.FirstOrDefault(x => x.State == reason.Type);
                    if (stateData == null)
                        continue;
                    stateData.ReasonDurations.TryGetValue(reason.ReasonId, out var duration);
                    stateData.ReasonDurations[reason.ReasonId] = duration + Clipped(reason.StartDate, reason.EndDate);
                }

                result.EquipmentDatas.Add(data);
            }

            return result;
        }
    }
}
