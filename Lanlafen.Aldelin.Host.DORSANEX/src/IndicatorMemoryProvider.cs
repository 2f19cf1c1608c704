/*
 * Keeps a bounded in-memory history of indicator values for each indicator key, made of Id and
 * Number. The history lives in a static dictionary, so every provider built for the same key reads
 * and writes one shared list. The constructor registers the list and AddValue appends to it. The
 * getters lock the list itself while reading and hand back clones, so callers never hold stored
 * objects. Dispose removes the list for every provider of that key, while Dispose(weak: true)
 * leaves it in place.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Key for the shared store: two keys are equal only when both Id and Number match.
    /// </summary>
    public struct IndicatorMemoryKey : IEquatable<IndicatorMemoryKey>
    {
        public long Id { get; private set; }

        public int Number { get; private set; }

        public bool Equals(IndicatorMemoryKey other)
        {
            return Id == other.Id && Number == other.Number;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return obj is IndicatorMemoryKey && Equals((IndicatorMemoryKey) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying Id's hash by 397 before the XOR keeps keys with the same Number but
                // different Id from colliding as often, and unchecked lets the product wrap.
                return (Id.GetHashCode() * 397) ^ Number;
            }
        }

        public static bool operator ==(IndicatorMemoryKey left, IndicatorMemoryKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(IndicatorMemoryKey left, IndicatorMemoryKey right)
        {
            return !left.Equals(right);
        }

        public IndicatorMemoryKey(long id, int number)
        {
            Id = id;
            Number = number;
        }
    }

    public class IndicatorMemoryProvider : IIndicatorProvider
    {
        private static readonly ConcurrentDictionary<IndicatorMemoryKey, List<IndicatorValue>> IndicatorValues = 
            new ConcurrentDictionary<IndicatorMemoryKey, List<IndicatorValue>>();

        private readonly int memoryStoreCountLimit;
        private readonly IndicatorMemoryKey key;

        /// <summary>
        /// Does nothing once the key has been disposed. At most one oldest item is dropped per
        /// call: with a limit of 3 the fourth value evicts the first, and with a limit of 0 the
        /// list stays empty.
        /// </summary>
        public void AddValue(IndicatorValue value)
        {
            if (!IndicatorValues.TryGetValue(key, out var values))
            {
                return;
            }
            lock (values)
            {
                values.Add(value);
                if (values.Count > memoryStoreCountLimit)
                {
                    values.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Starts from the latest value at or before startDate. If startDate is not in the future
        /// and the overlap of [startDate, endDate] with [startDate, now] exists, that result is
        /// replaced by the stored values inside the overlap, led by the last earlier value retimed
        /// to startDate. For a future startDate only the first value is returned, with its own
        /// timestamp.
        /// </summary>
        public List<IndicatorValue> GetValues(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = new CancellationToken())
        {
            if (!IndicatorValues.TryGetValue(key, out var values))
            {
                return new List<IndicatorValue>();
            }

            var data = new List<IndicatorValue>();
            IndicatorValue neededValue;
            lock (values)
            {
                neededValue = values.LastOrDefault((value => value.TimeStamp <= startDate));
            }
            if (neededValue != null)
            {
                data.Add(neededValue);
            }
            if (startDate <= DateTimeOffset.Now)
            {
                var requestSegment = new DateTimeSegment(startDate, endDate);
                var memorySegment = new DateTimeSegment(startDate, DateTimeOffset.Now);
                var dataSegment = requestSegment.Intersect(memorySegment, true);
                if (dataSegment != null)
                {
                    lock (values)
                    {
                        data.Clear();
                        var lastBeforeIntersection = values.FindLast((value => value.TimeStamp < dataSegment.StartDate));
                        if (lastBeforeIntersection != null)
                        {
                            // Cloning before retiming leaves the stored value's timestamp
                            // unchanged.
                            lastBeforeIntersection = (IndicatorValue)lastBeforeIntersection.Clone();
                            lastBeforeIntersection.TimeStamp = startDate;
                            data.Add(lastBeforeIntersection);
                        }
                        data.AddRange(values.Where((value => value.TimeStamp >= dataSegment.StartDate 
                            && value.TimeStamp <= dataSegment.EndDate)));
                    }
                }
            }

            // Every returned item is a fresh clone, so the caller can change timestamps without
            // touching the shared history.
            for (var i = 0; i < data.Count; i++)
            {
                data[i] = (IndicatorValue)data[i].Clone();
            }
            return data;
        }

        public IndicatorValue GetLastValue(DateTimeOffset timePoint, CancellationToken cancellationToken = new CancellationToken())
        {
            if (!IndicatorValues.TryGetValue(key, out var values))
            {
                return null;
            }
            lock (values)
            {
                // Sorts by timestamp rather than taking the last element, so the result is the
                // latest value not after timePoint even if values arrived out of order.
                return values
                    .Where((value => value.TimeStamp <= timePoint))
                    .OrderByDescending((value => value.TimeStamp))
                    .FirstOrDefault()?.Clone() as IndicatorValue;
            }
        }

        /// <summary>
        /// Uses a point one hour ahead, so values stamped up to an hour in the future still count
        /// as the last value.
        /// </summary>
        public IndicatorValue GetLastValue(CancellationToken cancellationToken = new CancellationToken()) 
            => GetLastValue(DateTimeOffset.Now.AddHours(1), cancellationToken);

        public IndicatorValue GetFirstValue(DateTimeOffset timePoint, CancellationToken cancellationToken = new CancellationToken())
        {
            if (!IndicatorValues.TryGetValue(key, out var values))
            {
                return null;
            }
            lock (values)
            {
                // Takes the first match in insertion order, which is the earliest match only when
                // values were added in time order.
                return values
                    .FirstOrDefault((value => value.TimeStamp >= timePoint))?
                    .Clone() as IndicatorValue;
            }
        }

        public IndicatorMemoryProvider(IndicatorSimpleModel indicator)
        {
            memoryStoreCountLimit = indicator.MemoryStoreCountLimit;
            key = new IndicatorMemoryKey(indicator.Id, indicator.Number);
            // TryAdd keeps an existing list, so a second provider for the same key shares the
            // history already stored.
            IndicatorValues.TryAdd(key, new List<IndicatorValue>());
        }

        public void Dispose()
        {
            if (IndicatorValues.TryRemove(key, out var values))
            {
                values.Clear();
            }
        }

        /// <summary>
        /// The weak form keeps the shared history, so short-lived providers can be released without
        /// losing it.
        /// </summary>
        public void Dispose(bool weak)
        {
            if (!weak)
            {
                Dispose();
            }
        }
    }
}
