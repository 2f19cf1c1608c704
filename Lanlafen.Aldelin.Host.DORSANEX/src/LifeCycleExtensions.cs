/*
 * Throws InvalidOperationException, with a localized message built from the entity and the date,
 * when IsActive reports the entity inactive at that date.
 */
using System;
using HostRes = Lanlafen.Aldelin.Host.Base.ResourceManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class LifeCycleExtensions
{
  public static void EnsureActive(this IHasLifeCycle hasLifeCycle, DateTimeOffset dateTime)
  {
    if (!hasLifeCycle.IsActive(dateTime))
      throw new InvalidOperationException(HostRes.GetString(
        "xIsNotActiveToDateY", hasLifeCycle, dateTime));
  }
}
