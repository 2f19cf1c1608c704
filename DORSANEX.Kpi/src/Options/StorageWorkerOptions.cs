/*
 * Storage worker timings in seconds, plus a work priority and a target fraction of work time.
 */
namespace DORSANEX.Kpi.Options
{
    public class StorageWorkerOptions
    {
        public int MaximalIdleTimeSec { get; set; } = 300;

        public int MinimalIdleTimeSec { get; set; } = 60;

        public int WorkTargetTimeSec { get; set; } = 5;

        public int ActiveWorkPriority { get; set; } = 5;

        public double TargetWorktimeFraction { get; set; } = 0.1;
    }
}
