/*
 * Turns a filter period type into a concrete from and to range, returning false with an error
 * message when the type is not handled or the input is rejected. The four overloads form a chain:
 * the one taking explicit dates falls back to the one with a work center, which first tries the
 * one with a period number, which first tries the one with only the type. Each fallback resets
 * from, to and the error text before handling its own cases, so a failed inner attempt leaves no
 * stale message.
 */
using System;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class FilterPeriodResolver
  {
    private readonly IScheduleService scheduleService;
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly IDateTimeOffsetProvider clock;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public bool GetFilterDates(long workCenterId, FilterPeriodType periodType, int periodNumber, DateTimeOffset dateFrom, DateTimeOffset dateUntil, out DateTimeOffset from, out DateTimeOffset to, out string errorMessage)
    {
      // The defaults make from equal to now and to one millisecond earlier, so a failing return
      // leaves an empty range with to before from.
      var now = clock.Now;
      from = now;
      to = now.AddMilliseconds(-1);
      errorMessage = string.Empty;

      switch (periodType)
      {
        case FilterPeriodType.Day:
          from = dateFrom.StartOfDay();
          // The whole-period cases end one millisecond before the next period starts. For Day the
          // range runs from StartOfDay of dateFrom to one millisecond before a day later, for
          // example 00:00:00.000 to 23:59:59.999.
          to = dateFrom.StartOfDay().AddDays(1).AddMilliseconds(-1);
          break;
        case FilterPeriodType.WorkWeek:
          from = dateFrom.StartOfWeek();
          // WorkWeek covers five days from the start of the week, and Week covers seven.
          to = dateFrom.StartOfWeek().AddDays(5).AddMilliseconds(-1);
          break;
        case FilterPeriodType.Week:
          from = dateFrom.StartOfWeek();
          to = dateFrom.StartOfWeek().AddDays(7).AddMilliseconds(-1);
          break;
        case FilterPeriodType.Month:
          from = dateFrom.StartOfMonth();
          to = dateFrom.StartOfMonth().AddMonths(1).AddMilliseconds(-1);
          break;
        case FilterPeriodType.CustomPeriod:
          // A custom range is returned as given, except that a start later than the end fails with
          // unsupportedTimePeriod.
          if (dateFrom > dateUntil)
          {
            errorMessage = localizer.Translate("unsupportedTimePeriod");
            return false;
          }

          from = dateFrom;
          to = dateUntil;
          break;
        case FilterPeriodType.MinusNDaysWithTime:
          // Only the times of day from the two dates are used, anchored to today. When the start
          // time is later than the end time the range crosses midnight, so 22:00 and 06:00 give
          // today 22:00 to tomorrow 06:00.
          from = now.StartOfDay().Add(dateFrom.TimeOfDay);
          to = from.StartOfDay().Add(dateUntil.TimeOfDay);

          if (dateFrom.TimeOfDay > dateUntil.TimeOfDay)
          {
            to = to.AddDays(1);
          }
          break;
        default:
          return GetFilterDates(workCenterId, periodType, periodNumber, out from, out to, out errorMessage);
      }

      return true;
    }

    public bool GetFilterDates(FilterPeriodType periodType, out DateTimeOffset from, out DateTimeOffset to, out string errorMessage)
    {
      var now = clock.Now;
      from = now;
      to = now.AddMilliseconds(-1);
      errorMessage = string.Empty;

      switch (periodType)
      {
        // These cases run from the start of the current day, month or week up to now. Yesterday
        // instead covers the whole previous day and ends one millisecond before today starts.
        case FilterPeriodType.Today:
          to = now;
          from = to.StartOfDay();
          return true;
        case FilterPeriodType.Yesterday:
          to = now.StartOfDay().AddMilliseconds(-1);
          from = to.StartOfDay();
          return true;
        case FilterPeriodType.CurrentMonth:
          to = now;
          from = to.StartOfMonth();
          return true;
        case FilterPeriodType.CurrentWeek:
          to = now;
          from = to.StartOfWeek();
          return true;
      }

      errorMessage = localizer.Translate("unsupportedTimePeriod");
      return false;
    }

    public bool GetFilterDates(FilterPeriodType periodType, int periodNumber, out DateTimeOffset from, out DateTimeOffset to, out string errorMessage)
    {
      if (GetFilterDates(periodType, out from, out to, out errorMessage))
      {
        return true;
      }

      // Reached only when the simpler overload failed, so the reset clears the message that
      // overload set.
      var now = clock.Now;
      from = now;
      to = now.AddMilliseconds(-1);
      errorMessage = string.Empty;

      switch (periodType)
      {
        case FilterPeriodType.LastNDays:
          to = now;
          // The rolling windows end at now; LastNDays with 3 starts exactly 72 hours earlier.
          from = to.AddDays(-periodNumber); 
          return true;
        case FilterPeriodType.LastNHours:
          to = now;
          from = to.AddHours(-periodNumber);
          return true;
        case FilterPeriodType.LastNMinutes:
          to = now;
          from = to.AddMinutes(-periodNumber);
          return true;
      }

      errorMessage = localizer.Translate("unsupportedTimePeriod");
      return false;
    }

    public bool GetFilterDates(long workCenterId, FilterPeriodType periodType, int periodNumber, out DateTimeOffset from, out DateTimeOffset to, out string errorMessage)
    {
      if (GetFilterDates(periodType, periodNumber, out from, out to, out errorMessage))
      {
        return true;
      }

      var now = clock.Now;
      from = now;
      to = now.AddMilliseconds(-1);
      errorMessage = string.Empty;

      switch (periodType)
      {
        case FilterPeriodType.CurrentShift:
          try
          {
            // A missing current shift becomes a ScheduleException. Only ScheduleException is
            // caught here, and its message becomes errorMessage with a false result; other
            // exceptions propagate.
            var schedule = scheduleService.GetSchedule(workCenterId);
            var timePoint = scheduleAnalyticService.GetCurrentShiftPeriod(schedule.Id, now)
              ?? throw new ScheduleException(localizer, "currentShiftNotFound");

            from = timePoint.Start;
            to = timePoint.End;
          }
          catch (BusinessException e) when (e is ScheduleException)
          {
            errorMessage = e.Message;
            return false;
          }
          break;
        case FilterPeriodType.PreviousShift:
          try
          {
            var schedule = scheduleService.GetSchedule(workCenterId);
            var timePoint = scheduleAnalyticService.GetPreviousShiftPeriod(schedule.Id, now)
              ?? throw new ScheduleException(localizer, "previousShiftNotFound");

            from = timePoint.Start;
            to = timePoint.End;
          }
          catch (BusinessException e) when (e is ScheduleException)
          {
            errorMessage = e.Message;
            return false;
          }
          break;
        default:
          errorMessage = localizer.Translate("unsupportedTimePeriod");
          return false;
      }

      return true;
    }

    public FilterPeriodResolver(IScheduleService scheduleService, IScheduleAnalyticService scheduleAnalyticService,
      IDateTimeOffsetProvider clock, ILocalizationService<LocalizationResources> localizer)
    {
      this.scheduleService = scheduleService;
      this.scheduleAnalyticService = scheduleAnalyticService;
      this.clock = clock;
      this.localizer = localizer;
    }
  }
}
