using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The entity watchers registered in the container, in registration order.
  /// </summary>
  public interface IWatcherRegister : IReadOnlyCollection<Aldelin.Host.Base.IEntityWatcher>
  {
  }
}
