/*
 * Registers every watcher held in the register with the watcher manager. Constructing it only
 * stores the two dependencies, and nothing is registered until Initialize is called.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EntityTriggerInitializer
  {
    private readonly IWatcherRegister register;
    private readonly Aldelin.Host.Base.IWatcherManager watcherManager;

    public void Initialize()
    {
      // Order follows the register's enumeration; calling Initialize again registers each watcher
      // again.
      foreach (var watcher in register)
      {
        watcherManager.RegisterWatcher(watcher);
      }
    }

    public EntityTriggerInitializer(Aldelin.Host.Base.IWatcherManager watcherManager, IWatcherRegister register)
    {
      this.watcherManager = watcherManager ?? throw new ArgumentNullException(nameof(watcherManager));
      this.register = register ?? throw new ArgumentNullException(nameof(register));
    }
  }
}
