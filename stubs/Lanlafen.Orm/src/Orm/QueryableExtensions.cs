// Stands in for the query extensions of Lanlafen.Orm (In, Prefetch, the async terminators; LeftJoin is .NET's own) and of
// Lanlafen.Orm.BulkOperations (Set/Update, Delete), all running over the in-memory store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm.Internals;

namespace Lanlafen.Orm
{
  public static class QueryableExtensions
  {
    /// <summary>True when the value equals one of the values.</summary>
    public static bool In<T>(this T value, params T[] values) => values != null && values.Contains(value);

    public static bool In<T>(this T value, IEnumerable<T> values) => values != null && values.Contains(value);

    /// <summary>Nothing to load ahead: the entities are in memory.</summary>
    public static IQueryable<T> Prefetch<T, TField>(this IQueryable<T> source, Expression<Func<T, TField>> selector) => source;

    public static IEnumerable<T> Prefetch<T, TField>(this IEnumerable<T> source, Expression<Func<T, TField>> selector) => source;

    public static Task<T[]> ToArrayAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.ToArray());
    }

    public static Task<List<T>> ToListAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.ToList());
    }

    public static Task<T> FirstOrDefaultAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.FirstOrDefault());
    }

    public static Task<T> SingleOrDefaultAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.SingleOrDefault());
    }

    public static Task<T> SingleOrDefaultAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.SingleOrDefault(predicate));
    }

    public static Task<bool> AnyAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.Any());
    }

    public static Task<bool> AnyAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.Any(predicate));
    }

    public static Task<Dictionary<TKey, T>> ToDictionaryAsync<T, TKey>(this IQueryable<T> source, Func<T, TKey> keySelector,
      CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.AsEnumerable().ToDictionary(keySelector));
    }

    public static Task<Dictionary<TKey, TValue>> ToDictionaryAsync<T, TKey, TValue>(this IQueryable<T> source, Func<T, TKey> keySelector,
      Func<T, TValue> valueSelector, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.AsEnumerable().ToDictionary(keySelector, valueSelector));
    }

    public static Task<HashSet<T>> ToHashSetAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default)
    {
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(source.AsEnumerable().ToHashSet());
    }

    /// <summary>The query's results as an async stream; the query runs when the stream is first read.</summary>
    public static async IAsyncEnumerable<T> AsAsyncEnumerable<T>(this IQueryable<T> source)
    {
      foreach (var item in await Task.FromResult(source.AsEnumerable()))
        yield return item;
    }
  }
}

namespace Lanlafen.Orm.BulkOperations
{
  /// <summary>A bulk update being described: the query and the fields to set.</summary>
  public sealed class Updatable<T> where T : class, IEntity
  {
    internal IQueryable<T> Source { get; }

    internal List<(LambdaExpression Field, Func<T, object> Value)> Setters { get; } = new List<(LambdaExpression, Func<T, object>)>();

    internal Updatable(IQueryable<T> source)
    {
      Source = source;
    }

    public Updatable<T> Set<TValue>(Expression<Func<T, TValue>> field, TValue value)
    {
      Setters.Add((field, _ => value));
      return this;
    }

    public Updatable<T> Set<TValue>(Expression<Func<T, TValue>> field, Expression<Func<T, TValue>> value)
    {
      var compiled = value.Compile();
      Setters.Add((field, e => compiled(e)));
      return this;
    }

    /// <summary>Writes the values into every entity of the query, without entity events; returns how many.</summary>
    public int Update()
    {
      var entities = Source.ToArray();
      foreach (var entity in entities) {
        var values = Setters.Select(s => s.Value(entity)).ToArray();
        for (var i = 0; i < Setters.Count; i++) {
          var name = ((MemberExpression)Setters[i].Field.Body).Member.Name;
          var target = (Entity)(object)entity;
          target.Touch();
          target.TypeInfo.Fields[name].SetRaw(target, values[i]);
        }
      }
      return entities.Length;
    }
  }

  public static class BulkExtensions
  {
    public static Updatable<T> Set<T, TValue>(this IQueryable<T> source, Expression<Func<T, TValue>> field, TValue value) where T : class, IEntity
      => new Updatable<T>(source).Set(field, value);

    public static Updatable<T> Set<T, TValue>(this IQueryable<T> source, Expression<Func<T, TValue>> field, Expression<Func<T, TValue>> value) where T : class, IEntity
      => new Updatable<T>(source).Set(field, value);

    /// <summary>
    /// Removes every entity of the query as one bulk statement does: the rows alone, without running
    /// association rules or OnRemoving; returns how many.
    /// </summary>
    public static int Delete<T>(this IQueryable<T> source) where T : class, IEntity
    {
      var entities = source.ToArray().Cast<Entity>().ToArray();
      if (entities.Length > 0)
        Runtime.RemoveRows(entities[0].Session, entities);
      return entities.Length;
    }
  }
}
