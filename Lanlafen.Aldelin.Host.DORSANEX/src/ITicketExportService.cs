using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Queues ticket export requests; each is built, validated against the ticket export schema and sent.
/// </summary>
public interface ITicketExportService : IExportService<TicketExportRequestBase, XmlExportTicketRoot>
{
}
