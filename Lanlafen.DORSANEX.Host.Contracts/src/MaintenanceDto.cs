namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Maintenance details of a job; Cause is required.
/// </summary>
[JsonExcludeTypeInfo]
public class MaintenanceDto
{
    /// <summary>
    /// Тип  обслуживания
    /// </summary>
    public MaintenanceType Type { get; set; }

    /// <summary>
    /// Причина  обслуживания
    /// </summary>
    public required string Cause { get; set; }

    /// <summary>
    /// Режим обслуживания
    /// </summary>
    public MaintenancePeriodMode Mode { get; set; }
}
