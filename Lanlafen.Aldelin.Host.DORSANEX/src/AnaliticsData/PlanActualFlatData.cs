/*
 * Turns a plan-versus-actual entry into a row tied to one production detail item, with a row index
 * exposed through IMergedRowIndex.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class PlanActualFlatData : PlanActualData, IMergedRowIndex
    {
        /// <summary>
        /// Copies all eight inherited properties from the source entry. Reference values such as
        /// JobInfo, StatisticData and ProductionInfo are shared, not cloned, so every row built
        /// from one entry points to the same objects.
        /// </summary>
        public PlanActualFlatData(PlanActualData planActualData, ProductionDataItem detail, long mergedRowIndex)
        {
            this.EquipmentId = planActualData.EquipmentId;
            this.JobInfo = planActualData.JobInfo;
            this.ScheduledPeriod = planActualData.ScheduledPeriod;
            this.ActualPeriod = planActualData.ActualPeriod;
            this.ScheduledQuantity = planActualData.ScheduledQuantity;
            this.StartDelay = planActualData.StartDelay;
            this.StatisticData = planActualData.StatisticData;
            this.ProductionInfo = planActualData.ProductionInfo;
            Detail = detail;
            MergedRowIndex = mergedRowIndex;
        }

        public long MergedRowIndex { get; private set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public long? MergedRowIndexLevel2 { get; set; }

        public ProductionDataItem Detail { get; set; }
    }
}
