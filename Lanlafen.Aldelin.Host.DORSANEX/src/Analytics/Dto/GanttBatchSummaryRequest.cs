/*
 * Input for a batch Gantt summary: which equipment, which time periods and which state cover types
 * to show.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto
{
    public class GanttBatchSummaryRequest
    {
        public long[] EquipmentIdList { get; set; }
        public TimePeriod[] Periods { get; set; }
        public StateCoverType[] ShowJobTypes { get; set; }
    }
}
