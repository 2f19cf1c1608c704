/*
 * Data shapes for maintenance rule versions. Beyond the four text fields, the view model adds the
 * rule name, version number, status and creation time, while the input model holds only the rule
 * id and those text fields.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class MaintenanceRuleVersionViewModel : IIdContainer {
    public long Id { get; set; }
    public string MaintenanceRuleName { get; set; } = string.Empty;
    public int VersionNumber { get; set; }
    public Status VersionStatus { get; set; }
    public string SpareParts { get; set; } = string.Empty;
    public string Materials { get; set; } = string.Empty;
    public string Personnel { get; set; } = string.Empty;
    public string TechnologicalCard { get; set; } = string.Empty;
    public DateTime CreatedOn { get; set; }
    public long MaintenanceRuleId { get; set; }
}

/// <summary>
/// Version number, status and creation time are absent here, so input of this shape cannot set
/// them.
/// </summary>
public class MaintenanceRuleVersionInputModel : IIdContainer {
    public long Id { get; set; }
    public long MaintenanceRuleId { get; set; }
    public string SpareParts { get; set; } = string.Empty;
    public string Materials { get; set; } = string.Empty;
    public string Personnel { get; set; } = string.Empty;
    public string TechnologicalCard { get; set; } = string.Empty;
}
