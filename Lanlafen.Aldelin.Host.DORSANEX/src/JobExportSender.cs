/*
 * Supplies the shared export sender with the job export folder, the RabbitMQ switch and the
 * publish settings, each read from IntegrationSettings on every access.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobExportSender : CommonExportSender<XmlExportJobRoot>, IJobExportSender
  {
    public override string ExportPath => Settings.JobExport.Folder.Value;

    protected override bool IsExportToRabbit => Settings.JobExport.RabbitMQ.IsEnabled.Value;
    public override IRabbitMQPublishSettings RabbitSettings => Settings.JobExport.RabbitMQ;

    public JobExportSender(IFileSystemSender fileSystemSender, IRabbitSender rabbitSender,
      IntegrationSettings settings) : base(fileSystemSender, rabbitSender, settings)
    {
    }
  }
}
