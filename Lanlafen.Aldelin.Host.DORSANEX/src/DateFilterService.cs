/*
 * Turns a period filter object into a concrete start and end pair. The general GetRange checks the
 * runtime type of the filter and hands it to a type-specific overload. Relative filters read the
 * current moment from the injected time provider once per call. Shift filters ask the schedule
 * analytic service for a shift period, and custom periods are returned as given. Bad parameters or
 * unsupported period types throw ArgumentException, and a shift that cannot be found throws a
 * localized business exception.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <inheritdoc />
  public class DateFilterService : IDateFilterService
  {
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly ILocalizationService<LocalizationResources> localization;

    /// <inheritdoc />
    public DateFilterService(IDateTimeOffsetProvider timeProvider, IScheduleAnalyticService scheduleAnalyticService, ILocalizationService<LocalizationResources> localization)
    {
      this.timeProvider = timeProvider;
      this.scheduleAnalyticService = scheduleAnalyticService;
      this.localization = localization;
    }

    /// <summary>
    /// One day in milliseconds, 86,400,000. Time-of-day offsets must lie in [0, this) so that an
    /// offset stays inside its chosen day. The product of int literals fits in int before it is
    /// widened to long.
    /// </summary>
    public const long MillisecondsInDay = 24 * 60 * 60 * 1000;

    public DateTimePeriodModel GetRange(BasePeriodFilter dateFilter)
    {
      // The first matching type pattern wins. A null filter matches none of the patterns and falls
      // through to the default, which throws ArgumentException.
      switch (dateFilter)
      {
        case CustomDateFilter customFilter:
          return GetRange(customFilter);
        case LastNFilter lastNFilter:
          return GetRange(lastNFilter);
        case CustomPeriodFilter period:
          // The custom period's dates are passed through as they are, without any validation.
          return new DateTimePeriodModel { Start = period.DateFrom, End = period.DateUntil };
        case LastSelectedShiftFilter lastNShiftFilter:
          return GetRange(lastNShiftFilter);
        case MinusNDaysWithTimeFilter minusNDaysWithTimeFilter:
          return GetRange(minusNDaysWithTimeFilter);
        case ShiftFilter shiftFilter:
          return GetRange(shiftFilter);
        case SimplePeriodFilter dateFilterData:
          return GetRange(dateFilterData);
        case RelativePeriodFilter relativePeriodFilter:
          return GetRange(relativePeriodFilter);
        default:
          throw new ArgumentException("Wrong DateFilter Type");
      }
    }

    /// <summary>
    /// Expands the filter's anchor date to the whole day, week or month that contains it, using the
    /// StartOf/EndOf helpers. WorkWeek starts on the same day as Week but ends two days before the
    /// week end as those helpers define it.
    /// </summary>
    public DateTimePeriodModel GetRange(CustomDateFilter dateFilter)
      => dateFilter.PeriodType switch
      {
        FilterPeriodType.Day => new DateTimePeriodModel
        {
          Start = dateFilter.Date.StartOfDay(),
          End = dateFilter.Date.EndOfDay(),
        },
        FilterPeriodType.Week => new DateTimePeriodModel
        {
          Start = dateFilter.Date.StartOfWeek(),
          End = dateFilter.Date.EndOfWeek(),
        },
        FilterPeriodType.WorkWeek => new DateTimePeriodModel
        {
          Start = dateFilter.Date.StartOfWeek(),
          End = dateFilter.Date.EndOfWeek().AddDays(-2),
        },
        FilterPeriodType.Month => new DateTimePeriodModel
        {
          Start = dateFilter.Date.StartOfMonth(),
          End = dateFilter.Date.EndOfMonth(),
        },
        _ => throw new ArgumentException("Wrong CustomDateFilter periodType"),
      };

    /// <summary>
    /// Counts back from the current moment. For example, with IntervalsCount 3 and LastNHours at
    /// 14:00, the range is 11:00 to 14:00. A count of zero or less is rejected before the clock is
    /// read.
    /// </summary>
    public DateTimePeriodModel GetRange(LastNFilter dateFilter)
    {
      if (dateFilter.IntervalsCount <= 0)
      {
        throw new ArgumentException("Wrong LastNFilter intervalsCount");
      }

      var now = timeProvider.Now;
      return dateFilter.PeriodType switch
      {
        FilterPeriodType.LastNDays => new DateTimePeriodModel
        {
          Start = now.AddDays(-dateFilter.IntervalsCount),
          End = now,
        },
        FilterPeriodType.LastNHours => new DateTimePeriodModel
        {
          Start = now.AddHours(-dateFilter.IntervalsCount),
          End = now,
        },
        FilterPeriodType.LastNMinutes => new DateTimePeriodModel
        {
          Start = now.AddMinutes(-dateFilter.IntervalsCount),
          End = now,
        },
        _ => throw new ArgumentException("Wrong LastNFilter periodType"),
      };
    }

    public DateTimePeriodModel GetRange(LastSelectedShiftFilter dateFilter)
    {
      // Asks the schedule service for the most recent period of the given shift name in the given
      // schedule, relative to now. A null result means no such period was found.
      var timePeriod = scheduleAnalyticService.GetLastShiftPeriod(dateFilter.ScheduleId, dateFilter.ShiftNameId, timeProvider.Now);
      if (timePeriod == null)
      {
        // Looks up the shift's display name for the error message. If no ShiftName row matches,
        // the numeric id is used instead.
        var shiftName = Query.All<ShiftName>().Where(x => x.Id == dateFilter.ShiftNameId).Select(x => x.Name).SingleOrDefault() ?? dateFilter.ShiftNameId.ToString();
        throw new InvalidOperationBusinessException(localization.Translate("lastSelectedShift0NotFound", shiftName));
      }

      return new DateTimePeriodModel
      {
        Start = timePeriod.Start,
        End = timePeriod.End,
      };
    }

    /// <summary>
    /// Builds a window that starts N days before today at a time-of-day offset and lasts Duration
    /// milliseconds. For example, with MinusNDays 1, an offset of 28,800,000 and a Duration of
    /// 43,200,000, the window is 08:00 to 20:00 yesterday. Duration is only checked for being
    /// negative, so the window may run past the end of that day.
    /// </summary>
    public DateTimePeriodModel GetRange(MinusNDaysWithTimeFilter dateFilter)
    {
      if (dateFilter.MinusNDays < 0)
      {
        throw new ArgumentException("Wrong MinusNDaysWithTimeFilter minusNDays parameter");
      }

      if (dateFilter.MillisecondsFromDayStart < 0 || dateFilter.MillisecondsFromDayStart >= MillisecondsInDay)
      {
        throw new ArgumentException("Wrong MinusNDaysWithTimeFilter timeFrom parameter");
      }

      if (dateFilter.Duration < 0)
      {
        throw new ArgumentException("Wrong MinusNDaysWithTimeFilter duration parameter");
      }

      var now = timeProvider.Now;
      // now.Date truncates the current moment to midnight of today before the day and millisecond
      // offsets are applied.
      var start = now.Date.AddDays(-dateFilter.MinusNDays).AddMilliseconds(dateFilter.MillisecondsFromDayStart);

      return new DateTimePeriodModel
      {
        Start = start,
        End = start.AddMilliseconds(dateFilter.Duration),
      };
    }

    public DateTimePeriodModel GetRange(ShiftFilter dateFilter)
    {
      // CurrentShift and PreviousShift each query the schedule service with the current moment.
      // Each throws a localized business exception when the service returns null.
      switch (dateFilter.PeriodType)
      {
        case FilterPeriodType.CurrentShift:
          var currentPeriod = scheduleAnalyticService.GetCurrentShiftPeriod(dateFilter.ScheduleId, timeProvider.Now) ?? throw new InvalidOperationBusinessException(localization.Translate("currentShiftNotFound"));
          return new DateTimePeriodModel
          {
            Start = currentPeriod.Start,
            End = currentPeriod.End,
          };
        case FilterPeriodType.PreviousShift:
          var previousPeriod = scheduleAnalyticService.GetPreviousShiftPeriod(dateFilter.ScheduleId, timeProvider.Now) ?? throw new InvalidOperationBusinessException(localization.Translate("previousShiftNotFound"));
          return new DateTimePeriodModel
          {
            Start = previousPeriod.Start,
            End = previousPeriod.End,
          };
        default:
          throw new ArgumentException("Wrong ShiftFilter periodType");
      }
    }

    /// <summary>
    /// Today and Yesterday use whole-day bounds, and Yesterday moves now back one day first.
    /// CurrentWeek and CurrentMonth use the same week and month helpers as the custom date filter.
    /// </summary>
    public DateTimePeriodModel GetRange(SimplePeriodFilter dateFilter)
    {
      var now = timeProvider.Now;
      return dateFilter.PeriodType switch
      {
        FilterPeriodType.Today => new DateTimePeriodModel
        {
          Start = now.StartOfDay(),
          End = now.EndOfDay(),
        },
        FilterPeriodType.Yesterday => new DateTimePeriodModel
        {
          Start = now.AddDays(-1).StartOfDay(),
          End = now.AddDays(-1).EndOfDay(),
        },
        FilterPeriodType.CurrentWeek => new DateTimePeriodModel
        {
          Start = now.StartOfWeek(),
          End = now.EndOfWeek(),
        },
        FilterPeriodType.CurrentMonth => new DateTimePeriodModel
        {
          Start = now.StartOfMonth(),
          End = now.EndOfMonth(),
        },
        _ => throw new ArgumentException("Wrong SimpleDateFilter periodType"),
      };
    }
    
    /// <summary>
    /// Each boundary picks today or yesterday, and any other boundary value is treated as today.
    /// The offset is then added to that date's midnight. For example, Left Yesterday at 79,200,000
    /// ms and Right Today at 21,600,000 ms gives 22:00 yesterday to 06:00 today. The two bounds are
    /// worked out independently of each other.
    /// </summary>
    public DateTimePeriodModel GetRange(RelativePeriodFilter dateFilter)
    {
      if (dateFilter.LeftMillisecondsFromDayStart < 0 || dateFilter.LeftMillisecondsFromDayStart >= MillisecondsInDay)
      {
        throw new ArgumentException("Wrong start time parameter");
      }
      if (dateFilter.RightMillisecondsFromDayStart < 0 || dateFilter.RightMillisecondsFromDayStart >= MillisecondsInDay)
      {
        throw new ArgumentException("Wrong end time parameter");
      }
      var now = timeProvider.Now;
      var leftBoundaryDays = dateFilter.LeftBoundary switch
      {
        FilterPeriodBoundaryType.Today => 0,
        FilterPeriodBoundaryType.Yesterday => 1,
        _ => 0,
      };
      var start = now.Date.AddDays(-leftBoundaryDays).AddMilliseconds(dateFilter.LeftMillisecondsFromDayStart);
      var rightBoundaryDays = dateFilter.RightBoundary switch
      {
        FilterPeriodBoundaryType.Today => 0,
        FilterPeriodBoundaryType.Yesterday => 1,
        _ => 0,
      };
      var end = now.Date.AddDays(-rightBoundaryDays).AddMilliseconds(dateFilter.RightMillisecondsFromDayStart);

      return new DateTimePeriodModel
      {
        Start = start,
        End = end,
      };
    }
  }
}
