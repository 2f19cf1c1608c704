/*
 * A full view of one job: identity and status, equipment, planned and actual timing, suspension
 * state, available actions, production or maintenance details, document flags, tags, pool info,
 * and the current operator and channel. Production and Maintenance are separate optional parts,
 * and Tags must be assigned whenever the object is created.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class JobDto
{
    public long Id { get; set; }
    public int VersionId { get; set; }
    public JobStatus Status { get; set; }
    public SecondaryJobStatus SecondaryStatus { get; set; }
    /// <summary>
    /// Unlike in the edit model, EquipmentId here is a plain long, so it is never null and is 0
    /// when unset.
    /// </summary>
    public long EquipmentId { get; set; }
    public string EquipmentName { get; set; }
    public DateTimeOffset? PlannedStart { get; set; }
    public double PlannedDuration { get; set; }
    public DateTimeOffset? ActualStart { get; set; }
    public DateTimeOffset? ActualEnd { get; set; }
    public DateTimeOffset? AdjustedStart { get; set; }
    public DateTimeOffset? AdjustedEnd { get; set; }
    public string Description { get; set; }
    public string Comment { get; set; }

    /// <summary>
    /// Suspend, Postpone and Underproduction share the reason shape, and Suspend also carries the
    /// time of the last suspension.
    /// </summary>
    public SuspendDto Suspend { get; set; }
    public OperationRunSuspendReasonDto Postpone { get; set; }
    public OperationRunSuspendReasonDto Underproduction { get; set; }

    /// <summary>
    /// Last job run start time. It will be minimal working period start time.
    /// </summary>
    public DateTimeOffset? LastStartTime { get; set; }

    /// <summary>
    /// Last job start time. 
    /// </summary>
    public DateTimeOffset? LastStartTimeOfJob { get; set; }

    public long CurrentCompletedRunDurationMilliseconds { get; set; }

    public AvailableJobActions AvailableActions { get; set; }

    public MaintenanceDto Maintenance { get; set; }
    public ProductionDto Production { get; set; }

    public bool IsImported { get; set; }
    public string ExternalIdentifier { get; set; }
    
    public bool HasDesignDocumentation { get; set; }
    public bool HasTechicalDocumentation { get; set; }
    public bool HasControlProgram { get; set; }
    public bool HasAdjustmentMap { get; set; }
    public bool HasMediaFiles { get; set; }
    
    public required IEnumerable<JobTagDto> Tags { get; set; }
    public string CreatedBy { get; set; }
    /// <summary>
    /// CreatedOn is a DateTime rather than a DateTimeOffset like the other times, so it carries no
    /// offset.
    /// </summary>
    public DateTime CreatedOn { get; set; }

    public bool ControlProgramCanBeUploaded { get; set; }
    public int MachineStatisticsCount { get; set; }

    public JobPoolInfoDto PoolInfo { get; set; }
    
    public string OperatorName { get; set; }
        
    public string ChannelName { get; set; }
}
