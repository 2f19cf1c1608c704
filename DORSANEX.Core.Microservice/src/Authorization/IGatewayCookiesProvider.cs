/*
 * Supplies gateway cookies as a string array and can reset them; both async calls accept an
 * optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Core.Microservice.Authorization;

public interface IGatewayCookiesProvider
{
    Task<string[]> GetCookiesAsync(CancellationToken cancellationToken = default);

    Task ResetCookiesAsync(CancellationToken cancellationToken = default);
}
