/*
 * Base for services that turn one kind of email report settings into attachments, with helpers
 * that turn the configured period into a report start and end. Both helpers treat "now" as today's
 * date plus the configured EndTime when one is set, else the current local time.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using DORSANEX.Messenger.Client.Models;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class NotificationReportSettingsService<T> where T : EmailNotificationReportSettings
{
    public abstract Task<Attachment[]> CreateAttachmentsAsync(SignalFireContext context, T emailReportSettings);

    protected static DateTime StartDate(EmailNotificationReportSettings emailReportSettings)
    {
        DateTime now = emailReportSettings.EndTime.HasValue
            ? GetCurrentDateWithGivenTime(emailReportSettings.EndTime.Value)
            : DateTime.Now;
        switch (emailReportSettings.Period)
        {
            case PeriodType.Day:
                return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
            case PeriodType.Week:
            case PeriodType.WorkingWeek:
                // Weeks start on Monday: DayOfWeek numbers Sunday as 0, so it becomes 7. Example:
                // a Wednesday (3) goes back 2 days to Monday at midnight.
                int dayOfWeekNumber = (int)now.DayOfWeek;
                if (dayOfWeekNumber == 0)
                {
                    dayOfWeekNumber = 7;
                }

                return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(-(dayOfWeekNumber - 1));
            case PeriodType.Month:
                return new DateTime(now.Year, now.Month, 1, 0, 0, 0);
            case PeriodType.Yesterday:
                return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(-1);
            case PeriodType.LastNHours:
                // Count is read as hours here and as days for LastNDays.
                return now.AddHours(-emailReportSettings.Count);
            case PeriodType.LastNDays:
                return now.AddDays(-emailReportSettings.Count);
            default:
                // Any other period value is rejected with an exception.
                throw new InvalidEnumArgumentException();
        }
    }

    protected static DateTime EndDate(EmailNotificationReportSettings emailReportSettings)
    {
        DateTime now = emailReportSettings.EndTime.HasValue
            ? GetCurrentDateWithGivenTime(emailReportSettings.EndTime.Value)
            : DateTime.Now;

        // For a working week read on a weekend, the end is moved back to Friday 23:59:59; on
        // weekdays it stays "now".
        if (emailReportSettings.Period == PeriodType.WorkingWeek)
        {
            if (now.DayOfWeek == DayOfWeek.Saturday)
            {
                return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddSeconds(-1);
            }

            if (now.DayOfWeek == 0)
            {
                // Sunday midnight minus one day and one second is also Friday 23:59:59.
                return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(-1).AddSeconds(-1);
            }
        }
        else if (emailReportSettings.Period == PeriodType.Yesterday)
        {
            // Yesterday ends at today's midnight, matching StartDate's midnight of the previous
            // day.
            return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
        }

        return now;
    }

    private static DateTime GetCurrentDateWithGivenTime(TimeSpan time)
    {
        var currentDate = DateTime.Now;

        return new DateTime(currentDate.Year, currentDate.Month, currentDate.Day).Add(time);
    }
}
