using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Информация о причинах простоя по станку.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class EquipmentSummaryDowntimeInfo
  {
    /// <summary>
    /// Возможность изменения выставленных причин простоя для наименьше допустимой должности.
    /// </summary>
    public bool CanChangeDowntimeReason { get; set; }

    /// <summary>
    /// Список информации о причинах простоя по станку для каждой активой должности.
    /// </summary>
    public List<EquipmentSummaryDowntimeReason>? Reasons { get; set; }
  }
}
