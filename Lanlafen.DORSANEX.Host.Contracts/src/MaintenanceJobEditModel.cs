namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Maintenance part of a job edit.
/// </summary>
public class MaintenanceJobEditModel
{
    /// <summary>
    /// Тип  обслуживания
    /// </summary>
    public MaintenanceType MaintenanceType { get; set; }

    /// <summary>
    /// Причина  обслуживания
    /// </summary>
    public string MaintenanceCause { get; set; }

    public IdNameModel MaintenanceRuleVersion { get; set; }
}
