/*
 * Wraps the LINQ Min, Max, Sum and Average operators so that an empty sequence gives a fixed
 * fallback instead of an exception. The fallback is 0 or Zero for non-nullable results, null for
 * nullable ones, and a caller-supplied value for the DateTimeOffset pair. Most overloads check
 * Any() first and then call the matching Enumerable method, so a lazily evaluated source is
 * enumerated twice and must yield the same items both times. The TimeSpan, DateTimeOffset and
 * Quantity overloads fold the sequence by hand from a seed value, and that seed also decides what
 * an empty input returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    public static class EmptyEnumerableExtensions
    {
        #region Min

        /// <summary>
        /// Folds from DateTimeOffset.MaxValue, so an empty input leaves the seed in place, and the
        /// seed is then mapped to defaultIfEmpty. A sequence whose smallest item is exactly
        /// MaxValue therefore also yields defaultIfEmpty. Items are compared by UTC instant, so
        /// 10:00+02:00 is smaller than 09:00+00:00.
        /// </summary>
        public static DateTimeOffset MinOrDefault(this IEnumerable<DateTimeOffset> values, DateTimeOffset defaultIfEmpty)
        {
            var result = DateTimeOffset.MaxValue;
            foreach (var i in values)
            {
                result = result < i ? result : i;
            }

            return result == DateTimeOffset.MaxValue
                ? defaultIfEmpty
                : result;
        }

        /// <summary>
        /// There is no Any() check here: an empty source returns the MaxValue seed unchanged, so
        /// callers get TimeSpan.MaxValue rather than Zero. Example: the durations 5m, 2m and 9m
        /// leave result at 2m.
        /// </summary>
        public static TimeSpan MinOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            var result = TimeSpan.MaxValue;
            foreach (T element in source)
            {
                var value = selector(element);
                if (result > value)
                {
                    result = value;
                }
            }

            return result;
        }

        /// <summary>
        /// Enumerable.Min throws InvalidOperationException on an empty non-nullable sequence, and
        /// the Any() guard avoids that by returning 0. A real minimum of 0 cannot be told apart
        /// from an empty source.
        /// </summary>
        public static int MinOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return 0;
        }

        /// <summary>
        /// For nullable selectors Enumerable.Min skips null results and returns null if all of them
        /// are null. A null result here therefore means either an empty source or no non-null
        /// selection.
        /// </summary>
        public static int? MinOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return null;
        }

        public static long MinOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return 0;
        }

        public static long? MinOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return null;
        }

        /// <summary>
        /// Enumerable.Min over doubles returns NaN when any selected value is NaN.
        /// </summary>
        public static double MinOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return 0;
        }

        public static double? MinOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return null;
        }

        public static float MinOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return 0;
        }

        public static float? MinOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
        {
            if (source.Any())
            {
                return source.Min(selector);
            }

            return null;
        }

        #endregion

        #region Max

        /// <summary>
        /// Mirrors the DateTimeOffset MinOrDefault with a MinValue seed. An empty input, or one
        /// whose largest item is exactly MinValue, yields defaultIfEmpty.
        /// </summary>
        public static DateTimeOffset MaxOrDefault(this IEnumerable<DateTimeOffset> values, DateTimeOffset defaultIfEmpty)
        {
            var result = DateTimeOffset.MinValue;
            foreach (var i in values)
            {
                result = result > i ? result : i;
            }

            return result == DateTimeOffset.MinValue
                ? defaultIfEmpty
                : result;
        }

        /// <summary>
        /// Seeded with Zero rather than MinValue, so an empty source returns Zero and the result is
        /// never negative. For -3m and -1m the loop never replaces the seed, and Zero comes back.
        /// </summary>
        public static TimeSpan MaxOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            var result = TimeSpan.Zero;
            foreach (T element in source)
            {
                var value = selector(element);
                if (result < value)
                {
                    result = value;
                }
            }

            return result;
        }

        /// <summary>
        /// As in the Min group, 0 stands both for an empty source and for a real maximum of 0.
        /// </summary>
        public static int MaxOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return 0;
        }

        /// <summary>
        /// Enumerable.Max over nullables ignores nulls, so an all-null selection also returns null.
        /// </summary>
        public static int? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return null;
        }

        public static long MaxOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return 0;
        }

        public static long? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return null;
        }

        public static double MaxOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return 0;
        }

        public static double? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return null;
        }

        public static float MaxOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return 0;
        }

        public static float? MaxOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
        {
            if (source.Any())
            {
                return source.Max(selector);
            }

            return null;
        }

        #endregion

        #region Sum

        /// <summary>
        /// Adds each selected Quantity to Quantity.Empty with the type's + operator, so an empty
        /// source returns Quantity.Empty. How mismatched quantities combine is decided by that
        /// operator.
        /// </summary>
        public static Quantity SumOrDefault<T>(this IEnumerable<T> source, Func<T, Quantity> selector)
        {
            var result = Quantity.Empty;
            foreach (T element in source)
            {
                result += selector(element);
            }

            return result;
        }

        /// <summary>
        /// An empty source gives TimeSpan.Zero, and a total beyond the TimeSpan range makes the +
        /// operator throw OverflowException.
        /// </summary>
        public static TimeSpan SumOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            var result = TimeSpan.Zero;
            foreach (T element in source)
            {
                result += selector(element);
            }

            return result;
        }

        /// <summary>
        /// Enumerable.Sum over int and long uses checked arithmetic, so a total that overflows
        /// throws OverflowException.
        /// </summary>
        public static int SumOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return 0;
        }

        /// <summary>
        /// An empty source returns null, but a non-empty source whose selections are all null
        /// returns 0. This is because Enumerable.Sum over nullables skips nulls and never returns
        /// null.
        /// </summary>
        public static int? SumOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return null;
        }

        public static long SumOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return 0;
        }

        public static long? SumOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return null;
        }

        public static double SumOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return 0;
        }

        public static double? SumOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return null;
        }

        public static float SumOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return 0;
        }

        public static float? SumOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
        {
            if (source.Any())
            {
                return source.Sum(selector);
            }

            return null;
        }

        #endregion

        #region Average

        /// <summary>
        /// Counts and totals in one pass after the Any() check, calling the selector once per item,
        /// then divides the total seconds by the count. Example: 10s, 20s and 45s give 75 / 3 =
        /// 25s.
        /// </summary>
        public static TimeSpan AverageOrDefault<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            if (source.Any())
            {
                var result = TimeSpan.Zero;
                int length = 0;
                foreach (T v in source)
                {
                    length++;
                    result += selector(v);
                }

                return TimeSpan.FromSeconds(result.TotalSeconds / length);
            }

            return TimeSpan.Zero;
        }

        /// <summary>
        /// Non-empty input goes to Enumerable.Average, which returns a double even for integer
        /// selections; for example, 1 and 2 give 1.5.
        /// </summary>
        public static double AverageOrDefault<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return 0;
        }

        /// <summary>
        /// Nullable Average skips nulls and returns null when every selection is null, so null here
        /// means an empty source or an all-null one.
        /// </summary>
        public static double? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, int?> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return null;
        }

        public static double AverageOrDefault<T>(this IEnumerable<T> source, Func<T, long> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return 0;
        }

        public static double? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, long?> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return null;
        }

        public static double AverageOrDefault<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return 0;
        }

        public static double? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, double?> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return null;
        }

        /// <summary>
        /// The result stays a float, matching Enumerable.Average's float overload.
        /// </summary>
        public static float AverageOrDefault<T>(this IEnumerable<T> source, Func<T, float> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return 0;
        }

        public static float? AverageOrDefault<T>(this IEnumerable<T> source, Func<T, float?> selector)
        {
            if (source.Any())
            {
                return source.Average(selector);
            }

            return null;
        }

        #endregion
    }
}
