using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Sends downtime export documents to the export folder and/or the downtime export queue.
/// </summary>
public interface IDowntimeExportSender : IExportSender<XmlDowntimeExportRoot>
{
}
