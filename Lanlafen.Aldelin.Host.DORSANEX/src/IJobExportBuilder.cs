using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Builds the job export document for a request.
/// </summary>
public interface IJobExportBuilder : IExportBuilder<JobExportRequestBase, XmlExportJobRoot>
{
}
