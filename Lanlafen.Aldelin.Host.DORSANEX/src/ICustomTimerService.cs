using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Сервис запуска пользовательских таймеров. </summary>
    public interface ICustomTimerService
    {
        /// <summary>
        /// Завершение работы таймера.
        /// </summary>
        /// <typeparam name="TIdentifier">Тип идентификатора записи.</typeparam>
        /// <param name="timer">Таймер.</param>
        /// <param name="programRecordId">Идентификатор записи.</param>
        Task CompleteAsync<TIdentifier>(CustomTimer<TIdentifier> timer, TIdentifier programRecordId);

        /// <summary> Создание таймера. </summary>
        /// <typeparam name="TIdentifier">Тип идентификатора записи.</typeparam>
        /// <param name="scheduledAction">Запуск событий таймера.</param>
        /// <param name="logger">Логер.</param>
        /// <returns>Таймер.</returns>
        CustomTimer<TIdentifier> Create<TIdentifier>(IScheduledAction<TIdentifier> scheduledAction, ILogger logger);

        /// <summary>
        /// Запуск таймера.
        /// </summary>
        /// <typeparam name="TIdentifier">Тип идентификатора записи.</typeparam>
        /// <param name="timer">Таймер.</param>
        /// <param name="programRecordId">Идентификатор записи.</param>
        void Start<TIdentifier>(CustomTimer<TIdentifier> timer, TIdentifier programRecordId);
    }
}
