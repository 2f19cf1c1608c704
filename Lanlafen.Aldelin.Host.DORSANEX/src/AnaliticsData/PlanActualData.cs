using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    /// <summary>
    /// One plan-versus-actual row for a job on one piece of equipment.
    /// </summary>
    public class PlanActualData
    {
        public long EquipmentId { get; set; }  
        public JobData JobInfo { get; set; }
        public PeriodData ScheduledPeriod { get; set; }
        public PeriodData ActualPeriod { get; set; }
        public decimal ScheduledQuantity { get; set; }
        /// <summary>
        /// This is zero unless the caller sets it.
        /// </summary>
        public TimeSpan StartDelay { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Статистика по работам на оборудовании
        /// </summary>
        public TimeStatisticData StatisticData { get; set; }

        /// <summary>
        /// Информация по выпущенной продукции и исполнителям
        /// </summary>
        public ProductionData ProductionInfo { get; set; }
    }
}
