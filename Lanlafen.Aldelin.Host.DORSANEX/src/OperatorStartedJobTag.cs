/*
 * Yields a timeline of who started the actual production jobs on a piece of equipment within a
 * time window. Each job becomes an interval valued with its starting operator's id. Intervals are
 * clipped to the window and gaps are filled with NaN. Operator ids are resolved to tag names
 * through the users provider.
 */
using DORSANEX.Adapter.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 40)]
public class OperatorStartedJobTag : KpiBasicValueSource, IKpiTagSource
{
    private readonly UsersAsTargsProvider usersAsTargsProvider;

    public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
    {
        var jobs = ActualProductionJobsOnEquipmentCrossed(equipment, start, end)
            .OrderBy(v => v.ActualStart)
            .Select(v => new Interval<double>(
                v.ActualStart.Value,
                v.ActualEnd ?? end,
                v.StartOperator.Id
            ))
            .ToArray()
            .Cut(start, end)
            .FillNa(double.NaN, start, end)
            .ToArray()
        ;

        // When no job crosses the window, the base class's empty result is returned.
        if(jobs.Length == 0)
        {
            return GetEmptyResult(start, end);
        }
        return jobs;
    }

    public IEnumerable<KpiTagInfo> GetTagNames(long[] ids) => usersAsTargsProvider.GetUsersAsTags(ids);
    
    public OperatorStartedJobTag(UsersAsTargsProvider usersAsTargsProvider) : base("operatorStartedJobTag")
    {
        this.usersAsTargsProvider = usersAsTargsProvider;
    }
}
