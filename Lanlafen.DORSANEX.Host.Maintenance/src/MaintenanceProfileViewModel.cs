/*
 * Data shapes for maintenance profiles. The view model carries rule summaries and work-center ids
 * for display, while the input model carries only the editable fields and the ids that the factory
 * resolves into equipment.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class MaintenanceProfileViewModel : IIdContainer {
    public long Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public long[] WorkCenterIds { get; set; } = Array.Empty<long>();
    public MaintenanceRuleSummaryViewModel[] Rules { get; set; } = Array.Empty<MaintenanceRuleSummaryViewModel>();
}

/// <summary>
/// Has no Rules property, because rules point back to their profile through ProfileId in their own
/// input model.
/// </summary>
public class MaintenanceProfileInputModel : IIdContainer {
    public long Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public long[] WorkCenterIds { get; set; } = Array.Empty<long>();
}
