using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Sends ticket export documents to the export folder and/or the ticket export queue.
/// </summary>
public interface ITicketExportSender : IExportSender<XmlExportTicketRoot>
{
}
