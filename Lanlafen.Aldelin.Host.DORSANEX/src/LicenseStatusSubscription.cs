/*
 * Polls the license service and pushes the overall license status to the SignalR client only when
 * it differs from the last status sent. Subscribe starts a background loop. The loop checks the
 * status, then waits for whichever comes first: the five-minute period or a license-installed
 * signal. Dispose cancels the loop and detaches the event handler. The loop, the event handler and
 * CheckAsync share the cts token, the licenseInstalled source and overallStatus.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.LicenseManagement;
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class LicenseStatusSubscription : SignalRSubscription<ISignalRClient, LicenseStatusChangedParams>
{
  private readonly TimeSpan CheckPeriod = TimeSpan.FromMinutes(5);
  private readonly CancellationTokenSource cts = new();
  private readonly IInScopeExecutor<ILicenseService> licenseServiceExecutor;
  private readonly LicenseServiceNotifier licenseServiceNotifier;
  private readonly ILogger<LicenseStatusSubscription> logger;
  /// <summary>
  /// The last status pushed to the client. It starts as the enum default, so the first check sends
  /// only a result that differs from that default.
  /// </summary>
  private ValidationStatus overallStatus;
  private Task task;
  /// <summary>
  /// Completed by the install event to cut the current wait short. It is replaced after each use
  /// because a completed source cannot be reset.
  /// </summary>
  private TaskCompletionSource licenseInstalled = new();

  private void LicenseServiceNotifier_OnLicenseInstalled(object sender, EventArgs e)
  {
    // TrySetResult ignores further installs that arrive before the loop replaces the source.
    licenseInstalled.TrySetResult();
  }

  private async Task CheckAsync()
  {
    logger.LogDebug("Checking license status of all services");
    try
    {
      // The lambda reads the overall status through the executor. Because the token is passed
      // along, Dispose can abort the read, and the resulting exception is caught and logged below.
      ValidationStatus result = await licenseServiceExecutor.ExecuteReadAsync(async licenseService =>
      {
        var license = await licenseService.GetAsync(cts.Token);
        return license.OverallStatus;
      });
      logger.LogDebug("License is {LicenseStatus}", result);

      if (result != overallStatus)
      {
        await Client.LicenseStatusChanged(new LicenseStatusChangedResponse
        {
          Status = result
        });
        // The status is stored only after the send completes. A send that throws leaves
        // overallStatus unchanged, so the next check tries again.
        overallStatus = result;
      }
    }
    catch (Exception e)
    {
      logger.LogError(e, "Error checking license");
    }
  }

  public override void Subscribe()
  {
    licenseServiceNotifier.OnLicenseInstalled += LicenseServiceNotifier_OnLicenseInstalled;
    
    task = Task.Run(async () =>
    {
      while (!cts.IsCancellationRequested)
      {
        await CheckAsync();

        // WhenAny returns the first task to finish: the delay once CheckPeriod ends, the delay
        // cancelled by Dispose, or the install signal.
        Task completed = await Task.WhenAny(Task.Delay(CheckPeriod, cts.Token), licenseInstalled.Task);

        // A cancelled delay means Dispose ran, so the loop exits.
        if (completed.Status == TaskStatus.Canceled)
        {
          return;
        }

        // Recharge for license check
        if (completed == licenseInstalled.Task)
        {
          licenseInstalled = new();
        }
      }
    }, cts.Token);
  }

  public override void Dispose()
  {
    // Cancelling ends the pending delay and fails the while condition, so the loop stops at its
    // current wait.
    cts.Cancel();
    licenseServiceNotifier.OnLicenseInstalled -= LicenseServiceNotifier_OnLicenseInstalled;
  }

  public LicenseStatusSubscription(IInScopeExecutor<ILicenseService> licenseServiceExecutor,
    LicenseServiceNotifier licenseServiceNotifier, ILogger<LicenseStatusSubscription> logger,
    ISignalRClient client, LicenseStatusChangedParams request)
    : base(client, request)
  {
    this.licenseServiceExecutor = licenseServiceExecutor;
    this.licenseServiceNotifier = licenseServiceNotifier;
    this.logger = logger;
  }
}
