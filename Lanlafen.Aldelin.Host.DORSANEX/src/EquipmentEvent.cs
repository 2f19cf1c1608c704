using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Обобщенное событие с информацией из события драйвера
/// </summary>
public class EquipmentEvent : IStatisticEvent
{
  /// <summary>
  /// Обобщенное событие с информацией из события драйвера
  /// </summary>
  public EventInfo EventInfo = null!;
}
