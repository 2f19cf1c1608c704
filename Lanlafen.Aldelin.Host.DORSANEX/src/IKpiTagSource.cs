/*
 * KPI value source that also resolves tag info for the given ids.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IKpiTagSource : IKpiBasicValueSource 
{
    IEnumerable<KpiTagInfo> GetTagNames(long[] ids);
}
