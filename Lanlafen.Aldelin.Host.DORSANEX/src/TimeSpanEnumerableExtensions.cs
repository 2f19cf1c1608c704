using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Sum of durations, which LINQ's Sum does not offer for <see cref="TimeSpan"/>.
    /// </summary>
    public static class TimeSpanEnumerableExtensions
    {
        /// <summary>
        /// An empty sequence gives <see cref="TimeSpan.Zero"/>.
        /// </summary>
        public static TimeSpan Sum<T>(this IEnumerable<T> source, Func<T, TimeSpan> selector)
        {
            var sum = TimeSpan.Zero;
            foreach (var item in source)
            {
                sum += selector(item);
            }
            return sum;
        }

        /// <summary>
        /// The durations added up; an empty sequence gives <see cref="TimeSpan.Zero"/>.
        /// </summary>
        public static TimeSpan Sum(this IEnumerable<TimeSpan> source) => source.Sum(duration => duration);
    }
}
