/*
 * Attaches gateway cookies to every outgoing HTTP request as a delegating handler: SendAsync
 * fetches the cookies from the provider, replaces the Cookie header and passes the request on,
 * while ResetAsync lets callers clear the provider's cookies before a later request.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Microservice.Authorization;

namespace DORSANEX.Messenger.Core.Security;

/// <summary>
/// Добавляет данные об авторизации хоста
/// </summary>
public class HostAuthorizationHandler: System.Net.Http.DelegatingHandler
{
    private readonly IGatewayCookiesProvider gatewayCookiesProvider;

    public HostAuthorizationHandler(IGatewayCookiesProvider gatewayCookiesProvider)
    {
        this.gatewayCookiesProvider = gatewayCookiesProvider;
    }

    /// <summary>
    /// Drops the cached cookies so that the next request fetches new ones.
    /// </summary>
    public Task ResetAsync(CancellationToken cancellationToken = default)
    {
        return gatewayCookiesProvider.ResetCookiesAsync(cancellationToken);
    }

    protected override async Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var cookies = await gatewayCookiesProvider.GetCookiesAsync(cancellationToken);
        // Remove before Add replaces any Cookie value already on the request instead of adding a
        // second one.
        request.Headers.Remove("Cookie");
        request.Headers.Add("Cookie", string.Join(";", cookies));
        return await base.SendAsync(request, cancellationToken);
    }
}
