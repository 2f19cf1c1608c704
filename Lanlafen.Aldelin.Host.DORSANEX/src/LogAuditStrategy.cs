/*
 * Publishes nothing and returns Skipped on every call, but writes an information log, at most once
 * a minute, saying that audit is enabled while its service is disconnected.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LogAuditStrategy : IAuditStrategy
{
    private readonly ILogger logger;
    private readonly Stopwatch timeSinceLastLog = new();
    private readonly TimeSpan maxFrequency = TimeSpan.FromMinutes(1);

    public LogAuditStrategy(ILogger logger)
    {
        this.logger = logger;
    }

    public Task<AuditPublishStatus> AuditAsync<TData>(TData data, CancellationToken cancellationToken = default)
    {
        // The stopwatch is not running before the first call, so the first call always logs;
        // Restart then opens the next one-minute quiet window.
        if (timeSinceLastLog.IsRunning && timeSinceLastLog.Elapsed < maxFrequency)
        {
            return Task.FromResult(AuditPublishStatus.Skipped);
        }

        logger.LogInformation("Audit is enable, but Audit microservice is disconnected. Please verify settings");
        
        timeSinceLastLog.Restart();

        return Task.FromResult(AuditPublishStatus.Skipped);
    }

    public void Dispose()
    { }
}
