/*
 * Declares asynchronous enrollment against a given server endpoint, cancellable through an
 * optional token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDorsanexServerEnrollmentClient
    {
        Task EnrollAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default);
    }
}
