using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    /// <summary>
    /// Данные по продолжительности нормативного
    /// и фактического времени,
    /// а так же простоев и переработок
    /// </summary>
    public class TimeStatisticData
    {
        /// <summary>
        /// Время выполнения задания по нормативному времени
        /// </summary>
        public TimeSpan TotalNormTime { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Время работы на оборудовании
        /// </summary>
        public TimeSpan TotalActualTime { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Среднее время работы на оборудовании
        /// </summary>
        public TimeSpan AvgActualTime { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Времена простоя для данного оборудования
        /// по данному заданию
        /// </summary>
        public DowntimeData Downtimes { get; set; }
        /// <summary>
        /// Информация по фактическим трудозатратам
        /// </summary>
        public OvertimeData Overtimes { get; set; }

        /// <summary>
        /// Информация по дополнительным трудозатратам
        /// </summary>
        public OvertimeData AdditionalTimeOvertimes { get; set; }
    }
}
