using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Sends job export documents to the export folder and/or the job export queue.
/// </summary>
public interface IJobExportSender : IExportSender<XmlExportJobRoot>
{
}
