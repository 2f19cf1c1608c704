/*
 * Supplies the shared export sender with the downtime export path, the RabbitMQ switch and the
 * RabbitMQ publish settings. Each property reads IntegrationSettings on every access, so changed
 * settings apply to the next send without rebuilding the sender.
 */
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DowntimeExportSender : CommonExportSender<XmlDowntimeExportRoot>, IDowntimeExportSender
  {
    public override string ExportPath => Settings.DowntimeExport.Path.Value;
    protected override bool IsExportToRabbit => Settings.DowntimeExport.RabbitMQ.IsEnabled.Value;
    public override IRabbitMQPublishSettings RabbitSettings => Settings.DowntimeExport.RabbitMQ;

    public DowntimeExportSender(IFileSystemSender fileSystemSender, IRabbitSender rabbitSender,
      IntegrationSettings settings) : base(fileSystemSender, rabbitSender, settings)
    {
    }
  }
}
