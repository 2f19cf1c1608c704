using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics.Interfaces
{
    /// <summary>
    /// Интерфейс сервиса, предоставляющий методы для получения данных для Ганта.
    /// </summary>
    public interface IGanttService
    {
        /// <summary>
        /// Получить расширенную сводку по рабочим центрам.
        /// </summary>
        /// <param name="request">Запрос на получение сводки.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<GanttBatchExtendedSummaryDto[]> GetExtendedWorkCenterSummaryAsync(GanttBatchSummaryRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// Получить сводку по фактическому состоянию оборудования.
        /// </summary>
        /// <param name="request">Запрос на получение сводки.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<GanttBatchSummaryDto[]> GetEquipmentSummaryWithStateCoverTypesAsync(GanttBatchSummaryRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// Получить список типов покрытия состояний ЕО.
        /// </summary>
        /// <param name="request">Информация для получения сводки.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task<GanttBatchSummaryDto[]> GetEquipmentStateCoverTypesAsync(GanttBatchSummaryRequest request, CancellationToken cancellationToken);
    }
}
