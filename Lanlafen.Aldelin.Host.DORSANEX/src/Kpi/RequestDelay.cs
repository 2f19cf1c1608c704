/*
 * Turns a delay rule text of the form interval[+calendar rule] into functions that move a moment
 * back in time. TryParse builds the only instances, and Delay applies both rules to the same
 * origin and returns the earlier result.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Lanlafen.Aldelin.Host.DORSANEX.Kpi
{
    public class RequestDelay
    {
        private delegate DateTimeOffset DelayRule(DateTimeOffset origin);

        private RequestDelay()
        {
        }

        /// <summary>
        /// The text is lower-cased and split on '+'; parts after the second are ignored and any
        /// failure or exception gives null, e.g. "2h+1d.08:00" means 2 hours back and the previous
        /// day's 08:00.
        /// </summary>
        public static RequestDelay TryParse(string delayRuleString)
        {
            if (string.IsNullOrEmpty(delayRuleString))
            {
                return null;
            }

            try
            {
                var parts = delayRuleString.ToLowerInvariant().Split(new[] { '+' });
                var intervalTimeSpan = ParseTimespan(parts[0]);

                if (!intervalTimeSpan.HasValue)
                {
                    return null;
                }

                var requestDelay = new RequestDelay
                {
                    absoluteDelay = FromTimespan(intervalTimeSpan.Value)
                };

                if (parts.Length > 1)
                {
									var ruleCandidate = ParseRelativeRule(parts[1]);

                    if (ruleCandidate == null)
                    {
                        return null;
                    }

                    requestDelay.calendarDelay = ruleCandidate;
                }

                return requestDelay;
            }
            catch
            {
                return null;
            }
        }

        private static DelayRule FromTimespan(TimeSpan timeSpan)
        {
            return origin2 => origin2 - timeSpan;
        }

        private static DelayRule ParseRelativeRule(string s)
        {
            // A rule is a count, a unit (d days, w weeks, m months), an optional day number and an
            // optional dot plus HH:mm; digits right after the unit are read as the day, so a time
            // needs the dot, as in "1d.08:00".
            var m = Regex.Match(s, @"(?<count>\d+)(?<type>(w|m|d))(?<day>\d+)?\.?(?<time>\d{2}:\d{2})?");
            if (!m.Success)
            {
                return null;
            }

            var type = m.Groups["type"].Value;
            var timeOfDay = !string.IsNullOrEmpty(m.Groups["time"].Value)
                ? TimeSpan.Parse(m.Groups["time"].Value + ":00")
                : TimeSpan.Zero;
            var count = int.Parse(m.Groups["count"].Value);

            switch (type)
            {
                case "d":
                    return LastDay(count, timeOfDay);
                case "m":
                    var dayOfMonth = int.TryParse(m.Groups["day"].Value, out var day)
                        ? day
                        : 1;

                    return LastMonth(count, dayOfMonth);
                default:
                    var dayOfWeek = int.TryParse(m.Groups["day"].Value, out var day2)
                        ? day2
                        : (int) DayOfWeek.Monday;

                    return LastDayOfWeek((DayOfWeek) dayOfWeek, count, timeOfDay);
            }
        }

        private static TimeSpan? ParseTimespan(string s)
        {
            // Here m means minutes, not months; counts may be fractional and are read with the
            // invariant culture, e.g. "1.5h" is 90 minutes.
            var intervalMatch = Regex.Match(s, @"(?<count>\d+(.\d*)?)(?<type>(h|d|m))");

            if (!intervalMatch.Success)
            {
                return null;
            }

            var type = intervalMatch.Groups["type"].Value;
            var count = double.Parse(intervalMatch.Groups["count"].Value, CultureInfo.InvariantCulture);

            switch (type)
            {
                case "h":
                    return TimeSpan.FromHours(count);
                case "d":
                    return TimeSpan.FromDays(count);
                case "m":
                    return TimeSpan.FromMinutes(count);
                default:
                    return null;
            }
        }

        private static DelayRule LastDay(int daysCount, TimeSpan timeOfDay)
        {
            // Shifting back by the time of day first makes earlier moments belong to the previous
            // day, e.g. with 08:00 and one day, 10 Mar 09:00 gives 9 Mar 08:00 but 10 Mar 07:00
            // gives 8 Mar 08:00.
            return d => (d - timeOfDay).Date
                                  .AddDays(-daysCount) + timeOfDay;
        }

        private static DelayRule LastMonth(int monthCount, int dayOfMonth)
        {
            return d =>
            {
                // Moving back dayOfMonth - 1 days makes dates before that day count as the
                // previous month, e.g. day 15 and one month: 20 Apr gives 15 Mar, 10 Apr gives 15
                // Feb. A day past the month's end falls back to the month start one month later;
                // no time of day is applied.
                var monthRule = new DateTimeOffset(d.Date.AddDays(-dayOfMonth + 1)).StartOfMonth()
                                                                                   .AddMonths(-monthCount);
                var monthDateCandidate = monthRule.AddDays(dayOfMonth - 1);

                return monthDateCandidate.Month == monthRule.Month ? monthDateCandidate : monthRule.AddMonths(1);
            };
        }

        private static DelayRule LastDayOfWeek(DayOfWeek dayOfWeek, int weeksCount, TimeSpan timeOfDay)
        {
            Func<DateTime, int, DateTime> getLast = (date, count) => date.AddDays((7 * count) *-1);

            return d =>
            {
                // Takes the given weekday of the current Sunday-based week at the time of day,
                // steps back a week unless that lies before d, then goes back weeksCount weeks
                // more; the day number follows DayOfWeek, 0 being Sunday.
                var dt = d.Date.AddDays(-(int) d.DayOfWeek + (int) dayOfWeek) + timeOfDay;
                if (d <= dt)
                {
                    dt = dt.AddDays(-7);
                }

                return getLast(dt, weeksCount);
            };
        }

        #region Delays

        /// <summary>
        /// TryParse always replaces the absolute rule; without a '+' part the calendar rule stays
        /// the identity, so Delay returns origin minus the interval.
        /// </summary>
        private DelayRule absoluteDelay = d => d.AddMinutes(-10);
        private DelayRule calendarDelay = d => d;

        public DateTimeOffset Delay(DateTimeOffset origin)
        {
            var result = absoluteDelay(origin);
            var result2 = calendarDelay(origin);
            return result2 < result ? result2 : result;
        }
        #endregion
    }
}
