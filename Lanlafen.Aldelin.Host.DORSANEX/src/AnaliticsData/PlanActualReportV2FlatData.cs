/*
 * Turns a version 2 plan-versus-actual entry into a row tied to one flat production detail item.
 * The row carries a first-level index, an optional second-level index and an optional custom
 * height.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class PlanActualReportV2FlatData : PlanActualReportV2Data, IMergedRowIndex, IRowCustomHeight
    {
        /// <summary>
        /// Copies all nine inherited properties from the source entry. ProductionInfo and the
        /// ActualDurationPerCycle array are shared references, so a change to their contents
        /// through one row shows in every row built from the same entry.
        /// </summary>
        public PlanActualReportV2FlatData(PlanActualReportV2Data planActualData, ProductionV2FlatDataItem detail,
            long mergedRowIndex, long? mergedRowIndexLevel2)
        {
            this.EquipmentId = planActualData.EquipmentId;
            this.JobInfo = planActualData.JobInfo;
            this.ScheduledPeriod = planActualData.ScheduledPeriod;
            this.ActualPeriod = planActualData.ActualPeriod;
            this.ActualDurationWithoutSuspendsAndOvertimes = planActualData.ActualDurationWithoutSuspendsAndOvertimes;
            this.ScheduledQuantity = planActualData.ScheduledQuantity;
            this.ProductionInfo = planActualData.ProductionInfo;
            Detail = detail;
            this.ScheduledDurationByTechnology = planActualData.ScheduledDurationByTechnology;
            this.ActualDurationPerCycle = planActualData.ActualDurationPerCycle;
            MergedRowIndex = mergedRowIndex;
            MergedRowIndexLevel2 = mergedRowIndexLevel2;
        }

        public long MergedRowIndex { get; private set; }

        public long? MergedRowIndexLevel2 { get; set; }

        /// <summary>
        /// The constructor leaves this null until it is assigned.
        /// </summary>
        public int? RowCustomHeight { get; set; }

        public ProductionV2FlatDataItem Detail { get; set; }
    }
}
