using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Queues job export requests; each is built, validated against the job export schema and sent.
/// </summary>
public interface IJobExportService : IExportService<JobExportRequestBase, XmlExportJobRoot>
{
}
