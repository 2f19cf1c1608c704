/*
 * Obtains login cookies from an upstream gateway for this instance and caches them for reuse.
 * GetCookiesAsync lets one caller at a time through a one-slot semaphore. When the cache is empty,
 * RefreshCookiesAsync reads the gateway URL from options, builds a JSON body from the first stored
 * instance's id and secret, posts it, and stores every Set-Cookie value. ResetAsync clears the
 * cache under the same semaphore, so the next GetCookiesAsync logs in again. A failed refresh
 * throws before assigning, so the cache stays null and the next call tries again.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Microservice.Exceptions;
using DORSANEX.Messenger.Core.Options;
using DORSANEX.Messenger.Dto;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;

namespace DORSANEX.Messenger.Core.Security;

public class UpstreamRequestCookieProvider
{
    public const string CookiesHeader = "Set-Cookie";
    
    public const string GatewayApiRoute = "api/Account/InstanceLogin";
    
    private readonly IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> upstreamOptionsExecutor;
    private readonly IHttpClientFactory httpClientFactory;
    private readonly IInScopeExecutor<IReadRepository<MessengerInstance>> repositoryInScopeExecutor;
    
    /// <summary>
    /// Cached cookie values, read and written only while semaphoreSlim is held. Null means they
    /// were never fetched or were reset.
    /// </summary>
    private string[] cookies;
    /// <summary>
    /// Initial and maximum count are both 1, so at most one caller reads, refreshes or clears the
    /// cache at a time.
    /// </summary>
    private readonly SemaphoreSlim semaphoreSlim = new(1,1);
    
    private readonly HttpClient httpClient;
    private readonly AsyncRetryPolicy policy;

    public UpstreamRequestCookieProvider(IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> upstreamOptionsExecutor, IHttpClientFactory httpClientFactory, IInScopeExecutor<IReadRepository<MessengerInstance>> repositoryInScopeExecutor)
    {
        this.upstreamOptionsExecutor = upstreamOptionsExecutor;
        this.httpClientFactory = httpClientFactory;
        this.repositoryInScopeExecutor = repositoryInScopeExecutor;
    }

    /// <summary>
    /// Returns the first record the repository yields, or null when none is stored. The read runs
    /// inside a scope created by the executor.
    /// </summary>
    private MessengerInstance GetInstance()
    {
        return repositoryInScopeExecutor.ExecuteRead(x =>
        {
            return x.Get().FirstOrDefault();
        });
    }

    /// <summary>
    /// Throws before any HTTP call when no instance is stored, so a login is never attempted
    /// without credentials.
    /// </summary>
    private StringContent BuildRequestContent()
    {
        var instance = GetInstance();
        if (instance == null)
        {
            throw new InvalidOperationException("No credentials found.");
        }
        var requestBody = new
        {
            instanceId = instance.InstanceId,
            instanceSecret = instance.InstanceSecret,
        };
        
        return new StringContent(
            JsonConvert.SerializeObject(requestBody), 
            Encoding.UTF8, 
            "application/json");
    }

    /// <summary>
    /// Trim('/') strips slashes from both ends of the configured URL. A trailing slash therefore
    /// does not produce a double slash before the route.
    /// </summary>
    private async Task RefreshCookiesAsync(CancellationToken cancellationToken)
    {
        var url = upstreamOptionsExecutor.ExecuteRead(snapshot => snapshot.Value.RunDORSANEXMessengerUrl);
        if (url == null)
        {
            throw new InvalidOperationException("Unable to request cookies from gateway: gateway host is unknown. It is required to synchronize gateway with current microservice before requesting cookies.");
        }
        var request = new HttpRequestMessage(HttpMethod.Post, $"{url.Trim('/')}/{GatewayApiRoute}")
        {
            Content = BuildRequestContent(),
        };
        // The client is created per call under this class's name, so any settings registered for
        // that name apply to the login request.
        using var response = await httpClientFactory.CreateClient(GetType().Name).SendAsync(request, cancellationToken);
        // Only 200 counts as success. Any other status, including other 2xx codes, throws with the
        // response body or "No content" in the message.
        if (response.StatusCode != HttpStatusCode.OK)
        {
            var responseContentAsString = "No content";
            if (response.Content != null)
            {
                responseContentAsString = await response.Content?.ReadAsStringAsync();
            }
                
            throw new InvalidOperationException($"Unable to retrieve cookies: {responseContentAsString}");
        }
        // A 200 response without Set-Cookie headers also throws, leaving cookies null.
        if(!response.Headers.TryGetValues(CookiesHeader, out var cookiesResult))
        {
            throw new MissingResponseHeaderException("Unable to retrieve cookies", CookiesHeader);
        }

        // Every header value is kept, one array element per Set-Cookie line.
        cookies = cookiesResult.ToArray();
    }

    public async Task ResetAsync(CancellationToken cancellationToken = default)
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
            if (cookies == null)
            {
                // The refresh runs while the lock is held. Callers that arrive during a login wait
                // and then receive the fetched array instead of logging in again.
                await RefreshCookiesAsync(cancellationToken).ConfigureAwait(false);
            }
            // Returns the cached field itself, so every caller gets the same array instance.
            return cookies;
        }
        finally
        {
            semaphoreSlim.Release();
        }
    }
}
