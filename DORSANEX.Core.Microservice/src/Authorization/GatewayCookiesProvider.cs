/*
 * Logs this service in to the gateway and caches the cookies it returns. GetCookiesAsync returns
 * the cached cookies and, while the cache is empty, posts the current security token to the
 * gateway host to fill it. ResetCookiesAsync empties the cache, so the next GetCookiesAsync logs
 * in again. Both take the same one-slot semaphore, so reads, refreshes and resets run one at a
 * time and a login is never sent twice at once. If a refresh throws, the cache stays empty and the
 * next call tries again.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Microservice.Exceptions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace DORSANEX.Core.Microservice.Authorization
{
    public class GatewayCookiesProvider : IGatewayCookiesProvider
    {
        /// <summary>
        /// JSON body of the login request; it serializes as {"ApplicationGuid":"&lt;token&gt;"}.
        /// </summary>
        private class Request
        {
            public Guid ApplicationGuid { get; set; }
        }

        /// <summary>
        /// Put in place of the token in error text, so the token never appears in exception
        /// messages.
        /// </summary>
        public const string HiddenSecurityToken = "[SecurityToken]";

        public const string CookiesHeader = "Set-Cookie";

        public const string GatewayApiRoute = "api/account/applicationLogin";

        /// <summary>
        /// Holds at most one caller at a time; it guards both the cookies field and the refresh.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        private readonly IInScopeExecutor<IOptionsSnapshot<GatewayOptions>> gatewayOptions;

        private readonly IGatewaySecurityTokenProvider gatewaySecurityProvider;

        private readonly IHttpClientFactory httpClientFactory;

        /// <summary>
        /// Null means not fetched yet or reset; any other value is the Set-Cookie values from the
        /// last successful login.
        /// </summary>
        private string[] cookies;

        /// <summary>
        /// Asks the factory for a new client on every access, named after the runtime type, so a
        /// registered client configuration with that name applies.
        /// </summary>
        private HttpClient httpClient => httpClientFactory.CreateClient(GetType().Name);

        public GatewayCookiesProvider(
            IInScopeExecutor<IOptionsSnapshot<GatewayOptions>> gatewayOptions,
            IGatewaySecurityTokenProvider gatewaySecurityProvider,
            IHttpClientFactory httpClientFactory)
        {
            this.gatewayOptions = gatewayOptions;
            this.gatewaySecurityProvider = gatewaySecurityProvider;
            this.httpClientFactory = httpClientFactory;
        }

        private StringContent BuildRequestContent(Guid applicatonGuid)
        {
            var request = new Request
            {
                ApplicationGuid = applicatonGuid
            };

            var content = JsonConvert.SerializeObject(request);
            var stringContent = new StringContent(content, System.Text.Encoding.UTF8, "application/json");
            return stringContent;
        }

        private async Task RefreshCookiesAsync(CancellationToken cancellationToken)
        {
            var host = gatewayOptions.ExecuteRead(snapshot => snapshot.Value.Host);

            if (host == null)
            {
                throw new InvalidOperationException("Unable to request cookies from gateway: gateway host is unknown. " +
                                                    "It is required to synchronize gateway with current microservice before requesting cookies.");
            }

            var applicationGuid = gatewaySecurityProvider.GetSecurityToken();
            var request = new HttpRequestMessage(HttpMethod.Post, $"{host.Trim('/')}/{GatewayApiRoute}");
            var content = BuildRequestContent(applicationGuid);
            request.Content = content;

            using (var response = await httpClient.SendAsync(request, cancellationToken))
            {
                // Only status 200 counts as success; any other status, including other 2xx codes,
                // throws.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    var errorDetails = "No content";
                    if (response.Content != null)
                    {
                        errorDetails = await response.Content?.ReadAsStringAsync();
                    }

                    // The response body may echo the token, so every copy of its string form is
                    // masked before it goes into the message.
                    errorDetails = errorDetails.Replace(applicationGuid.ToString(), HiddenSecurityToken);

                    throw new InvalidOperationException("Unable to retrieve cookies: " + errorDetails);
                }

                if (!response.Headers.TryGetValues(CookiesHeader, out var cookies))
                {
                    throw new MissingResponseHeaderException("Unable to retrieve cookies", CookiesHeader);
                }

                // Every Set-Cookie value is kept, in header order.
                this.cookies = cookies.ToArray();
            }
        }

        public async Task ResetCookiesAsync(CancellationToken cancellationToken = default)
        {
            await semaphoreSlim.WaitAsync(cancellationToken);
            cookies = null;
            semaphoreSlim.Release();
        }

        public async Task<string[]> GetCookiesAsync(CancellationToken cancellationToken = default)
        {
            await semaphoreSlim.WaitAsync(cancellationToken);
            try
            {
                // The cache is checked under the semaphore, so callers that wait behind a refresh
                // get its result and don't log in again.
                if (cookies == null)
                {
                    await RefreshCookiesAsync(cancellationToken).ConfigureAwait(false);
                }
                return cookies;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }
    }
}
