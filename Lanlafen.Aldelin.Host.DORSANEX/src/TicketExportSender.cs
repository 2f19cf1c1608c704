/*
 * Supplies the ticket-export destinations to the shared CommonExportSender: the output folder,
 * whether RabbitMQ publishing is on, and the RabbitMQ publish settings. Each property reads
 * IntegrationSettings on every access rather than keeping a value from construction.
 */
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using @this = TicketExportSender;

    /// <summary>
    /// Ticket export sender implementation.
    /// </summary>
    public class TicketExportSender : CommonExportSender<XmlExportTicketRoot>, ITicketExportSender
    {
        public override string ExportPath => Settings.TicketExport.Folder.Value;

        protected override bool IsExportToRabbit => Settings.TicketExport.RabbitMQ.IsEnabled.Value;

        public override IRabbitMQPublishSettings RabbitSettings =>
            Settings.TicketExport.RabbitMQ;

        public TicketExportSender(
            IFileSystemSender fileSystemSender,
            IRabbitSender rabbitSender,
            IntegrationSettings settings)
            : base(fileSystemSender, rabbitSender, settings)
        {
        }
    }
}
