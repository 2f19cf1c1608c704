using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The entity watchers registered in the container (WatcherRegister), which EntityTriggerInitializer hands to
  /// the watcher manager at start.
  /// </summary>
  public interface IWatcherRegister : IReadOnlyCollection<Aldelin.Host.Base.IEntityWatcher>
  {
  }
}
