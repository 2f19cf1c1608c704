/*
 * Storage settings: interval joining, an isolation level given as text, bounds and a default for
 * removed-interval counts, and idle and work timings for operations in seconds.
 */
namespace DORSANEX.Kpi.Options
{
    public class DataobjectsStorageOptions
    {
        public bool JoinIntervals { get; set; }

        public string IsolationLevel { get; set; }

        public int MinRemovedIntervals { get; set; } = 100;
        public int MaxRemovedIntervals { get; set; } = 1000000;

        public int DefaultRemovedIntervals { get; set; } = 1000;

        public int OperationMaximalIdleTimeSec { get; set; } = 120;
        public int OperationMinimalIdleTimeSec { get; set; } = 30;
        public int OperationWorkTargetTimeSec { get; set; } = 20;
        /// <summary>
        /// A fraction rather than seconds, 0.3 by default.
        /// </summary>
        public double OperationTargetWorktimeFraction { get; set; } = 0.3;

        public int OperationMinRemovedIntervals { get; set; } = 100;
        public int OperationMaxRemovedIntervals { get; set; } = 1000000;
    }
}
