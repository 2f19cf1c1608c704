/*
 * Exposes the shared observable watcher behavior for DowntimeReason entities unchanged.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DowntimeReasonObservableWatcher : AbstractObservableEntityWatcher<Host.DORSANEX.DowntimeReason>
  {
  }
}
