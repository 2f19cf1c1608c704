/*
 * Represents a time span from StartDate to an optional EndDate, where a null end means the period
 * is open, and carries keyed values in a dictionary indexed by KeyContext.Key. Values are written
 * with AddContext and read back untyped through the indexer, converted through GetSafe, or as
 * whole KeyContext entries. Split, Trim and Clone build new periods that reuse the same KeyContext
 * objects rather than copies. Changing a shared entry's Context is therefore seen by every period
 * that holds it, while AddContext on one period only replaces its own dictionary slot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    [DebuggerDisplay("{StartDate.ToLocalTime()} - {EndDate?.ToLocalTime()}")]
    public class PeriodContext : IHasDatePeriod, ICloneable
    {
        /// <summary>
        /// Each key holds at most one entry, and the most recent write wins.
        /// </summary>
        private readonly Dictionary<string, KeyContext> Context;

        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }

        public object this[string key] => Context.TryGetValue(key, out var keyValue)
            ? keyValue.Context
            : null;

        /// <summary>
        /// An open period is measured up to alternateEndDate; for example, a start of 08:00 with no
        /// end and an alternateEndDate of 10:30 gives 2h30m.
        /// </summary>
        public TimeSpan GetDuration(DateTimeOffset alternateEndDate)
        {
            if (EndDate.HasValue)
            {
                return EndDate.Value - StartDate;
            }

            return alternateEndDate - StartDate;
        }

        /// <summary>
        /// Replaces any entry with the same key, and the new KeyContext&lt;T&gt; uses value as both
        /// Value and Context.
        /// </summary>
        public void AddContext<T>(string key, T value)
        {
            Context[key] = new KeyContext<T>(key, value);
        }

        public bool HasContext(string key)
        {
            return Context.ContainsKey(key);
        }

        /// <summary>
        /// Conversion runs in a fixed order: a missing key or a null value returns defaultValue,
        /// and a value already of type T is returned as is. A string T uses ToString, and anything
        /// else goes through Convert.ChangeType, where any exception falls back to defaultValue.
        /// Example: a stored int 5 read as long gives 5L, and a stored "abc" read as int gives
        /// defaultValue.
        /// </summary>
        public T GetSafe<T>(string key, T defaultValue = default(T))
        {
            if (Context.TryGetValue(key, out var contextValue))
            {
                var val = contextValue.Context;
                if (val == null)
                {
                    return defaultValue;
                }

                if (val is T value)
                {
                    return value;
                }
                else if (typeof(T) == typeof(string))
                {
                    return (T)(object)val.ToString();
                }

                T t;
                try
                {
                    t = (T)Convert.ChangeType(val, typeof(T));
                }
                catch
                {
                    t = defaultValue;
                }

                return t;
            }
            else
            {
                return defaultValue;
            }
        }

        public KeyContext GetContext(string key)
        {
            if (Context.TryGetValue(key, out var context))
            {
                return context;
            }

            return null;
        }

        /// <summary>
        /// Keeps only entries created as KeyContext&lt;T&gt; with exactly that T, so an entry added
        /// with T inferred as object is not returned by GetContexts&lt;int&gt;.
        /// </summary>
        public IEnumerable<KeyContext<T>> GetContexts<T>()
        {
            return Context.Values.Select(c => c as KeyContext<T>).Where(c => c != null);
        }

        public IEnumerable<KeyContext> GetContexts()
        {
            return Context.Values;
        }

        /// <summary>
        /// Whether the period is cut depends on IsIntersects. When it reports the split point
        /// inside the period, the two halves meet at splitPoint and the second keeps the original
        /// EndDate, open or not; otherwise a single copy is yielded. As an iterator, this method
        /// runs nothing until the result is enumerated.
        /// </summary>
        public IEnumerable<PeriodContext> Split(DateTimeOffset splitPoint)
        {
            if (this.IsIntersects(splitPoint))
            {
                yield return new PeriodContext(StartDate, splitPoint, GetContexts());
                yield return new PeriodContext(splitPoint, EndDate, GetContexts());
            }
            else
            {
                yield return new PeriodContext(StartDate, EndDate, GetContexts());
            }
        }

        /// <summary>
        /// Clips the period to the range from start to end: 08:00-12:00 trimmed to 09:00-11:00
        /// gives 09:00-11:00, and 06:00-07:00 trimmed the same way gives null. A period already
        /// inside the bounds returns this instance, not a copy.
        /// </summary>
        public PeriodContext Trim(DateTimeOffset start, DateTimeOffset end)
        {
            if (start > end)
            {
                return null;
            }

            // EndDate > end is false when EndDate is null, so an open period starting at or after
            // start is returned unchanged and stays open.
            if (StartDate < start || EndDate > end)
            {
                var newStart = StartDate < start
                    ? start
                    : StartDate;
                // A null EndDate fails this test, so an open period keeps a null end and is never
                // closed at end.
                var newEnd = EndDate.HasValue && EndDate.Value > end
                    ? end
                    : EndDate;
                // A null newEnd is checked first so that an open period is not rejected.
                if (newEnd.HasValue && newStart > newEnd.Value)
                {
                    return null;
                }

                return new PeriodContext(newStart, newEnd, GetContexts());
            }

            return this;
        }

        /// <summary>
        /// The copy is shallow: the new period gets its own dictionary but holds the same
        /// KeyContext instances.
        /// </summary>
        public object Clone()
        {
            var res = new PeriodContext(StartDate, EndDate, GetContexts());
            return res;
        }

        public override string ToString()
        {
            // Each entry is rendered through its KeyContext.ToString inside braces, for example
            // {Key: value}.
            var contexts = string.Join(",", Context.Select(c => "{" + $"{c.Value}" + "}"));
            return EndDate.HasValue
                ? $"{StartDate.ToLocalTime()} - {EndDate.Value.ToLocalTime()} {contexts}"
                : $"{StartDate.ToLocalTime()} {contexts}";
        }

        /// <summary>
        /// A repeated Key in context overwrites the earlier entry.
        /// </summary>
        public PeriodContext(DateTimeOffset start, DateTimeOffset? end, IEnumerable<KeyContext> context)
            : this(start, end)
        {
            StartDate = start;
            EndDate = end;
            Context = new Dictionary<string, KeyContext>();
            foreach (var c in context)
            {
                Context[c.Key] = c;
            }
        }

        public PeriodContext(DateTimeOffset start, DateTimeOffset? end, KeyContext context)
            : this(start, end)
        {
            Context[context.Key] = context;
        }

        public PeriodContext(DateTimeOffset start, DateTimeOffset? end)
        {
            StartDate = start;
            EndDate = end;
            Context = new Dictionary<string, KeyContext>();
        }
    }
}
