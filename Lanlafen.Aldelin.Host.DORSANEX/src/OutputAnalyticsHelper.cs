/*
 * Chooses the bucket size for output analytics from a production filter, and builds id-and-name
 * pairs for operators and shifts. For a custom period the bucket grows with the length of the
 * range. Every other listed period type maps to a fixed bucket whatever its dates, and any
 * unlisted type is rejected with ThisTimeIntervalNotSupportedException.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal static class OutputAnalyticsHelper
    {
        public static CycleAnalizeTimePeriod GetDetailPeriod(this OutputProductionFilter filter)
        {
            // For a custom period the length is taken as fractional total minutes, so a range
            // whose DateTimeUntil comes before DateTimeFrom is negative and hits the first guard.
            var timeInterval = filter.DateTimeUntil - filter.DateTimeFrom;
            var minuteInterval = timeInterval.TotalMinutes;

            switch (filter.PeriodType.Id)
            {
                // Guards are tried top to bottom, and each one relies on the earlier ones having
                // failed, so the thresholds must stay in ascending order.
                case FilterPeriodType.CustomPeriod when minuteInterval < 1:
                    throw new ThisTimeIntervalNotSupportedException();

                // Worked example: a 90-minute range fails the 25-minute guard and passes the
                // 120-minute one, giving five-minute buckets; 3600 minutes is 60 hours.
                case FilterPeriodType.CustomPeriod when minuteInterval <= 25:
                    return CycleAnalizeTimePeriod.Minute;
                case FilterPeriodType.CustomPeriod when minuteInterval <= 120:
                    return CycleAnalizeTimePeriod.FiveMinutes;
                case FilterPeriodType.CustomPeriod when minuteInterval <= 420:
                    return CycleAnalizeTimePeriod.FifteenMinutes;
                case FilterPeriodType.CustomPeriod when minuteInterval <= 3600:
                    return CycleAnalizeTimePeriod.Hour;

                // 108000 minutes is 75 days and 1296000 is 900 days; a longer custom range reaches
                // the throwing case below.
                case FilterPeriodType.CustomPeriod when minuteInterval <= 108000:
                    return CycleAnalizeTimePeriod.Day;

                case FilterPeriodType.CustomPeriod when minuteInterval <= 1296000:
                    return CycleAnalizeTimePeriod.Month;

                case FilterPeriodType.CustomPeriod:
                    throw new ThisTimeIntervalNotSupportedException();

                // Named periods ignore the filter's dates and map to a fixed bucket, for example
                // Day to Hour and Month to Day.
                case FilterPeriodType.Day:
                    return CycleAnalizeTimePeriod.Hour;
                case FilterPeriodType.WorkWeek:
                    return CycleAnalizeTimePeriod.Day;
                case FilterPeriodType.Week:
                    return CycleAnalizeTimePeriod.Day;
                case FilterPeriodType.Month:
                    return CycleAnalizeTimePeriod.Day;

                case FilterPeriodType.LastNHours:
                    return CycleAnalizeTimePeriod.Hour;

                case FilterPeriodType.LastNDays:
                    return CycleAnalizeTimePeriod.Day;

                case FilterPeriodType.LastNMinutes:
                    return CycleAnalizeTimePeriod.Minute;

                case FilterPeriodType.Today:
                    return CycleAnalizeTimePeriod.Hour;

                case FilterPeriodType.Yesterday:
                    return CycleAnalizeTimePeriod.Hour;

                case FilterPeriodType.CurrentShift:
                    return CycleAnalizeTimePeriod.Hour;

                case FilterPeriodType.PreviousShift:
                    return CycleAnalizeTimePeriod.Hour;

                case FilterPeriodType.LastSelectedShift:
                    return CycleAnalizeTimePeriod.Hour;

                case FilterPeriodType.CurrentWeek:
                    return CycleAnalizeTimePeriod.Day;

                case FilterPeriodType.CurrentMonth:
                    return CycleAnalizeTimePeriod.Day;

                case FilterPeriodType.MinusNDaysWithTime:
                    return CycleAnalizeTimePeriod.Hour;

                default:
                    throw new ThisTimeIntervalNotSupportedException();
            }
        }

        /// <summary>
        /// A null user or shift name fails with NullReferenceException when its properties are
        /// read.
        /// </summary>
        public static IdNameModel GetOperatorModel(DorsanexUser user)
        {
            return new IdNameModel { Id = user.Id, Name = user.DisplayName };
        }

        public static IdNameModel GetShiftModel(ShiftName shiftName)
        {
            return new IdNameModel { Id = shiftName.Id, Name = shiftName.Name };
        }
    }
}
