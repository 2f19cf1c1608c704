using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Builds the downtime export document for a request.
/// </summary>
public interface IDowntimeExportBuilder : IExportBuilder<DowntimeExportRequest, XmlDowntimeExportRoot>
{
}
