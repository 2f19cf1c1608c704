/*
 * Asks the reports client for a snapshot every five minutes, but only while the Reports feature
 * flag is on and the PDF builder reports Chromium as available. Both conditions are checked again
 * on every pass. Errors from NotifySnapshot are logged so that the loop keeps running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;

namespace DORSANEX.Kpi.Reports;

public class ReportsNotificationWorker : BackgroundService
{
    private readonly DorsanexReportsClient dorsanexReportsClient;
    private readonly PdfReportBuilder pdfReportBuilder;
    private readonly IFeatureManager featureManager;
    private readonly ILogger<ReportsNotificationWorker> logger;

    public ReportsNotificationWorker(DorsanexReportsClient dorsanexReportsClient,
        PdfReportBuilder pdfReportBuilder,
        IFeatureManager featureManager,
        ILogger<ReportsNotificationWorker> logger)
    {
        this.dorsanexReportsClient = dorsanexReportsClient;
        this.pdfReportBuilder = pdfReportBuilder;
        this.featureManager = featureManager;
        this.logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            if (await featureManager.IsEnabledAsync(FeatureFlags.Reports) && await pdfReportBuilder.ChromiumIsAvailable())
            {
                try
                {
                    await dorsanexReportsClient.NotifySnapshot(stoppingToken);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Error notifying reports snapshot");
                }
            }

            // Passing stoppingToken makes the wait end by cancellation on shutdown instead of
            // running out the five minutes.
            await Task.Delay(TimeSpan.FromMinutes(5), stoppingToken);
        }
    }
}
