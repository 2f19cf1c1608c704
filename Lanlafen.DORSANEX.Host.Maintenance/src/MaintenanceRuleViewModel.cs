/*
 * Data shapes for maintenance rules. There is a full view model with the nested profile, the
 * active version and all versions, an input model with the editable fields plus the owning profile
 * id, and a summary with just id, name and active version.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class MaintenanceRuleViewModel : IIdContainer {
    public long Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public MaintenanceRuleType Type { get; set; }
    public int Frequency { get; set; }
    /// <summary>
    /// Profile and ActiveVersion start as default!, so they are null until a mapper fills them.
    /// </summary>
    public MaintenanceProfileViewModel Profile { get; set; } = default!;
    public MaintenanceRuleVersionViewModel ActiveVersion { get; set; } = default!;
    public MaintenanceRuleVersionViewModel[] Versions { get; set; } = Array.Empty<MaintenanceRuleVersionViewModel>();
}

public class MaintenanceRuleInputModel : IIdContainer {
    public long Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public MaintenanceRuleType Type { get; set; }
    public int Frequency { get; set; }
    /// <summary>
    /// Read only when the rule is first constructed, because the factory's update step never
    /// touches the profile.
    /// </summary>
    public long ProfileId { get; set; }
}

/// <summary>
/// The profile mapper builds one of these for each rule of a profile.
/// </summary>
public class MaintenanceRuleSummaryViewModel {
    public long Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public MaintenanceRuleVersionViewModel ActiveVersion { get; set; } = default!;
}
