/*
 * One item of a batch Gantt reply: the extended Gantt result for a single equipment id together
 * with its main channel.
 */
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto
{
    public class GanttBatchExtendedSummaryDto
    {
        public long EquipmentId { get; set; }
        public int MainChannel { get; set; }
        public ExtendedWorkCenterSummaryWithStateCoverTypesGanttResult GanttResult { get; set; }
    }
}
