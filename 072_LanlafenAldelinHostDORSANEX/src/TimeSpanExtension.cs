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
    }
}
