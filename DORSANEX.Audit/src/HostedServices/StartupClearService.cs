/*
 * Runs the cleanup of UserAction and UserSessionRecord data as a reconfigurable background service
 * driven by StorageCleaningOptions. Each time the options are applied, it builds a new clear
 * service over the current domain and registers each type whose settings pass IsValid, all inside
 * one transaction. The task then waits for cancellation, and only then stops the clear service.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Audit.Options;
using DORSANEX.CommonServices.ClearService;
using DORSANEX.CommonServices.SessionExecutor;
using DORSANEX.Core.DO.Domain;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.HostedServices;

/// <summary>
/// This service will be create clear service and start the clear of types at start up
/// </summary>
public class StartupClearService : ReconfigurableBackgroundService<StorageCleaningOptions>
{
    private readonly IDomainProvider domainProvider;
    private readonly Microsoft.Extensions.Logging.ILogger<StartupClearService> logger;
    /// <summary>
    /// Replaced on every run of the delegate, so the cancellation callback stops whichever instance
    /// was built last.
    /// </summary>
    private IClearService clearService;

    public StartupClearService(IDomainProvider domainProvider, ILogger<StartupClearService> logger, IOptionsMonitor<StorageCleaningOptions> options) 
        : base(logger, options)
    {
        this.domainProvider = domainProvider;
        this.logger = logger;
    }

    protected override ReconfigurableService<StorageCleaningOptions> CreateReconfigurableService()
        => new((options, cancellationToken) =>
        {
            var userAction = options.UserAction;
            var userSession = options.UserSession;
            ISessionExecutor executor = new SessionExecutor(domainProvider.Domain);
            IClearJournalDataService dataService = new ClearJournalDataService();
            IEntityRemovalService removalService = new EntityRemovalService();
            clearService = new ClearService(executor, dataService, (logger as Microsoft.Extensions.Logging.ILogger), removalService);
            // The Add calls run inside an opened, activated session and transaction, and
            // tr.Complete() is reached only if every check and Add finishes without throwing.
            using (var session = domainProvider.Domain.OpenSession())
            using (session.Activate())
            using (var tr = session.OpenTransaction())
            {
                // A type with DayCount 0 and RecordCount 0, or with no TimeStampFieldName, is
                // skipped silently and gets no log line.
                if (IsValid(userAction))
                {
                    clearService.Add(nameof(UserAction), userAction.DayCount, userAction.RecordCount);
                    logger.LogInformation("Started {0} for {1}", nameof(StartupClearService), nameof(UserAction));
                }
                if (IsValid(userSession))
                {
                    clearService.Add(nameof(UserSessionRecord), userSession.DayCount, userSession.RecordCount);
                    logger.LogInformation("Started {0} for {1}", nameof(StartupClearService), nameof(UserSessionRecord));
                }
                tr.Complete();
            }

            // The returned task stays pending until cancellation, then stops the clear service and
            // logs.
            return AwaitCancellation(() =>
            {
                clearService.Stop();
                logger.LogInformation("{0} stopped", nameof(StartupClearService));
            }, cancellationToken);

        });

    /// <summary>
    /// OptionService have to contain DayCount or RecordCount and TimeStampFieldName fields
    /// </summary>
    private bool IsValid<T>(StorageOptions<T> options) => (options.DayCount > 0 || options.RecordCount > 0) && !string.IsNullOrEmpty(options.TimeStampFieldName);

}
