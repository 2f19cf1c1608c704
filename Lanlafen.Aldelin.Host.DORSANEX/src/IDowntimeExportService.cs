using DORSANEX.Core.ImportExport;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Exports each downtime once it is closed; runs as a runtime service that listens for closed downtimes.
/// </summary>
public interface IDowntimeExportService : IExportService<DowntimeExportRequest, XmlDowntimeExportRoot>, IRuntimeService
{
}
