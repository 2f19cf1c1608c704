/*
 * Describes a job to be written, in one shape that covers both production and maintenance jobs.
 * The id and most scalar fields are nullable. Document links, tags, component reservations, pool
 * placement and the production and maintenance sections are all optional nested parts.
 * ProductionType is not nullable, so an unset value is the enum's default.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobModificationRequest
{
    public long? Id { get; set; }
    public string? ExternalIdentifier { get; set; }
    public string? Name { get; set; }
    public ProductionType ProductionType { get; set; }
    public long? TechnologyStageId { get; set; }
    public long? EquipmentId { get; set; }
    public DateTimeOffset? StartDate { get; set; }
    public DateTimeOffset? EndDate { get; set; }
    public string? Comment { get; set; }
    public JobDocumentLinkDto[]? DocumentLinks { get; set; }
    public JobTagDto[]? Tags { get; set; }
    public JobComponentReservationDto[]? ReservedComponents { get; set; }
    public JobPoolRequestData? PoolInfo { get; set; }
    public ProductionJobRequestData? ProductionJobData { get; set; }
    public MaintenanceJobRequestData? MaintenanceJobData { get; set; }
}

/// <summary>
/// Gives the job's order within a pool and the window it must fit, from EarlestStartTime to
/// LatestEndTime.
/// </summary>
public class JobPoolRequestData
{
    public long Id { get; set; }
    public int Order { get; set; }
    public DateTimeOffset EarlestStartTime { get; set; }
    public DateTimeOffset LatestEndTime { get; set; }
}

public class MaintenanceJobRequestData
{
    public MaintenanceType Type { get; set; }
    public string? Cause { get; set; }
    public long? MaintenanceRuleVersionId { get; set; }
}

public class ProductionJobRequestData
{
    public string? Lot { get; set; }
    public long? ProductVersionId { get; set; }
    public decimal Quantity { get; set; }
}
