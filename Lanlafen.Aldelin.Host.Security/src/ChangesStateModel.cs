/*
 * Generic change set of added items, edited items and ids of removed items, each starting as an
 * empty collection.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.Security
{
  public class ChangesStateModel<T>
  {
    public IEnumerable<T> Added { get; set; } = [];
    public IEnumerable<T> Edited { get; set; } = [];
    public IEnumerable<long> Removed { get; set; } = [];
  }
}
