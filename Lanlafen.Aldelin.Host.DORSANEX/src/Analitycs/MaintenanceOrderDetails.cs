using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Информация для ЗР для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class MaintenanceOrderDetails
  {
    /// <summary>
    /// Автоматический заголовок.
    /// </summary>
    public string? Cause { get; set; }

    /// <summary>
    /// Тип ЗР.
    /// </summary>
    public MaintenanceType Type { get; set; }
  }
}
