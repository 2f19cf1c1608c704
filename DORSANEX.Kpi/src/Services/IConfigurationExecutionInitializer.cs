/*
 * Contract for starting configuration execution, which can be cancelled through a token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Services
{
    public interface IConfigurationExecutionInitializer
    {
        Task StartAsync(CancellationToken cancellationToken);
    }
}
