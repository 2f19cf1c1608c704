/*
 * Statistic event record holding an item id, its owner, an equipment flag and a driver state
 * identifier.
 */
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Наполнение узла
/// </summary>
public class AddItemEvent : IStatisticEvent
{
  public long Id;

  public long Owner;

  public bool IsEquipment;

  public Guid DriverStateIdentifier;

  public EventInfoType EventType;
}
