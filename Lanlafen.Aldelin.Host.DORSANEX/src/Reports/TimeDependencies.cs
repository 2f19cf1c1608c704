namespace Lanlafen.Aldelin.Host.DORSANEX.Reports
{
    /// <summary>
    /// Класс время и задержки.
    /// </summary>
    public class TimeDependencies : ITimeDependencies
    {
        /// <summary>
        /// Возвращает результат задержки.
        /// </summary>
        /// <param name="duration"> Продолжительность. </param>
        /// <param name="cancellationToken"> Токен отмены. </param>
        /// <returns> Время выполнения. </returns>
        public Task DelayAsync(TimeSpan duration, CancellationToken cancellationToken)
            => Task.Delay(duration, cancellationToken);

        /// <summary>
        /// Возвращает текущее время запуска.
        /// </summary>
        public DateTimeOffset Now => DateTimeOffset.Now;
    }
}
