/*
 * Clamps a requested window so it ends no later than now minus Delay and lasts at most
 * MaxRequestPeriod.
 */
using DORSANEX.Core.Services;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TimePeriodValidator(IDateTimeOffsetProvider dateTimeOffsetProvider)
    {
        public TimeSpan Delay;
        public TimeSpan MaxRequestPeriod;

        /// <summary>
        /// With now at 12:00 and Delay at 1 minute, the limit is 11:59. A 11:00–20:00 request
        /// becomes 11:00–11:59 and returns true. A start of 12:30 moves to 11:59, the end cannot
        /// exceed 11:59, and the method returns false.
        /// </summary>
        public bool EnsurePeriodIsValid(ref DateTimeOffset start, ref DateTimeOffset end)
        {
            var now = dateTimeOffsetProvider.Now - Delay;
            if (start > now)
                start = now;

            var maxEndDate = start + MaxRequestPeriod;
            if (end > maxEndDate)
                end = maxEndDate;

            if (end > now)
                end = now;

            return start < end;
        }
    }
}
