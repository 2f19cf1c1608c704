/*
 * Attaches cookies from the upstream request cookie provider to outgoing HTTP requests as a
 * delegating handler. SendAsync tries to set the Cookie header and always forwards the request,
 * and ResetAsync passes a reset through to the provider.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Microservice.Exceptions;
using DORSANEX.Messenger.Core.Options;
using DORSANEX.Messenger.Dto;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;

namespace DORSANEX.Messenger.Core.Security;

/// <summary>
/// Добавляет данные об авторизации вышестоящего сервера
/// </summary>
public class UpstreamAuthorizationHandler: DelegatingHandler
{
    private readonly UpstreamRequestCookieProvider upstreamRequestCookieProvider;
    private readonly ILogger<UpstreamAuthorizationHandler> logger;

    public UpstreamAuthorizationHandler(UpstreamRequestCookieProvider upstreamRequestCookieProvider, ILogger<UpstreamAuthorizationHandler> logger)
    {
        this.upstreamRequestCookieProvider = upstreamRequestCookieProvider;
        this.logger = logger;
    }

    public Task ResetAsync(CancellationToken cancellationToken = default)
    {
        return upstreamRequestCookieProvider.ResetAsync(cancellationToken);
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        try
        {
            var cookies = await upstreamRequestCookieProvider.GetCookiesAsync(cancellationToken);
            // Remove before Add replaces an existing Cookie header; several cookies are joined
            // with ';' into one value.
            request.Headers.Remove("Cookie");
            request.Headers.Add("Cookie",  string.Join(";", cookies));
        }
        catch (Exception exception)
        {
            // A failure to get cookies is only logged, so the request is still sent; if the
            // provider threw, any Cookie header already on the request is left as it was.
            logger.LogError(exception, "Can not authorize request: {Uri}", request.RequestUri);
        }

        return await base.SendAsync(request, cancellationToken);
    }
}
