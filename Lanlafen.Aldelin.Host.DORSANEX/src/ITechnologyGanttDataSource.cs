using System;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// База данных для диаграммы заказов, циклов и операций в сравнении с программами и плановой систематикой.
    /// </summary>
    public interface ITechnologyGanttDataSource
    {
        /// <summary>
        /// Получить список заказов.
        /// </summary>
        /// <param name="equipmentId">Id оборудования.</param>
        /// <param name="dateFrom">Левая граница временного интервала.</param>
        /// <param name="dateUntil">Правая граница временного интервала.</param>
        /// <param name="now">Локальное время.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список заказов.</returns>
        Task<OrderGanttSegment[]> GetOrdersAsync(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil, DateTimeOffset now, CancellationToken cancellationToken);

        /// <summary>
        /// Получить детальные параметры заказа.
        /// </summary>
        /// <param name="orderId">Id заказа.</param>
        /// <param name="now">Локальное время.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Детальные параметры заказа. (для всплывающего меню)</returns>
        Task<OrderGanttSegmentDetails> GetOrderDetailsAsync(long orderId, DateTimeOffset now, CancellationToken cancellationToken);

        /// <summary>
        /// Получить список циклов.
        /// </summary>
        /// <param name="equipmentId">Id оборудования.</param>
        /// <param name="dateFrom">Левая граница временного интервала.</param>
        /// <param name="dateUntil">Правая граница временного интервала.</param>
        /// <param name="now">Локальное время.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список циклов.</returns>
        Task<CycleGanttSegment[]> GetCyclesAsync(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil, DateTimeOffset now, CancellationToken cancellationToken);

        /// <summary>
        /// Получить список операций.
        /// </summary>
        /// <param name="equipmentId">Id оборудования.</param>
        /// <param name="dateFrom">Левая граница временного интервала.</param>
        /// <param name="dateUntil">Правая граница временного интервала.</param>
        /// <param name="now">Локальное время.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список операций.</returns>
        Task<OperationGanttSegment[]> GetOperationsAsync(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil, DateTimeOffset now, CancellationToken cancellationToken);

        /// <summary>
        /// Получить детальные параметры операции.
        /// </summary>
        /// <param name="operationId">Id операции.</param>
        /// <param name="now">Локальное время.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Детальные параметры операции. (для всплывающего меню)</returns>
        Task<OperationGanttSegmentDetails> GetOperationDetailsAsync(long operationId, DateTimeOffset now, CancellationToken cancellationToken);
    }
}
