using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    /// <summary>
    /// Данные по продолжительности нормативного и фактического времени,
    /// а так же простоев и переработок
    /// </summary>
    public class TimeStatisticV2Data
    {
        /// <summary>
        /// Время выполнения задания по нормативному времени
        /// </summary>
        public TimeSpan TotalNormTime { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Информация по фактическим трудозатратам (переработки)
        /// </summary>
        public ReasonDurationData[] OvertimeDurations { get; set; } = Array.Empty<ReasonDurationData>();

        /// <summary>
        /// Информация по фактическому времени приостановки операции
        /// </summary>
        public ReasonDurationData[] OperationRunSuspendDurations { get; set; } = Array.Empty<ReasonDurationData>();
    }
}
