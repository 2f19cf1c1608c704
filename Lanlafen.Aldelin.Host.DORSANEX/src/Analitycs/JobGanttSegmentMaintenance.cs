using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Информация для ЗР.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class JobGanttSegmentMaintenance
  {
    /// <summary>
    /// Тип обслуживания.
    /// </summary>
    public MaintenanceType Type { get; set; }

    /// <summary>
    /// Причина.
    /// </summary>
    public string? Cause { get; set; }

    /// <summary>
    /// Режим периода проведения ТО.
    /// </summary>
    public MaintenancePeriodMode Mode { get; set; }
  }
}
