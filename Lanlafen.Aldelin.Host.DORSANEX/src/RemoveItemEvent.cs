using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Информирует <see cref="IMachineStateObserver"/> о том, что элемент удален.
  /// </summary>
  public class RemoveItemEvent : IStatisticEvent
  {
    /// <summary>
    /// Id окончательно удаленного объекта.
    /// </summary>
    public long Id;


    /// <summary>
    /// Identifies the driver state and the driver the removed item belonged to.
    /// </summary>
    public Guid DriverStateIdentifier;
    public Guid DriverIdentifier;
  }
}
