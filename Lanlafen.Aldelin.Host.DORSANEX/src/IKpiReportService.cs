/*
 * Asynchronously builds a KPI report model for a context filter.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IKpiReportService
{
    Task<KpiReportModel> GetReportAsync(KpiContextFilter filter);
}
