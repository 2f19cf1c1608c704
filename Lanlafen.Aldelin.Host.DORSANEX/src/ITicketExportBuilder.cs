using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Builds the ticket export document for a request.
/// </summary>
public interface ITicketExportBuilder : IExportBuilder<TicketExportRequestBase, XmlExportTicketRoot>
{
}
