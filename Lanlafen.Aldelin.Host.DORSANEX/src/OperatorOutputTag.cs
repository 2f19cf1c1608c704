/*
 * Provides a KPI value source that assigns each stretch of time on a work center to the operator
 * who recorded the output ending it. The interval values are operator ids, and GetTagNames turns
 * them into user tags. The base class receives a function that always returns zero and the
 * operatorOutputTag key.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[KpiBasicValueSource(Order = 070)]
public class OperatorOutputTag : ActualProgressBase
{
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly UsersAsTargsProvider usersAsTargsProvider;

    public IEnumerable<KpiTagInfo> GetTagNames(long[] ids)
    {
        return usersAsTargsProvider.GetUsersAsTags(ids).WithDefault(ids, localizer.Translate(LocalizationResources.outOfPersonalShift));
    }

    public OperatorOutputTag(ILocalizationService<LocalizationResources> localizer, UsersAsTargsProvider usersAsTargsProvider)
        : base(_ => decimal.Zero, "operatorOutputTag")
    {
        this.localizer = localizer;
        this.usersAsTargsProvider = usersAsTargsProvider;
    }

    /// <summary>
    /// Each output's interval runs from the latest of three times up to the output's timestamp: the
    /// window start, the previous output, and the start of the output's job. For example, with a
    /// window start of 08:00, a job started at 08:10 and outputs at 08:30 and 08:50, the intervals
    /// are 08:10–08:30 and 08:30–08:50.
    /// </summary>
    public override Interval<double>[] GetValue(long workCenterId, DateTimeOffset start, DateTimeOffset end)
    {
        var jobsQ = ActualProductionJobsOnEquipmentCrossed(workCenterId, start, end);

        ProductionJob lastJob = jobsQ.OrderByDescending(j => j.ActualStart).FirstOrDefault();
        // If the most recently started job has no ActualEnd, NaN filling stops at that job's start
        // instead of at end. If there is no job, or the last job has ended, filling runs to end.
        DateTimeOffset lastBorder = lastJob is null || lastJob.ActualEnd.HasValue ? end : lastJob.ActualStart!.Value;

        IQueryable<JobOutputOperator> outputsQ = jobsQ
            .SelectMany(j => j.JobOutputs.Select(o => new JobOutputOperator
            {
                OperatorId = o.Operator.Id,
                Timestamp = o.Timestamp,
                JobStartTimestamp = j.ActualStart!.Value,
            }));

        // Outputs inside (start, end] plus the single first output after end, so the last
        // in-window gap can still be attributed to an operator.
        List<JobOutputOperator> filteredOutputs = outputsQ.Where(o => start < o.Timestamp && o.Timestamp <= end)
            .Union(outputsQ.Where(o => end < o.Timestamp).OrderBy(o => o.Timestamp).Take(1))
            .OrderBy(o => o.Timestamp).ToList();

        // The first output has no predecessor, so it uses MinValue. Its lower bound then comes
        // only from start and the job start.
        return filteredOutputs
            .Select((o, i) => new Interval<double>(Max(start, i > 0 ? filteredOutputs[i - 1].Timestamp : DateTimeOffset.MinValue, o.JobStartTimestamp), o.Timestamp, o.OperatorId))
            .Cut(start, end).FillNa(double.NaN, start, lastBorder).ToArray();
    }

    /// <summary>
    /// Returns the latest of the three timestamps.
    /// </summary>
    private static DateTimeOffset Max(DateTimeOffset start, DateTimeOffset dateTimeOffset, DateTimeOffset jobStartTimestamp)
    {
        var max = start > dateTimeOffset ? start : dateTimeOffset;
        return max > jobStartTimestamp ? max : jobStartTimestamp;
    }

    /// <summary>
    /// A flat projection of each output's operator id, its timestamp and its job's actual start,
    /// used in the query above.
    /// </summary>
    private class JobOutputOperator
    {
        public long OperatorId;
        public DateTimeOffset Timestamp;
        public DateTimeOffset JobStartTimestamp;
    }
}
