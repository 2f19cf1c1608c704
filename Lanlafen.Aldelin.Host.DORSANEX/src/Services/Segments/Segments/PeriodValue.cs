/*
 * Pairs one value of type T with a period whose end may be missing, and converts to a
 * PeriodContext holding that value as a single keyed context.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    /// <summary>
    /// Период с явным атрибутом значения
    /// </summary>
    public class PeriodValue<T> : IHasDatePeriod, ICloneable
    {
        /// <inheritdoc />
        public object Clone()
        {
            // Copies the dates and the Value reference, so for a reference type T both copies
            // share one value object.
            return new PeriodValue<T>(this.StartDate, this.EndDate, this.Value);
        }

        /// <summary>
        /// Значение атрибута
        /// </summary>
        public T Value { get; set; }

        /// <inheritdoc />
        public DateTimeOffset StartDate { get; set; }

        /// <inheritdoc />
        public DateTimeOffset? EndDate { get; set; }

        public override string ToString()
        {
            // Open periods print only the start and the value.
            return EndDate.HasValue ? $"{StartDate}-{EndDate} {Value}" : $"{StartDate} {Value}";
        }

        /// <summary>
        /// Явное приведение <see cref="PeriodValue{T}"/> к <see cref="PeriodContext"/>
        /// </summary>
        /// <param name="period"></param>
        public static explicit operator PeriodContext(PeriodValue<T> period)
        {
            // The context key is the simple type name of T, such as Int64 for long, so values of
            // the same T always get the same key.
            return new(period.StartDate, period.EndDate,
                new KeyContext<T>(typeof(T).Name, period.Value));
        }

        #region ctors
        public PeriodValue(DateTimeOffset start, DateTimeOffset? end, T value)
        {
            this.StartDate = start;
            this.EndDate = end;
            this.Value = value;
        }

        /// <summary>
        /// Leaves EndDate null, which makes the period open-ended.
        /// </summary>
        public PeriodValue(DateTimeOffset start, T value)
        {
            this.StartDate = start;
            this.Value = value;
        }
        #endregion
    }
}
