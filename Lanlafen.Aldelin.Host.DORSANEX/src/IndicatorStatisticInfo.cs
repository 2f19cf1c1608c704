namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Статистика по показателю
    /// </summary>
    public class IndicatorStatisticInfo
    {
        /// <summary>
        /// Конструктор <see cref="IndicatorStatisticInfo"/>.
        /// </summary>
        /// <param name="minValue">Минимальное значение.</param>
        /// <param name="maxValue">Максимальное значение.</param>
        /// <param name="avgValue">Среднее значение.</param>
        public IndicatorStatisticInfo(double minValue, double maxValue, double avgValue)
        {
            // Values are stored as given, with no check that min is not above max or that the
            // average lies between them. The object cannot be changed after construction.
            MinValue = minValue;
            MaxValue = maxValue;
            AvgValue = avgValue;
        }

        /// <summary>
        /// Минимальное значение
        /// </summary>
        public double MinValue { get; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        public double MaxValue { get; }

        /// <summary>
        /// Среднее значение
        /// </summary>
        public double AvgValue { get; }
    }
}
