/*
 * Fixed list of entity watchers exposed through IWatcherRegister for enumeration and counting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class WatcherRegister : IWatcherRegister
  {
    private readonly List<Aldelin.Host.Base.IEntityWatcher> items;

    public IEnumerator<Aldelin.Host.Base.IEntityWatcher> GetEnumerator() => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

    public int Count => items.Count;

    public WatcherRegister(IEnumerable<Lanlafen.Aldelin.Host.Base.IEntityWatcher> items)
    {
      // The source is enumerated once and copied, so later changes to it are not seen. A null
      // source throws, and an empty one gives Count 0.
      this.items = items?.ToList() ?? throw new ArgumentNullException(nameof(items));
    }
  }
}
