/*
 * Data shapes for maintenance records. The view model shows each related item as an id-and-name
 * pair, while the input model refers to the work center, rule version and job by raw id.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class MaintenanceRecordViewModel : IIdContainer {
    public long Id { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public IdNameModel WorkCenter { get; set; } = default!;
    public IdNameModel Profile { get; set; } = default!;
    public IdNameModel Rule { get; set; } = default!;
    public IdNameModel RuleVersion { get; set; } = default!;
    public IdNameModel MaintenanceJob { get; set; } = default!;
}

/// <summary>
/// Only the rule version is referenced here, not the rule or profile that the view model also
/// shows.
/// </summary>
public class MaintenanceRecordInputModel : IIdContainer {
    public long Id { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public long WorkCenterId { get; set; }
    public long RuleVersionId { get; set; }
    public long MaintenanceJobId { get; set; }
}
