/*
 * Query filters that keep Valid entities whose period covers a moment. ActiveFrom is inclusive and
 * ActiveTo exclusive, so an entity whose ActiveTo equals the moment is dropped.
 */
using System;
using HostRes = Lanlafen.Aldelin.Host.Base.ResourceManager;
using System.Linq;
using System.Linq.Expressions;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class LifeCycleQueryExtensions
{
  public static IQueryable<T> FilterValid<T>(this IQueryable<T> source, DateTimeOffset timeContext)
    where T : IHasLifeCycle
  {
    return source
      .Where(x => x.LifeCycleState == LifeCycleState.Valid)
      .Where(x => x.ActiveFrom <= timeContext)
      .Where(x => x.ActiveTo > timeContext);
  }

  public static IQueryable<T> FilterValid<T>(this IQueryable<T> source)
    where T : IHasLifeCycle
  {
    // The current local time is read once, when the query is built.
    return source.FilterValid(DateTimeOffset.Now);
  }
}
