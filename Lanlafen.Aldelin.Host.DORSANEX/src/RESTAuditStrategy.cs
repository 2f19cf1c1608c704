/*
 * Sends each audit record as a JSON POST through the microservice client and tracks whether the
 * audit service is reachable in one shared field of UTC ticks. Zero means available. A non-success
 * response other than 500 sets a deadline 30 seconds ahead, and until it passes, calls skip unless
 * the deadline lapses while they wait for the probe semaphore. Any successful post clears the
 * deadline. Dispose releases the semaphore and the HttpClient, if one was built.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class RESTAuditStrategy : IAuditStrategy
{
    /// <summary>
    /// Built on first use only, so an instance that never posts never creates a client; each
    /// request times out after 10 seconds.
    /// </summary>
    private readonly Lazy<HttpClient> client = new(() => new HttpClient
    {
        Timeout = TimeSpan.FromSeconds(10),
    });

    private readonly BooleanLock disposeLock = new();

    private readonly TimeSpan unavailableRetryDelay = TimeSpan.FromSeconds(30);
    private readonly TimeSpan probeWaitTimeout = TimeSpan.FromMilliseconds(250);
    private readonly SemaphoreSlim auditRequestProbeSemaphore = new(1, 1);

    private readonly Uri uri;
    private readonly IMicroserviceClient microserviceClient;
    /// <summary>
    /// UTC ticks until which the service counts as down, with 0 meaning available; it is read and
    /// written only through Interlocked, so the 64-bit value is never torn.
    /// </summary>
    private long unavailableUntilTicks;

    public RESTAuditStrategy(IMicroserviceClient microserviceClient, Uri uri)
    {
        this.microserviceClient = microserviceClient;
        this.uri = uri;
    }

    public async Task<AuditPublishStatus> AuditAsync<TData>(TData data, CancellationToken cancellationToken = default)
    {
        if (ShouldDropBecauseUnavailable())
        {
            // One caller at a time may probe; others wait up to 250 ms and then skip. A cancelled
            // token makes WaitAsync throw instead of returning false.
            if (await auditRequestProbeSemaphore.WaitAsync(probeWaitTimeout, cancellationToken))
            {
                try
                {
                    // Re-reads the deadline after the wait and posts only if it has passed by now;
                    // otherwise the record is skipped without a request.
                    if (ShouldProbeAvailability())
                    {
                        try
                        {
                            await AuditPostAsync(data, cancellationToken);
                            SetClientAvailable();
                            return AuditPublishStatus.Published;
                        }
                        catch (MicroserviceIsUnavailableException)
                        {
                            SetClientUnavailable();
                            return AuditPublishStatus.Skipped;
                        }
                    }
                    else
                    {
                        return AuditPublishStatus.Skipped;
                    }
                }
                finally
                {
                    auditRequestProbeSemaphore.Release();
                }
            }
            else
            {
                return AuditPublishStatus.Skipped;
            }
        }

        // Every call takes this path once the deadline has passed, because
        // ShouldDropBecauseUnavailable then returns false.
        try
        {
            await AuditPostAsync(data, cancellationToken);
            SetClientAvailable();
            return AuditPublishStatus.Published;
        }
        catch (MicroserviceIsUnavailableException)
        {
            SetClientUnavailable();
            return AuditPublishStatus.Skipped;
        }
    }

    private bool ShouldDropBecauseUnavailable()
    {
        var currentUnavailableUntilTicks = Interlocked.Read(ref unavailableUntilTicks);

        if (currentUnavailableUntilTicks == 0)
        {
            return false;
        }

        // Example: a failure at tick T stores T + 300,000,000 (30 s at 100 ns per tick), and calls
        // made before that tick return true here.
        return DateTimeOffset.UtcNow.UtcTicks < currentUnavailableUntilTicks;
    }
    private bool ShouldProbeAvailability()
    {
        var currentUnavailableUntilTicks = Interlocked.Read(ref unavailableUntilTicks);

        if (currentUnavailableUntilTicks == 0)
        {
            return false;
        }

        return DateTimeOffset.UtcNow.UtcTicks >= currentUnavailableUntilTicks;
    }

    private void SetClientAvailable()
    {
        Interlocked.Exchange(ref unavailableUntilTicks, 0);
    }

    private void SetClientUnavailable()
    {
        Interlocked.Exchange(ref unavailableUntilTicks, DateTimeOffset.UtcNow.Add(unavailableRetryDelay).UtcTicks);
    }

    private async Task AuditPostAsync<TData>(TData data, CancellationToken cancellationToken)
    {
        var json = JsonConvert.SerializeObject(data);
        var content = new StringContent(json, Encoding.UTF8, "application/json");
        // Sent as the system user, who holds every permission the audit service declares; the user
        // behind the record travels in the record itself.
        var response = await microserviceClient.HandleImpersonatedRequestAsync(
            User.SystemUser,
            new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = content,
            }, req => client.Value.SendAsync(req, cancellationToken), cancellationToken).ConfigureAwait(false);

        // A 500 throws a plain Exception that AuditAsync does not catch, so it reaches the caller
        // and the deadline stays as it was; every other non-success status marks the service
        // unavailable.
        if (response.StatusCode == HttpStatusCode.InternalServerError)
        {
            throw new Exception("Internal server error");
        }

        if (!response.IsSuccessStatusCode)
        {
            throw new MicroserviceIsUnavailableException();
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposeLock.TryAcquire())
        {
            if (disposing)
            {
                // Checking IsValueCreated keeps disposal from building a client just to dispose
                // it.
                if (client?.IsValueCreated ?? false)
                {
                    client?.Value?.Dispose();
                }

                auditRequestProbeSemaphore.Dispose();
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
