using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Equality comparer with enumerable values support.
  /// </summary>
  public class CollectionEqualityComparer : IEqualityComparer<object>
  {
    /// <summary>
    /// A default instance of the <see cref="CollectionEqualityComparer" /> class.
    /// </summary>
    public static readonly CollectionEqualityComparer Instance = new CollectionEqualityComparer(1);

    /// <summary>
    /// Equals passes depth + 1 to each nested comparer, so sequences nested more than two levels
    /// below Instance throw ArgumentOutOfRangeException.
    /// </summary>
    private readonly int depth;

    private CollectionEqualityComparer(int depth)
    {
      ArgumentOutOfRangeException.ThrowIfGreaterThan(depth, 4);
      this.depth = depth;
    }

    /// <inheritdoc /> 
    public bool Equals(object? x, object? y)
    {
      // Two enumerables are equal when their non-null items are equal in order. Nulls are dropped
      // by OfType, and the collection types themselves are not compared.
      if(x is IEnumerable && y is IEnumerable) {
        var left = x as IEnumerable;
        var right = y as IEnumerable;
        return left!.OfType<object>().SequenceEqual(right!.OfType<object>(), new CollectionEqualityComparer(depth + 1));
      }

      // Non-collections, or a collection compared with a non-collection, fall back to
      // object.Equals, which treats two nulls as equal.
      return object.Equals(x, y);
    }

    /// <inheritdoc /> 
    public int GetHashCode(object obj)
    {
      ArgumentNullException.ThrowIfNull(obj);
      if(obj is not IEnumerable collection) {
        return obj.GetHashCode();
      }

      var hash = new HashCode();
      // Only the fact that the value is a collection is part of the hash, so equal items in a
      // list and in an array hash the same, as Equals reports them equal.
      hash.Add(typeof(IEnumerable).GetHashCode());

      foreach(var item in collection.OfType<object>().Where(x => x != null)) {
        hash.Add(item, this);
      }

      return hash.ToHashCode();
    }
  }
}
