namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

/// <summary>
/// Class that contains extension methods for working with <see cref="IEnumerable{T}"/>.
/// </summary>
public static class EnumerableExtensions
{
  #region Minimum method extensions

  /// <summary>
  /// Calculate the minimum of a sequence of timespan values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return <see cref="TimeSpan.MaxValue"/>.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static TimeSpan MinOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
  {
    // An empty sequence yields TimeSpan.MaxValue rather than zero, unlike every other MinOrDefault
    // overload here, so callers can't treat zero as meaning "no data". The plain loop reads the
    // source once and never throws on empty input.
    var min = TimeSpan.MaxValue;
    foreach (var item in source)
    {
      // The selector runs exactly once per element, in enumeration order.
      var current = selector(item);
      // A strict comparison keeps the first of several equal minima. Any element equal to
      // TimeSpan.MaxValue leaves the result looking the same as an empty sequence.
      if (min > current)
      {
        min = current;
      }
    }
    return min;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static int MinOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
  {
    // The Any() guard is needed because Enumerable.Min throws InvalidOperationException on an
    // empty non-nullable sequence. The source is enumerated twice, once by Any() and once by Min,
    // so a lazy query or iterator runs twice and must return the same items both times.
    return source.Any() ? source.Min(selector) : default;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of nullable int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static int? MinOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
  {
    // For nullable values Enumerable.Min already returns null on empty input and skips null
    // elements, so the guard only decides when the selector runs. Both an empty sequence and an
    // all-null sequence give null.
    return source.Any() ? source.Min(selector) :default;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static long MinOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
  {
    // The guard prevents the InvalidOperationException that Min throws on an empty sequence,
    // returning 0L instead. Zero is therefore ambiguous between "empty" and "true minimum of
    // zero".
    return source.Any() ? source.Min(selector) : default;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of nullable int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static long? MinOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
  {
    // Null results from the selector are ignored by Min. The result is null only when the source
    // is empty or every selected value is null.
    return source.Any() ? source.Min(selector) : default;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static double MinOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
  {
    // The empty case returns 0.0. Min over doubles treats NaN as smaller than any number, so a
    // single NaN element makes the result NaN.
    return source.Any() ? source.Min(selector) : default;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of nullable double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static double? MinOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
  {
    // This returns null for an empty or all-null sequence; otherwise null elements are skipped.
    return source.Any() ? source.Min(selector) : default;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static float MinOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
  {
    // The empty case returns 0f. As with double, a NaN element makes the minimum NaN.
    return source.Any() ? source.Min(selector) : default;
  }

  /// <summary>
  /// Calculate the minimum of a sequence of nullable float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate minimum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The minimum of values.</returns>
  public static float? MinOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
  {
    // Null selector results are skipped; an empty source gives null.
    return source.Any() ? source.Min(selector) : default;
  }

  #endregion

  #region Maximum method extensions

  /// <summary>
  /// Calculate the maximum of a sequence of timespan values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static TimeSpan MaxOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
  {
    // Starting from TimeSpan.Zero means an empty sequence returns zero. Negative durations are
    // never reported: if every value is negative, the result is still zero, for example -5 min and
    // -2 min give 00:00:00.
    var max = TimeSpan.Zero;
    foreach (var item in source)
    {
      var current = selector(item);
      // A strict comparison keeps the first of several equal maxima and leaves max unchanged for
      // values at or below zero.
      if (max < current)
      {
        max = current;
      }
    }
    return max;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static int MaxOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
  {
    // The guard prevents the InvalidOperationException that Max throws on an empty non-nullable
    // sequence. The source is enumerated twice, so side-effecting or non-repeatable sequences
    // should be materialized first.
    return source.Any() ? source.Max(selector) : default;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of nullable int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static int? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
  {
    // Enumerable.Max on nullable values already returns null for empty input and skips nulls.
    // Empty and all-null sequences both give null.
    return source.Any() ? source.Max(selector) : default;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static long MaxOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
  {
    // An empty sequence gives 0L, which cannot be told apart from a real maximum of zero.
    return source.Any() ? source.Max(selector) : default;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of nullable int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static long? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
  {
    // Null selector results are ignored; the result is null only if no non-null value exists.
    return source.Any() ? source.Max(selector) : default;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static double MaxOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
  {
    // An empty sequence gives 0.0. The source is enumerated twice.
    return source.Any() ? source.Max(selector) : default;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of nullable double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static double? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
  {
    // Nulls are skipped. An empty or all-null sequence returns null.
    return source.Any() ? source.Max(selector) : default;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static float MaxOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
  {
    // An empty sequence gives 0f. The source is enumerated twice.
    return source.Any() ? source.Max(selector) : default;
  }

  /// <summary>
  /// Calculate the maximum of a sequence of nullable float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate maximum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>The maximum of value.</returns>
  public static float? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
  {
    // Nulls are skipped. An empty or all-null sequence returns null.
    return source.Any() ? source.Max(selector) : default;
  }

  #endregion

  #region Sum method extensions
  /// <summary>
  /// Computes the sum of a sequence of quantity values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static Quantity SumOrDefault<T>(this IEnumerable<T> source, Func<T, Quantity> selector)
  {
    // Quantity.Empty is the starting value, so an empty sequence returns it unchanged. The
    // accumulation depends entirely on Quantity's + operator.
    var sum = Quantity.Empty;
    foreach (var item in source)
    {
      // Values are added in enumeration order, one selector call per element.
      sum += selector(item);
    }
    return sum;
  }

  /// <summary>
  /// Computes the sum of a sequence of timespan values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static TimeSpan SumOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
  {
    // Starting at zero makes the empty case return TimeSpan.Zero. TimeSpan addition throws
    // OverflowException if the running total passes TimeSpan.MaxValue or MinValue.
    var sum = TimeSpan.Zero;
    foreach (var item in source)
    {
      // A single pass means the source is enumerated only once here, unlike the Any()-guarded
      // overloads.
      sum += selector(item);
    }
    return sum;
  }

  /// <summary>
  /// Computes the sum of a sequence of int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static int SumOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
  {
    // Enumerable.Sum already returns 0 for an empty sequence, so the guard doesn't change the
    // result; it only adds a second enumeration. Sum over int is checked and throws
    // OverflowException past int.MaxValue.
    return source.Any() ? source.Sum(selector) : default;
  }

  /// <summary>
  /// Computes the sum of a sequence of nullable int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static int? SumOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
  {
    // An empty source returns null (the default of int?), but a non-empty all-null source returns
    // 0 because Sum skips nulls. For example, [] gives null, while [null, null] gives 0.
    return source.Any() ? source.Sum(selector) : default;
  }

  /// <summary>
  /// Computes the sum of a sequence of int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static long SumOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
  {
    // Sum over long throws OverflowException past long.MaxValue. Empty input gives 0L either way.
    return source.Any() ? source.Sum(selector) : default;
  }

  /// <summary>
  /// Computes the sum of a sequence of nullable int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static long? SumOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
  {
    // An empty source gives null, while a non-empty sequence of only nulls gives 0L, since Sum
    // treats nulls as absent.
    return source.Any() ? source.Sum(selector) : default;
  }

  /// <summary>
  /// Computes the sum of a sequence of double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static double SumOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
  {
    // Empty input gives 0.0. Double addition does not throw; large totals become Infinity instead.
    return source.Any() ? source.Sum(selector) : default;
  }

  /// <summary>
  /// Computes the sum of a sequence of nullable double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static double? SumOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
  {
    // An empty source gives null; an all-null non-empty source gives 0.0.
    return source.Any() ? source.Sum(selector) : default;
  }

  /// <summary>
  /// Computes the sum of a sequence of float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static float SumOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
  {
    // Empty input gives 0f. Totals are accumulated in float precision.
    return source.Any() ? source.Sum(selector) : default;
  }

  /// <summary>
  /// Computes the sum of a sequence of nullable float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, returns the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate sum of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Sum of values.</returns>
  public static float? SumOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
  {
    // An empty source gives null; an all-null non-empty source gives 0f.
    return source.Any() ? source.Sum(selector) : default;
  }
  #endregion

  #region Average method extensions
  /// <summary>
  /// Calculate the average of a sequence of timespan values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static TimeSpan AverageOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
  {
    // This guard makes count at least 1 inside the branch, so the division below can never divide
    // by zero. It also means the source is enumerated twice.
    if (source.Any())
    {
      var sum = TimeSpan.Zero;
      var count = 0;
      foreach (var item in source)
      {
        count++;
        // The running sum throws OverflowException if it exceeds the TimeSpan range, even when the
        // average itself would fit.
        sum += selector(item);
      }
      // The average is computed in double seconds. For example, 1 h and 2 h give 10800 s / 2 =
      // 5400 s, which is 01:30:00. Going through double can lose sub-tick precision for very large
      // sums.
      return TimeSpan.FromSeconds(sum.TotalSeconds / count);
    }
    // An empty sequence returns zero, not TimeSpan.MaxValue as MinOrDefault does.
    return TimeSpan.Zero;
  }

  /// <summary>
  /// Calculate the average of a sequence of int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static double AverageOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
  {
    // The guard is needed because Enumerable.Average throws InvalidOperationException on an empty
    // non-nullable sequence. The result is a double, so 1 and 2 average to 1.5.
    return source.Any() ? source.Average(selector) : default;
  }

  /// <summary>
  /// Calculate the average of a sequence of nullable int32 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static double? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
  {
    // Average skips nulls, so [2, null, 4] gives 3. An empty or all-null sequence gives null.
    return source.Any() ? source.Average(selector) : default;
  }

  /// <summary>
  /// Calculate the average of a sequence of int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static double AverageOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
  {
    // Without the guard, an empty sequence would throw. Here it returns 0.0, which is
    // indistinguishable from a real average of zero.
    return source.Any() ? source.Average(selector) : default;
  }

  /// <summary>
  /// Calculate the average of a sequence of nullable int64 values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static double? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
  {
    // Nulls are excluded from both the total and the count. The result is null when no non-null
    // value exists.
    return source.Any() ? source.Average(selector) : default;
  }

  /// <summary>
  /// Calculate the average of a sequence of double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static double AverageOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
  {
    // An empty sequence gives 0.0 instead of throwing. A NaN element makes the average NaN.
    return source.Any() ? source.Average(selector) : default;
  }

  /// <summary>
  /// Calculate the average of a sequence of nullable double values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static double? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
  {
    // Nulls are excluded from the count. An empty or all-null sequence gives null.
    return source.Any() ? source.Average(selector) : default;
  }

  /// <summary>
  /// Calculate the average of a sequence of float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static float AverageOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
  {
    // Enumerable.Average over floats returns float, matching this overload. An empty sequence
    // gives 0f instead of throwing.
    return source.Any() ? source.Average(selector) : default;
  }

  /// <summary>
  /// Calculate the average of a sequence of nullable float values that are obtained by invoking a transform function on values of the input sequence.
  /// If the sequence is empty, return the default value for the type.
  /// </summary>
  /// <typeparam name="T">The type of the source collection.</typeparam>
  /// <param name="source">An input collection to calculate average of elements.</param>
  /// <param name="selector">A transform function to apply to each element.</param>
  /// <returns>Average of values.</returns>
  public static float? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
  {
    // Nulls are excluded from the count. An empty or all-null sequence gives null.
    return source.Any() ? source.Average(selector) : default;
  }
  #endregion
}
