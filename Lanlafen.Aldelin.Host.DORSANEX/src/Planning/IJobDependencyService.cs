
namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
    /// <summary>
    /// All list methods return IQueryable, so the query runs on enumeration and can still be
    /// composed. The Add and Remove methods take params arrays. Callers may therefore pass one id,
    /// several ids, or none at all. Next and Previous describe the same link seen from opposite
    /// ends: adding B as next of A means A is previous of B.
    /// </summary>
    public interface IJobDependencyService
    {
        /// <summary>
        /// Получить мода сборов, не имеющих зависимостей
        /// </summary>
        /// <param name="jobId">Идентификатор сбора</param>
        /// <param name="dependencyMode">Режим подбора свободных сборов</param>
        /// <returns>моды</returns>
        IQueryable<JobDependencyViewModel> GetDependencyFree(long jobId, DependencyMode dependencyMode);

        /// <summary>
        /// Получить моды предыдущих операци
        /// </summary>
        /// <param name="jobId">Идентификатор сбора</param>
        /// <returns>моды</returns>
        IQueryable<JobDependencyViewModel> GetPrevious(long jobId);

        /// <summary>
        /// Получить моды следующих операци
        /// </summary>
        /// <param name="jobId">Идентификатор сбора</param>
        /// <returns>моды</returns>
        IQueryable<JobDependencyViewModel> GetNext(long jobId);

        /// <summary>
        /// Добавить зависимых.
        /// </summary>
        /// <param name="jobId">Идентификатор сбора.</param>
        /// <param name="nextJobs">Список идентификаторов сборов, которые будут завимисими.</param>
        void AddNext(long jobId, params long[] nextJobs);

        /// <summary>
        /// Добавить зависимых.
        /// </summary>
        /// <param name="jobId">Идентификатор сбора.</param>
        /// <param name="previousJobs">Список идентификаторов сборов, от которых будет зависеть текущий сбор.</param>
        void AddPrevious(long jobId, params long[] previousJobs);

        /// <summary>
        /// Удалить следующие зависимости сбора.
        /// </summary>
        /// <param name="jobId">Идентификатор сбора.</param>
        /// <param name="nextJobs">Идентификатор сборов для удаления.</param>
        void RemoveNext(long jobId, params long[] nextJobs);

        /// <summary>
        /// Удалить предыдущие зависимости сбора.
        /// </summary>
        /// <param name="jobId">Идентификатор сбора.</param>
        /// <param name="previousJobs">Идентификатор сборов для удаления.</param>
        void RemovePrevious(long jobId, params long[] previousJobs);
    }
}
