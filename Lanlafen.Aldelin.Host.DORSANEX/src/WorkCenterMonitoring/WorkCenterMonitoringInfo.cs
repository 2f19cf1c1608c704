/*
 * Data holders for monitoring: the state of one work center, the jobs and shift output of a work
 * center given by id, and the details of each job. Members marked required must be set in the
 * object initializer. Init-only members are then fixed, while the quantity and AllowUnknownOutput
 * properties can still be reassigned.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.WorkCenterMonitoring
{
    public class WorkCenterMonitoringInfo
    {
        public required EquipmentModel WorkCenterInfo { get; init; }

        public required Lanlafen.DORSANEX.Contracts.MachineStateType MachineStateType { get; init; }

        public required bool Maintenance { get; init; }

        /// <summary>
        /// Optional; stays null unless an initializer sets it.
        /// </summary>
        public object CustomData { get; init; } = null;
    }

    public class JobsMonitoringInfo
    {
        public required long WorkCenterId { get; init; }

        /// <summary>
        /// Defaults to an empty array rather than null, so callers can iterate it without a null
        /// check.
        /// </summary>
        public JobInfo[] ActiveJobInfo { get; init; } = Array.Empty<JobInfo>();

        public long[] ScheduledJobIds { get; init; } = Array.Empty<long>();

        /// <summary>
        /// Settable after construction, unlike the init-only members, so the totals can be replaced
        /// on an existing instance.
        /// </summary>
        public required QuantityModel ShiftProductionByJobData { get; set; }

        public required QuantityModel ShiftProductionByMachineData { get; set; }

        public required bool AllowUnknownOutput { get; set; }
    }

    public class JobInfo
    {
        public required long JobId { get; init; }

        public required string Order { get; init; }

        public required string Operation { get; init; }

        public required JobStatus Status { get; init; }

        public required SecondaryJobStatus SecondaryStatus { get; init; }

        public required ProductionType ProductionType { get; init; }

        public required QuantityModel ProductionByJobData { get; set; }

        public required QuantityModel ProductionByMachineData { get; set; }

        public required decimal PlannedQuantity { get; init; }
    }
}
