// Stands in for Lanlafen.Orm's query entry points (the static Query class over the current session and the
// session's QueryEndpoint): LINQ to objects over every stored entity of a type, base types and interfaces
// included, and key lookups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Orm
{
  public sealed class QueryEndpoint
  {
    private readonly Session session;

    internal QueryEndpoint(Session session)
    {
      this.session = session;
    }

    /// <summary>Every live entity of type T (or implementing T).</summary>
    public IQueryable<T> All<T>() where T : class, IEntity
      => new Queryable<T>(new QueryProvider(session), Enumerate<T>());

    public IQueryable All(Type type)
    {
      var method = typeof(QueryEndpoint).GetMethod(nameof(AllOf), BindingFlags.Instance | BindingFlags.NonPublic)!.MakeGenericMethod(type);
      return (IQueryable)method.Invoke(this, null);
    }

    private IQueryable<T> AllOf<T>() => new Queryable<T>(new QueryProvider(session), Enumerate<T>());

    private IEnumerable<T> Enumerate<T>()
    {
      session.Domain.Store.FlushPairs();
      session.ReportAutoPropertyChanges();
      foreach (var entity in session.Domain.Store.All(typeof(T))) {
        entity.Touch();
        yield return (T)(object)entity;
      }
    }

    /// <summary>A local sequence as a query that can be joined with stored entities.</summary>
    public IQueryable<T> Store<T>(IEnumerable<T> source) => new Queryable<T>(new QueryProvider(session), source);

    public Entity SingleOrDefault(Key key)
    {
      if (key == null)
        return null;
      var entity = session.Domain.Store.Find(key);
      entity?.Touch();
      return entity;
    }

    public Entity Single(Key key) => SingleOrDefault(key) ?? throw new KeyNotFoundException($"Entity with key '{key}' is not found.");

    public T SingleOrDefault<T>(Key key) where T : class, IEntity => SingleOrDefault(key) as T;

    public T Single<T>(Key key) where T : class, IEntity => SingleOrDefault<T>(key) ?? throw new KeyNotFoundException($"Entity with key '{key}' is not found.");

    /// <summary>The entity of type T with the given key value, or null.</summary>
    public T SingleOrDefault<T>(params object[] keyValues) where T : class, IEntity
      => keyValues is { Length: 1 } && keyValues[0] is Key key ? SingleOrDefault<T>(key) : SingleOrDefault<T>(Key.Create(session.Domain, typeof(T), keyValues));

    public T Single<T>(params object[] keyValues) where T : class, IEntity
      => SingleOrDefault<T>(keyValues) ?? throw new KeyNotFoundException($"{typeof(T).Name} with key ({string.Join(", ", keyValues)}) is not found.");

    /// <summary>The entities for the keys, in the order of the keys; null where a key has none.</summary>
    public IEnumerable<T> Many<T>(IEnumerable<Key> keys) where T : class, IEntity
      => keys.Select(SingleOrDefault<T>).ToArray();
  }

  /// <summary>Query entry points over the current session.</summary>
  public static class Query
  {
    public static IQueryable<T> All<T>() where T : class, IEntity => Session.Demand().Query.All<T>();

    public static IQueryable All(Type type) => Session.Demand().Query.All(type);

    public static IQueryable<T> Store<T>(IEnumerable<T> source) => Session.Demand().Query.Store(source);

    public static Entity Single(Key key) => Session.Demand().Query.Single(key);

    public static Entity SingleOrDefault(Key key) => Session.Demand().Query.SingleOrDefault(key);

    public static T Single<T>(params object[] keyValues) where T : class, IEntity => Session.Demand().Query.Single<T>(keyValues);

    public static T SingleOrDefault<T>(params object[] keyValues) where T : class, IEntity => Session.Demand().Query.SingleOrDefault<T>(keyValues);

    public static Task<T> SingleOrDefaultAsync<T>(object[] keyValues, CancellationToken cancellationToken = default) where T : class, IEntity
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(SingleOrDefault<T>(keyValues));
    }
  }

  /// <summary>Query entry point of one type over the current session.</summary>
  public static class Query<T> where T : class, IEntity
  {
    public static IQueryable<T> All => Query.All<T>();
  }
}
