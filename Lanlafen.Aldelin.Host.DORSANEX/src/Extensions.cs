/*
 * Helpers for ordering by example, for sum, average, max and min over a column of boxed values,
 * and for a case-insensitive enum lookup. The aggregates choose their arithmetic from the first
 * non-null element and return null when there is none, so all items must share that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class Extensions
  {
    /// <summary>
    /// Lazy: yields the items of source in the order they appear in exampleSource, then the rest in
    /// set order. Duplicates in source appear once, and example items missing from source are
    /// skipped.
    /// </summary>
    public static IEnumerable<T> OrderByLike<T>(this IEnumerable<T> source, IEnumerable<T> exampleSource)
    {
      var sourceSet = new HashSet<T>(source);
      foreach (var item in exampleSource)
      {
        if (sourceSet.Contains(item))
        {
          yield return item;
          sourceSet.Remove(item);
        }
      }

      foreach (var item in sourceSet)
        yield return item;
    }

    public static object GetSum(this IEnumerable<object> source)
    {
      var type = source.FirstOrDefault(ss => ss != null);
      if (type != null)
      {
        // A boxed int also matches int?, so this branch handles both, and the nullable Sum skips
        // nulls; the same holds for long, decimal and double below. Int and long sums throw
        // OverflowException on overflow.
        if (type is int?)
          return source.Cast<int?>().Sum();
        if (type is int)
          return source.Cast<int>().Sum();
        if (type is long?)
          return source.Cast<long?>().Sum();
        if (type is long)
          return source.Cast<long>().Sum();
        if (type is decimal?)
          return source.Cast<decimal?>().Sum();
        if (type is decimal)
          return source.Cast<decimal>().Sum();
        if (type is double?)
          return source.Cast<double?>().Sum();
        if (type is double)
          return source.Cast<double>().Sum();
        // Sums Ticks, counting nulls as zero; a boxed TimeSpan also matches here.
        if (type is TimeSpan?)
          return Convert.ChangeType(TimeSpan.FromTicks(source.Sum(ss => ss != null ? ((TimeSpan?)ss).Value.Ticks : 0)), type.GetType());
        if (type is TimeSpan)
          return Convert.ChangeType(TimeSpan.FromTicks(source.Sum(ss => ((TimeSpan)ss).Ticks)), type.GetType());
        else
          return null;
      }
      else
        return null;
    }

    public static object GetAvg(this IEnumerable<object> source)
    {
      var type = source.FirstOrDefault(ss => ss != null);
      if (type != null)
      {
        // Nullable averages ignore nulls, so [1, null, 3] averages to 2.0 as a double.
        if (type is int?)
          return source.Cast<int?>().Average();
        if (type is int)
          return source.Cast<int>().Average();
        if (type is long?)
          return source.Cast<long?>().Average();
        if (type is long)
          return source.Cast<long>().Average();
        if (type is decimal?)
          return source.Cast<decimal?>().Average();
        if (type is decimal)
          return source.Cast<decimal>().Average();
        if (type is double?)
          return source.Cast<double?>().Average();
        if (type is double)
          return source.Cast<double>().Average();
        // Here nulls count as zero ticks, so [1h, null, 2h] averages to 1h. The tick average is
        // rounded to a whole tick.
        if (type is TimeSpan?)
          return Convert.ChangeType(TimeSpan.FromTicks((long)Math.Round(source.Average(ss => ss != null ? ((TimeSpan?)ss).Value.Ticks : 0))), type.GetType());
        if (type is TimeSpan)
          return Convert.ChangeType(TimeSpan.FromTicks((long)Math.Round(source.Average(ss => ((TimeSpan)ss).Ticks))), type.GetType());
        else
          return null;
      }
      else
        return null;
    }
    public static object GetMax(this IEnumerable<object> source)
    {
      var type = source.FirstOrDefault(ss => ss != null);
      if (type != null && type is IComparable)
      {
        // Compares through the default IComparable comparer, so mixing types can throw; nulls are
        // skipped.
        return source.Max(ss => (IComparable)ss);
      }
      return null;
    }
    public static object GetMin(this IEnumerable<object> source)
    {
      var type = source.FirstOrDefault(ss => ss != null);
      if (type != null && type is IComparable)
      {
        return source.Min(ss => (IComparable)ss);
      }
      return null;
    }

    public static bool TryGetEnumValue<T>(this string name, out T value) where T : struct
    {
      // Enum.GetNames and Enum.GetValues list members in the same order, so the index found among
      // the names picks the matching value.
      var lowered = Enum.GetNames(typeof(T)).Select(ss => ss.ToLowerInvariant()).ToArray();
      var loweredName = name.ToLowerInvariant();
      var index = lowered.IndexOf(loweredName);

      if (index >= 0)
      {
        value = (T)Enum.GetValues(typeof(T)).GetValue(index);
        return true;
      }
      value = default(T);
      return false;
    }
  }
}
