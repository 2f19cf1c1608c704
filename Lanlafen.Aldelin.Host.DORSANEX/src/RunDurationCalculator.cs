using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class RunDurationCalculator
    {
        /// <summary>
        /// Calculates the total duration of the run periods with the given status.
        /// </summary>
        /// <param name="runPeriods">Run periods to calculate duration on.</param>
        /// <param name="atTime">Calculate duration to this time.</param>
        /// <param name="runPeriodStatus">Run period status to filter periods.</param>
        /// <returns>Total elapsed time of all the periods.</returns>
        public static TimeSpan GetRunDuration(IEnumerable<JobRunPeriod> runPeriods, DateTimeOffset atTime, RunPeriodStatus runPeriodStatus)
        {
            // Only periods with the requested status count. Each open period is measured up to
            // atTime, and an empty sequence gives zero.
            var result = runPeriods
                .Where(x => x.Status == runPeriodStatus)
                .ToArray()
                .Aggregate(TimeSpan.Zero, (sum, p) => sum + p.GetDuration(atTime));

            return result;
        }

        /// <summary>
        /// Рассчитывает продолжительность сверхурочной работы с учетом дозволенного времени.
        /// </summary>
        public static TimeSpan GetOvertimeDuration(IEnumerable<JobRunPeriod> runPeriods, DateTimeOffset atTime, TimeSpan? plannedDuration, OvertimeRule overtimeRule)
        {
            // Without a planned time there is nothing to exceed, so overtime is always zero and
            // the periods are never read.
            plannedDuration ??= TimeSpan.Zero;

            if (plannedDuration == TimeSpan.Zero)
            {
                return TimeSpan.Zero;
            }

            // Only Running periods count toward actual duration.
            var actualDuration = GetRunDuration(runPeriods, atTime, RunPeriodStatus.Running);

            return RunDurationCalculator.GetOvertimeDuration(actualDuration, plannedDuration, overtimeRule);
        }

        public static TimeSpan GetOvertimeDuration(TimeSpan actualDuration, TimeSpan? plannedDuration, OvertimeRule rule)
        {
            plannedDuration ??= TimeSpan.Zero;
            // The tolerance decides only whether overtime is reported. The amount returned is the
            // whole excess over the plan, tolerance included.
            double extraRealTimeSeconds = rule.GetExcessSeconds(plannedDuration.Value);
            // E.g. 3600 s planned with a 600 s tolerance: 4000 s actual gives zero, while 4300 s
            // actual gives 700 s.
            TimeSpan result = actualDuration > plannedDuration + TimeSpan.FromSeconds(extraRealTimeSeconds)
                ? actualDuration - plannedDuration.Value
                : TimeSpan.Zero;

            return result;
        }

        public static TimeSpan GetUndertimeDuration(TimeSpan actualDuration, TimeSpan? plannedDuration, OvertimeRule rule)
        {
            plannedDuration ??= TimeSpan.Zero;
            double extraRealTimeSeconds = rule.GetExcessSeconds(plannedDuration.Value);
            // Undertime is the mirror case. E.g. 3600 s planned with a 600 s tolerance: 2900 s
            // actual gives 700 s, and 3100 s gives zero.
            TimeSpan result = actualDuration + TimeSpan.FromSeconds(extraRealTimeSeconds) < plannedDuration
                ? plannedDuration.Value - actualDuration
                : TimeSpan.Zero;

            return result;
        }
    }
}
