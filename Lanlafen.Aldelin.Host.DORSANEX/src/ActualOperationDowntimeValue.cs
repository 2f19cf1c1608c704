/*
 * Builds a step series for one equipment over a time window. Each run period of a production job
 * that crosses the window becomes an interval whose value is 1 when the period has a suspend
 * reason and 0 otherwise. The sorted intervals then go through DistinctUntilChanged, Cut and
 * FillNa with the window bounds.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [KpiBasicValueSource(Order = 70)]
    internal class ActualOperationDowntimeValue : KpiBasicValueSource
    {
        public ActualOperationDowntimeValue()
            : base("actualOperationDowntime")
        {
        }

        public override Interval<double>[] GetValue(long equipment, DateTimeOffset start, DateTimeOffset end)
        {
            // This keeps run periods that overlap the window: they start before end, and are
            // either still open or end after start. With a window of 10:00–11:00, a period of
            // 09:30–10:15 passes, but one starting at 11:00 does not.
            var runPeriods = Query.All<JobRunPeriod>()
                .Where(vv => end > vv.Start && (vv.End == null || start < vv.End));

            var allJobs = ActualProductionJobsOnEquipmentCrossed(equipment, start, end);

            var values = allJobs.LeftJoin(
                runPeriods,
                    j => j,
                    rp => rp.Job,
                    (j, rp) => new Interval<double>(rp.Start, rp.End, rp.OperationRunSuspendReason != null ? 1 : 0))
                .OrderBy(p => p.Start)
                .ToArray()
                .DistinctUntilChanged()
                .Cut(start, end)
                .FillNa(0d, start, end)
                .ToArray();

            if (values.Length == 0)
                return GetEmptyResult(start, end);

            return values;
        }
    }
}
