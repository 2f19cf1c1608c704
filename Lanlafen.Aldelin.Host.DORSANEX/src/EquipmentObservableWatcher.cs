/*
 * Exposes the shared observable watcher behavior for Equipment entities unchanged.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EquipmentObservableWatcher : AbstractObservableEntityWatcher<Host.DORSANEX.Equipment>
  {
  }
}
