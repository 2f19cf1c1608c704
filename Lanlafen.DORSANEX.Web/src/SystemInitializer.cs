/*
 * Brings the host up in the background and reports progress through ISystemStatusProvider.
 * StartAsync awaits the signing key store, then launches StartInnerAsync without awaiting it, so
 * host startup continues while the domain is built. Each attempt builds the domain, ensures the
 * system user, groups and data, starts the runtime services, and registers permissions and routes.
 * Any exception records the error and the retry time, waits 30 seconds and tries again until an
 * attempt succeeds. StopAsync stops the host initializer and then the runtime services.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Web
{
  public class SystemInitializer : ISystemStatusProvider, IHostedService
  {
    /// <summary>
    /// Wait between failed attempts; SecondsUntilRetry also counts down from it.
    /// </summary>
    private readonly TimeSpan RETRY_TIMEOUT = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Set only while waiting after a failure, and cleared when the next attempt starts.
    /// </summary>
    private DateTime? nextRetryAt;

    private readonly DomainBuilder domainBuilder;

    private readonly IRouteManager routeManager;

    private readonly IServiceProvider serviceProvider;

    private readonly IUpdateSessionExecutor updateSessionExecutor;

    private readonly DorsanexHostSigningKeyStore signingKeyStore;

    private readonly ILogger<SystemInitializer> logger;

    public SystemStatus SystemStatus { get; private set; } = SystemStatus.Starting;
    public Exception StartupException { get; private set; }


    /// <summary>
    /// Whole seconds left until the next attempt, truncated toward zero: 12.7 seconds reads 12.
    /// Returns 0 when no retry is pending.
    /// </summary>
    public int SecondsUntilRetry {
      get {
        if (!nextRetryAt.HasValue) {
          return 0;
        }
        var seconds = (int)(nextRetryAt.Value - DateTime.Now).TotalSeconds;
        return seconds;
      }
    }

    public SystemInitializer(DomainBuilder domainBuilder, IRouteManager routeManager, IServiceProvider serviceProvider,
      IUpdateSessionExecutor updateSessionExecutor, DorsanexHostSigningKeyStore signingKeyStore, ILogger<SystemInitializer> logger)
    {
      this.domainBuilder = domainBuilder;
      this.routeManager = routeManager;
      this.serviceProvider = serviceProvider;
      this.updateSessionExecutor = updateSessionExecutor;
      this.signingKeyStore = signingKeyStore;
      this.logger = logger;
    }

    private void InitializeData()
    {
      updateSessionExecutor.ExecuteTransactionally(() => {
        var initialDataService = serviceProvider.GetRequiredService<InitialDataService>();

        initialDataService.Initialize();
      });
    }

    private void StartBackgroundServices()
    {
      // Starts the services in resolution order. The first failure is logged and rethrown, which
      // ends the current attempt; a retry runs the loop again from the first service.
      var runtimes = serviceProvider.GetServices<IRuntimeService>();
      foreach (var serviceToStart in runtimes) {
        var serviceName = serviceToStart.GetType().Name;
        logger.LogInformation("Starting runtime service {serviceName}", serviceName);
        try {
          serviceToStart.Start();
          logger.LogInformation("Runtime service {serviceName} started", serviceName);
        } catch (Exception exception) {
          logger.LogError(exception, "Runtime service {serviceName} start error", serviceName);
          throw;
        }
      }
    }

    private void StopBackgroundServices()
    {
      // Each Stop failure is logged and swallowed so that the remaining services are still
      // stopped.
      var runtimes = serviceProvider.GetServices<IRuntimeService>();
      foreach (var serviceToStop in runtimes) {
        string serviceName = serviceToStop.GetType().Name;
        try {
          serviceToStop.Stop();
        } catch (Exception exception) {
          logger.LogError(exception, "Cannot stop runtime service {serviceName}", serviceName);
        }
      }
    }

    private async Task StartInnerAsync(CancellationToken cancellationToken)
    {
      logger.LogInformation("Starting DORSANEX Host");
      // Loops only while an attempt ended in Error. If the token is cancelled during the wait,
      // Task.Delay throws out of the catch block and the loop ends with the status left at Error.
      do {
        try {
          logger.LogInformation("Building domain");
          // Reset at the start of every attempt so that status readers see Starting rather than
          // the previous failure.
          SystemStatus = SystemStatus.Starting;
          StartupException = null;
          nextRetryAt = null;
          var domain = domainBuilder.BuildDomain();
          // The static resolver captures this attempt's domain; a retry replaces it with the newly
          // built one.
          SessionManager.DomainResolver = () => domain;
          logger.LogInformation("Domain built successfully");

          logger.LogInformation("Initializing services");
          updateSessionExecutor.ExecuteTransactionally(() => {
            var securityService = serviceProvider.GetRequiredService<ISecurityService>();
            securityService.EnsureSystemUserExist();
            // The Administrators group exists before the data initializers, so a microservice
            // registered and synchronized by them grants it its permissions.
            serviceProvider.GetRequiredService<SecurityInitializer>().EnsureGroupsAndAdministrator();
          });

          InitializeData(); // not need to init in a single transaction because it's depend on tenant from ssession
          StartBackgroundServices(); // not need to start in a single transaction because some services has their own session
          // Permissions are ensured before routes, and routeManager.Initialize runs before either
          // initializer registers routes. Both initializers start last, all within one
          // transactional call.
          updateSessionExecutor.ExecuteTransactionally(() => {
            var initializer = serviceProvider.GetRequiredService<DorsanexHostInitializer>();
            var securityInitializer = serviceProvider.GetRequiredService<SecurityInitializer>();
            securityInitializer.EnsureSubjectPermission();
            initializer.EnsureSubjectPermission();
            routeManager.Initialize();
            initializer.RegisterRoutes(routeManager);
            securityInitializer.RegisterRoutes(routeManager);
            securityInitializer.Start();
            initializer.Start();
          });

          // Reached only when every step above succeeded, which ends the loop.
          this.SystemStatus = SystemStatus.Running;
          logger.LogInformation("Initialization completed");
        } catch (Exception ex) {
          logger.LogError(ex, "Error starting DORSANEX Host, waiting {RetryTimeout} before retry", RETRY_TIMEOUT);
          StartupException = ex;
          SystemStatus = SystemStatus.Error;
          nextRetryAt = DateTime.Now + RETRY_TIMEOUT;
          await Task.Delay(RETRY_TIMEOUT, cancellationToken);
          logger.LogInformation("Retrying initialization after error");
        }
      } while (this.SystemStatus == SystemStatus.Error);
    }

    /// <summary>
    /// Runs whether or not background startup finished, and ignores the token. The host initializer
    /// is stopped before the runtime services.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken)
    {
      var initializer = serviceProvider.GetRequiredService<DorsanexHostInitializer>();
      initializer.Stop();
      StopBackgroundServices();
      return Task.CompletedTask;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
      await signingKeyStore.InitializeAsync(cancellationToken);
      // Not awaited, so StartAsync returns once the key store is ready. The token passed to
      // Task.Run only prevents the start if it is already cancelled.
      _ = Task.Run(() => StartInnerAsync(cancellationToken), cancellationToken);
    }
  }
}
