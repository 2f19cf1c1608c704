using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class TimeSpanExtension
    {
        /// <summary>
        /// Multiplies ticks as long; a large product overflows silently in an unchecked context
        /// instead of throwing.
        /// </summary>
        public static TimeSpan Multiply(this TimeSpan timeSpan, int multiplier)
        {
            return TimeSpan.FromTicks(timeSpan.Ticks * multiplier);
        }

        /// <summary>
        /// Rounds to whole seconds, a half second up (away from zero).
        /// </summary>
        public static TimeSpan RoundSeconds(this TimeSpan timeSpan)
        {
            return TimeSpan.FromSeconds(Math.Round(timeSpan.TotalSeconds, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// No value rounds as zero.
        /// </summary>
        public static TimeSpan RoundSeconds(this TimeSpan? timeSpan)
        {
            return (timeSpan ?? TimeSpan.Zero).RoundSeconds();
        }
    }
}
