/*
 * One item of a batch Gantt reply, pairing an equipment id with its Gantt result.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto
{
    public class GanttBatchSummaryDto
    {
        public long EquipmentId { get; set; }
        public EquipmentSummaryWithStateCoverTypesGanttResult GanttResult { get; set; }
    }
}
