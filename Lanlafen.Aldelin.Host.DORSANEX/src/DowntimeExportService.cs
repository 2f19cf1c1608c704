/*
 * Turns closed downtimes into export requests. Start subscribes to the downtime notifier for
 * closed-downtime actions only, and each such action becomes a DowntimeExportRequest queued
 * through the base service's AddRequest. The builder, serializer and sender go to the base class.
 * Stop ends the subscription, and State reports which of the two calls ran last. Validate checks
 * XML against the downtime schema.
 */
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using System;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DowntimeExportService :
    CommonExportService<DowntimeExportRequest, XmlDowntimeExportRoot>, IDowntimeExportService
  {
    private readonly DowntimeInfoNotifier downtimeInfoNotifier;

    private IDisposable subscription;
    
    private RuntimeState state;

    public RuntimeState State => state;

    private void HandleDowntimeComplete(DowntimeInfoActionDto action)
    {
      // The switch is read on each event, so turning export off stops queuing at once while the
      // subscription stays open.
      if (IntegrationSettings.DowntimeExport.ExportDowntime.Value)
        AddRequest(new DowntimeExportRequest(action.RecordId));
    }
  
    protected override void Validate(string xml)
    {
      var validator = new XmlDowntimeExportValidator(localizer);
      validator
        .Validate(xml)
        .EnsureValid();
    }
    
    public void Start()
    {
      // Dropping any earlier subscription first keeps a repeated Start from delivering each closed
      // downtime twice.
      subscription?.Dispose();
      subscription = downtimeInfoNotifier
        .Subscribe(
          x => x is DowntimeInfoClosedActionDto,
          HandleDowntimeComplete);
      state = RuntimeState.Started;
    }

    public void Stop()
    {
      subscription?.Dispose();
      state = RuntimeState.Stopped;
    }

    public DowntimeExportService(IXmlSerializer<XmlDowntimeExportRoot> xmlSerializer, IDowntimeExportSender sender,
      IInScopeExecutor<IExportBuilder<DowntimeExportRequest, XmlDowntimeExportRoot>> xmlBuilder,
      ILogger<IDowntimeExportService> logger, DowntimeInfoNotifier downtimeInfoNotifier,
      IntegrationSettings settings, ILocalizationService localizer) : base(xmlSerializer, sender, xmlBuilder, settings, logger, localizer)
    {
      this.downtimeInfoNotifier = downtimeInfoNotifier;
    }
  }
}
