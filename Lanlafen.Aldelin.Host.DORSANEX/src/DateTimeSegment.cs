/*
 * Closed time interval whose start is never after its end, used to compare, intersect and merge
 * periods. Every range test counts both ends as included, so segments that only touch count as
 * intersecting, and Intersect can optionally drop the zero-length result. Equality and the hash
 * use both dates by value. Union changes the instance in place, so a segment already used as a
 * hash key must not be merged afterwards.
 */
using System;
using System.Diagnostics;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет сегмент времени.
    /// </summary>
    [DebuggerDisplay("{StartDate.ToLocalTime()} - {EndDate.ToLocalTime()}")]
    public class DateTimeSegment
    {
        /// <summary>
        /// Представляет дату начала.
        /// </summary>
        public DateTimeOffset StartDate { get; private set; }
        /// <summary>
        /// Представляет дату окончания.
        /// </summary>
        public DateTimeOffset EndDate { get; private set; }
        /// <summary>
        /// Получает промежуток времени заключенный между
        /// <see cref="StartDate" /> и <see cref="EndDate" />.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // This is never negative, because the constructor rejects a start after its end
                // and Union only widens the range.
                return EndDate - StartDate;
            }
        }

        #region Equality

        /// <inheritdoc />
        public bool Equals(DateTimeSegment other)
        {
            if(ReferenceEquals(null, other))
            {
                return false;
            }
            if(ReferenceEquals(this, other))
            {
                return true;
            }
            // DateTimeOffset.Equals compares instants, so the same moment written with different
            // offsets counts as equal.
            if(StartDate.Equals(other.StartDate))
            {
                return EndDate.Equals(other.EndDate);
            }
            return false;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
            {
                return false;
            }
            if(ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check keeps a subclass instance from equalling a base instance.
            if(obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((DateTimeSegment)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return HashCode.Combine(StartDate, EndDate);
        }
        
        /// <summary>
        /// On a tie this returns dateTime2; both values are the same instant but may carry
        /// different offsets.
        /// </summary>
        public static DateTimeOffset GetMaxDate(DateTimeOffset dateTime1, DateTimeOffset dateTime2)
        {
            return dateTime1 > dateTime2 ? dateTime1 : dateTime2;
        }

        /// <summary>
        /// On a tie this returns dateTime1, the reverse of GetMaxDate.
        /// </summary>
        public static DateTimeOffset GetMinDate(DateTimeOffset dateTime1, DateTimeOffset dateTime2)
        {
            return dateTime1 > dateTime2 ? dateTime2 : dateTime1;
        }

        /// <summary>
        /// Получает диапазон пересечения.
        /// </summary>
        /// <param name="segment">Сегмент времени, с диапазоном которого необходимо получить пересечение.</param>
        /// <param name="excludePoints">Флаг определяющий нужно ли исключить точки пересечения.</param>
        /// <returns>Возвращает диапазон пересечения или null.</returns>
        public DateTimeSegment Intersect(DateTimeSegment segment, bool excludePoints = true)
        {
            if(!IsIntersect(segment))
            {
                return null;
            }

            // The result takes the later start and the earlier end: for example, 10:00-12:00 with
            // 11:00-13:00 gives 11:00-12:00.
            var result = new DateTimeSegment(StartDate > segment.StartDate ? StartDate : segment.StartDate, EndDate < segment.EndDate ? EndDate : segment.EndDate);
            // Touching segments such as 10:00-12:00 and 12:00-13:00 pass IsIntersect and give
            // 12:00-12:00, which is returned only when excludePoints is false.
            return excludePoints && result.StartDate == result.EndDate ? null : result;
        }

        /// <summary>
        /// Проверяет пересекается ли указанный диапазон с диапазоном текущего сегмента.
        /// </summary>
        public bool IsIntersect(DateTimeOffset start, DateTimeOffset end)
        {
            // Both bounds are inclusive, so a range ending exactly at StartDate, or starting
            // exactly at EndDate, intersects. The order of start and end is not checked here.
            if(end < StartDate)
            {
                return false;
            }

            if(start > EndDate)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Проверяет покрывается ли указанная точка текущим сегментом.
        /// </summary>
        public bool IsCover(DateTimeOffset timePoint)
        {
            // Both ends of the segment count as covered.
            if(timePoint < StartDate)
            {
                return false;
            }

            if(timePoint > EndDate)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Проверяет пересекается ли указанный сегмент с диапазоном текущего сегмента.
        /// </summary>
        public bool IsIntersect(DateTimeSegment segment)
        {
            // A null segment intersects nothing, which makes Intersect return null and Union
            // throw.
            if(segment == null)
            {
                return false;
            }

            if(segment.EndDate < StartDate)
            {
                return false;
            }

            if(segment.StartDate > EndDate)
            {
                return false;
            }

            return true;
        }

        public static bool operator ==(DateTimeSegment left, DateTimeSegment right)
        {
            // object.Equals handles null on either side before it calls the virtual Equals, so two
            // nulls compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(DateTimeSegment left, DateTimeSegment right)
        {
            return !Equals(left, right);
        }

        #endregion

        public override string ToString()
        {
            return $"{StartDate.ToLocalTime()} - {EndDate.ToLocalTime()}";
        }

        /// <summary>
        /// Расширяет временной диапазон.
        /// </summary>
        /// <param name="segment">Сегмент времени, диапозон которого необходимо присоединить.</param>
        public void Union(DateTimeSegment segment)
        {
            // Segments that only touch are accepted and merged into one; disjoint segments throw
            // with a message from the resources.
            if (!IsIntersect(segment))
            {
                throw new ArgumentException(ResourceManager.GetString("cantMergeRangesThatDontIntersect"));
            }

            // The range only widens: 10:00-12:00 united with 11:00-13:00 becomes 10:00-13:00, and
            // uniting with a contained segment changes nothing.
            if (EndDate < segment.EndDate)
            {
                EndDate = segment.EndDate;
            }

            if (segment.StartDate < StartDate)
            {
                StartDate = segment.StartDate;
            }
        }

        /// <summary>
        /// Создает экземпляра <see cref="DateTimeSegment" />
        /// </summary>
        /// <param name="start">Дата начала.</param>
        /// <param name="end">Дата окончания.</param>
        public DateTimeSegment(DateTimeOffset start, DateTimeOffset end)
        {
            // Equal start and end are allowed and give a zero-length segment.
            if (start > end)
            {
                throw new ArgumentException(ResourceManager.GetString("endMustBeLaterThanStart"));
            }

            StartDate = start;
            EndDate = end;
        }

        /// <summary>
        /// The dates are copied without re-checking their order; a null source throws
        /// NullReferenceException.
        /// </summary>
        public DateTimeSegment(DateTimeSegment originalSegment)
        {
            StartDate = originalSegment.StartDate;
            EndDate = originalSegment.EndDate;
        }
    }
}
