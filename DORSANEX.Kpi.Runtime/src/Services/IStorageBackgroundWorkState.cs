using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Services
{
    /// <summary>
    /// Runs a storage's background work within a relative budget.
    /// </summary>
    public interface IStorageBackgroundWorkState
    {
        /// <returns>Work amount which were not done during this processing.</returns>
        Task<double> RunBackgroundTasksAsync(double relativeWorkAmount, CancellationToken cancellationToken);
    }
}
