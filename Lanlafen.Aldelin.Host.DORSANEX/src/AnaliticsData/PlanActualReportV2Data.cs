using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    /// <summary>
    /// Plan-versus-actual row in the V2 form, with time split by technology cycle.
    /// </summary>
    public class PlanActualReportV2Data
    {

        /// <summary>
        /// Id of the equipment
        /// </summary>
        public long EquipmentId { get; set; }

        /// <summary>
        /// Job
        /// </summary>
        public JobData JobInfo { get; set; }

        /// <summary>
        /// Запланированный период задания
        /// </summary>
        public PeriodData ScheduledPeriod { get; set; }

        /// <summary>
        /// Запланированное время выполнения по техпроцессу
        /// (только текущие операции по текущему циклу)
        /// </summary>
        public TimeSpan ScheduledDurationByTechnology { get; set; }

        /// <summary>
        /// This is the actual period of the job.
        /// </summary>
        public PeriodData ActualPeriod { get; set; }

        /// <summary>
        /// Actual working time with suspensions and overtimes taken out. It is computed by the
        /// caller.
        /// </summary>
        public TimeSpan ActualDurationWithoutSuspendsAndOvertimes { get; set; }

        /// <summary>
        /// Фактическое время сгруппированное по циклу техпроцесса
        /// </summary>
        public (int Cycle, TimeSpan? Duration)[] ActualDurationPerCycle { get; set; }

        /// <summary>
        /// Quantity planned for the job.
        /// </summary>
        public decimal ScheduledQuantity { get; set; }

        /// <summary>
        /// Информация по выпущенной продукции и исполнителям
        /// </summary>
        public ProductionV2Data ProductionInfo { get; set; }
    }
}
