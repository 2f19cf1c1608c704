
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    /// <summary>
    /// Both overloads share the same range. The model overload lets a caller that already holds the
    /// indicator pass it instead of its id.
    /// </summary>
    public interface IIndicatorGanttDataSource
    {
        /// <summary>
        /// Returns an array, so the points are fully read when the call returns. Any reading runs
        /// synchronously on the caller's thread.
        /// </summary>
        IndicatorPoint[] GetIndicatorData(long indicatorId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken = default);

        IndicatorPoint[] GetIndicatorData(IndicatorSimpleModel indicator, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken = default);

        /// <summary>
        /// Получение записей проверки индикатора за период.
        /// </summary>
        /// <param name="indicatorId">Идентификатор индикатора.</param>
        /// <param name="start">Дата начала выбора графика.</param>
        /// <param name="end">Дата окончания выбора графика.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<IndicatorValidationRecordGanttSegment[]> GetValidationRecordsAsync(long indicatorId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken);
    }
}
