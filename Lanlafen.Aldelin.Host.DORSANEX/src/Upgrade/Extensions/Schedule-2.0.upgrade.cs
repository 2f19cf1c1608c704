/*
 * Converts stored schedules and schedule templates from flat lists of intervals into shifts with
 * breaks. Each interval is tagged with a shift name that is either working or non-working time.
 * For each schedule or template, intervals with working shift names are merged into shifts when
 * they share a shift name and are at most two hours apart. Non-working intervals lying strictly
 * inside a merged shift become its breaks. Afterwards the old intervals and the non-working shift
 * names are deleted, and three old default colors are replaced. The work runs only when the
 * constructor finds no ScheduleShift table, and the same flag gates the ScheduleType field-removal
 * hint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class Schedule_2_0_UpgradeHandler : DorsanexUpgradeHandlerExtension
{
  /// <summary>
  /// Largest gap allowed between two intervals of the same shift name for them to still merge into
  /// one shift; a longer gap starts a new shift.
  /// </summary>
  private static readonly TimeSpan maxNonWorkingTimeDurationInsideOneWorkingShift = TimeSpan.FromHours(2);

  /// <summary>
  /// Set once in the constructor; both OnUpgrade and AddUpgradeHints return early when it is false.
  /// </summary>
  private bool needUpgrade;

  public override void OnUpgrade(HostUpgradeContext upgradeContext)
  {
    base.OnUpgrade(upgradeContext);

    if (!needUpgrade)
      return;

    var logger = upgradeContext.ServiceProvider.GetRequiredService<ILoggerFactory>()
      .CreateLogger<Schedule_2_0_UpgradeHandler>();

    // Need add new reference books from predefined, otherwise property references will not be removed
    new Schedule2ReferenceBooksInitializer(upgradeContext.ServiceProvider
      .GetRequiredService<ILocalizationService<LocalizationResources>>()).OnInitialize();

    // Both migrations read the IsWorkingTime flag of shift names, so they must run before
    // RemoveNonWorkingShiftName deletes the non-working names.
    UpgradeSchedules(logger);
    UpgradeScheduleTemplates(logger);
    RemoveNonWorkingShiftName();
    UpgradeDefaultShiftColors();
  }

  public override void AddUpgradeHints(ISet<UpgradeHint> hints)
  {
    base.AddUpgradeHints(hints);

    if (!needUpgrade)
      return;

    // Tells the ORM upgrade that Schedule.ScheduleType is removed on purpose.
    hints.Add(new RemoveFieldHint(typeof(Schedule), "ScheduleType"));
  }

  public Schedule_2_0_UpgradeHandler()
  {
    // An existing ScheduleShift table means the data is already in the shift model, so the whole
    // handler does nothing.
    needUpgrade = !UpgradeUtils.TableExists("ScheduleShift");
  }

  #region private methods for schedule

  private void UpgradeSchedule(Schedule schedule, long[] nonWorkingShiftIds, Dictionary<long, ShiftName> shiftNames,
    ShiftBreakName defaultBreakName)
  {
    // Despite the name, this holds the schedule's intervals whose shift name is a working one (not
    // in nonWorkingShiftIds), sorted by start; the id filter runs in memory after ToArray.
    var nonWorkingTime = Query.All<ScheduleInterval>().Where(x => x.Schedule == schedule).ToArray().Where(x => !nonWorkingShiftIds.Contains(x.Shift.Id))
      .OrderBy(x => x.Start)
      .Select(x => new { x.Start, x.End, WorkingShiftId = x.Shift.Id }).ToArray();
    // A schedule with only non-working intervals gets no shifts; its intervals are still dropped
    // by the bulk delete in UpgradeSchedules.
    if (nonWorkingTime.Length == 0)
      return;

    var firstNonWorkingInterval = nonWorkingTime.First();

    var currentWorkingShiftInput = new ScheduleShiftInputModel()
    {
      Start = firstNonWorkingInterval.Start.ToLocalTime(),
      End = firstNonWorkingInterval.End.ToLocalTime(),
      ShiftNameId = firstNonWorkingInterval.WorkingShiftId
    };

    var workingShifts = new List<ScheduleShiftInputModel>() { currentWorkingShiftInput };

    // Merging relies on the start ordering. Example with one shift name: 08:00–12:00 and
    // 13:00–17:00 merge into 08:00–17:00, since 12:00 + 2 h is not before 13:00; a later
    // 20:00–22:00 starts a new shift, since 17:00 + 2 h is before 20:00.
    foreach (var interval in nonWorkingTime.Skip(1))
    {
      //пропускаем не рабочее время, которое после рабочей смены как внутри текущей смены (полностью включено в неё)
      if (interval.End <= currentWorkingShiftInput.End)
        continue;

      // A change of shift name always starts a new shift, even when the intervals touch.
      if (currentWorkingShiftInput.ShiftNameId != interval.WorkingShiftId ||
        currentWorkingShiftInput.End + maxNonWorkingTimeDurationInsideOneWorkingShift < interval.Start)
      {
        currentWorkingShiftInput = new ScheduleShiftInputModel()
        {
          Start = interval.Start.ToLocalTime(),
          End = interval.End.ToLocalTime(),
          ShiftNameId = interval.WorkingShiftId
        };

        workingShifts.Add(currentWorkingShiftInput);
        continue;
      }

      // Only the end moves; the start stays at the first interval of the run.
      currentWorkingShiftInput.End = interval.End.ToLocalTime();
    }

    // Despite the name, this holds the non-working intervals, which become break candidates.
    var workingTime = Query.All<ScheduleInterval>().Where(x => x.Schedule == schedule).ToArray().Where(x => nonWorkingShiftIds.Contains(x.Shift.Id))
      .OrderBy(x => x.Start)
      .Select(x => new TimeRange() { Start = x.Start, End = x.End })
      .ToArray();

    foreach (var shift in workingShifts)
    {
      // Bounds are strict, so a non-working interval starting at a shift's start or ending at its
      // end is not made a break and is lost with the other intervals.
      shift.Breaks = workingTime.Where(x => x.Start > shift.Start && x.End < shift
          .End)
        .Select(x => new ScheduleShiftBreakInputModel()
        {
          Start = x.Start.ToLocalTime(),
          End = x.End.ToLocalTime(),
          ShiftBreakNameId = defaultBreakName.Id
        })
        .OrderBy(x => x.Start)
        .ToArray();
    }

    foreach (var shift in workingShifts)
    {
      // Shift entities are created only after every break is computed; shiftNames throws
      // KeyNotFoundException for an unknown id.
      var scheduleShift = new ScheduleShift(Session.Current, schedule)
      {
        Start = shift.Start, End = shift.End, ShiftName = shiftNames[shift.ShiftNameId]
      };

      foreach (var shiftBreak in shift.Breaks)
        _ = new ScheduleShiftBreak(Session.Current, scheduleShift)
        {
          Start = shiftBreak.Start, End = shiftBreak.End, ShiftBreakName = defaultBreakName
        };
    }
  }

  private void UpgradeSchedules(ILogger logger)
  {
    var schedules = Query.All<Schedule>();

    //ну раз enterprise поля нет, значит создаем
    foreach (Enterprise enterprise in Query.All<Enterprise>())
      enterprise.Schedule ??= new Schedule(Session.Current);

    if (!schedules.Any())
      return;

    var nonWorkingShiftIds = Query.All<ShiftName>().Where(x => !x.IsWorkingTime).Select(x => x.Id).ToArray();
    var shiftNames = Query.All<ShiftName>().ToDictionary(x => x.Id, x => x);
    // First throws when no break name has this Guid; OnUpgrade initializes the reference books
    // before this runs so the lookup has data.
    var defaultBreakName = Query.All<ShiftBreakName>().First(x => x.Guid == PredefinedShiftBreakNames.FirstBreakGuid);

    foreach (var schedule in schedules)
    {
      try
      {
        UpgradeSchedule(schedule, nonWorkingShiftIds, shiftNames, defaultBreakName);
      }
      catch (Exception ex)
      {
        // A failing schedule is logged and skipped so the rest still convert; shifts it created
        // before the failure are left in place.
        logger?.LogError(ex, "Cannot upgrade schedule with id = {ScheduleId}", schedule.Id);
      }
    }

    // Deletes every old interval after the loop, including those of schedules that failed.
    Query.All<ScheduleInterval>().Delete();
  }

  #endregion

  #region private methods for scheduleTemplate

  private void UpgradeScheduleTemplate(ScheduleTemplate scheduleTemplate, long[] nonWorkingShiftIds,
    Dictionary<long, ShiftName> shiftNames)
  {
    // Same merge as UpgradeSchedule, but template times are offsets converted to milliseconds as
    // doubles.
    var nonWorkingTime = Query.All<ScheduleTemplateInterval>().Where(x => x.Template == scheduleTemplate).ToArray().Where(x => !nonWorkingShiftIds.Contains(x.Shift.Id))
      .OrderBy(x => x.Start)
      .Select(x => new { Start = x.Start.TotalMilliseconds, End = x.End.TotalMilliseconds, WorkingShiftId = x.Shift.Id }).ToArray();
    if (nonWorkingTime.Length == 0)
      return;

    var firstNonWorkingInterval = nonWorkingTime.First();

    var currentWorkingShiftInput = new ScheduleTemplateShiftModel
    {
      Start = firstNonWorkingInterval.Start,
      End = firstNonWorkingInterval.End,
      ShiftNameId = firstNonWorkingInterval.WorkingShiftId
    };

    var workingShifts = new List<ScheduleTemplateShiftModel>() { currentWorkingShiftInput };

    foreach (var interval in nonWorkingTime.Skip(1))
    {
      //пропускаем не рабочее время, которое после рабочей смены как внутри текущей смены (полностью включено в неё)
      if (interval.End <= currentWorkingShiftInput.End)
        continue;

      // The two-hour gap becomes 7,200,000 ms here; for example, an end of 43,200,000 (12:00)
      // merges with a start up to 50,400,000 (14:00).
      if (currentWorkingShiftInput.ShiftNameId != interval.WorkingShiftId ||
        currentWorkingShiftInput.End + maxNonWorkingTimeDurationInsideOneWorkingShift.TotalMilliseconds < interval.Start)
      {
        currentWorkingShiftInput = new ScheduleTemplateShiftModel
        {
          Start = interval.Start,
          End = interval.End,
          ShiftNameId = interval.WorkingShiftId
        };

        workingShifts.Add(currentWorkingShiftInput);
        continue;
      }

      currentWorkingShiftInput.End = interval.End;
    }

    var workingTime = Query.All<ScheduleTemplateInterval>().Where(x => x.Template == scheduleTemplate).ToArray().Where(x => nonWorkingShiftIds.Contains(x.Shift.Id))
      .OrderBy(x => x.Start).Select(x => new TimeSpanRange()
        { Start = x.Start.TotalMilliseconds, End = x.End.TotalMilliseconds })
      .ToArray();

    // Templates take the first break name returned, not the Guid-selected one used for schedules.
    var shiftBreakNameId = Query.All<ShiftBreakName>().First().Id;
    foreach (var shift in workingShifts)
    {
      shift.Breaks = workingTime.Where(x => x.Start > shift.Start && x.End < shift.End)
        .Select(x => new ScheduleTemplateShiftBreakModel
        {
          Start = x.Start, End = x.End, ShiftBreakNameId = shiftBreakNameId
        })
        .OrderBy(x => x.Start)
        .ToArray();
    }

    // Milliseconds are converted back to TimeSpan offsets when each template shift is created.
    foreach (var shift in workingShifts)
      _ = new ScheduleTemplateShift(scheduleTemplate, shiftNames[shift.ShiftNameId], TimeSpan.FromMilliseconds(shift.Start), TimeSpan.FromMilliseconds(shift.End),
        shift.Breaks);
  }

  private void UpgradeScheduleTemplates(ILogger logger)
  {
    var scheduleTemplates = Query.All<ScheduleTemplate>();
    if (!scheduleTemplates.Any())
      return;

    var nonWorkingShiftIds = Query.All<ShiftName>().Where(x => !x.IsWorkingTime).Select(x => x.Id).ToArray();
    var shiftNames = Query.All<ShiftName>().ToDictionary(x => x.Id, x => x);
    var removeTemplates = new List<ScheduleTemplate>();

    foreach (var scheduleTemplate in scheduleTemplates)
    {
      try
      {
        UpgradeScheduleTemplate(scheduleTemplate, nonWorkingShiftIds, shiftNames);
      }
      catch (Exception ex)
      {
        logger.LogError(ex, "Cannot upgrade schedule template {ScheduleTemplateName}. Schedule template will be removed", scheduleTemplate.Name);
        // Unlike schedules, a template that fails is deleted entirely rather than kept.
        removeTemplates.Add(scheduleTemplate);
      }
    }

    // Failed templates are removed in one call after the enumeration finishes.
    Session.Current.Remove(removeTemplates);
    // Old template intervals are all deleted, whether or not their template converted.
    Query.All<ScheduleTemplateInterval>().Delete();
  }

  #endregion

  private void RemoveNonWorkingShiftName()
  {
    // Runs last among the data steps, because both migrations need these names to classify
    // intervals.
    Session.Current.Remove(Query.All<ShiftName>().Where(x => !x.IsWorkingTime));
  }

  private void UpgradeDefaultShiftColors()
  {
    foreach (var shiftName in Query.All<ShiftName>().ToList())
    {
      // Replaces the three old default colors, matched case-insensitively, with the colors of the
      // first three predefined shift names; other colors stay unchanged.
      if (shiftName.Color.Equals("#00ff00", StringComparison.InvariantCultureIgnoreCase))
        shiftName.Color = PredefinedShiftNames.PredefinedModels[0].Color;
      else if (shiftName.Color.Equals("#00ffff", StringComparison.InvariantCultureIgnoreCase))
        shiftName.Color = PredefinedShiftNames.PredefinedModels[1].Color;
      else if (shiftName.Color.Equals("#0000ff", StringComparison.InvariantCultureIgnoreCase))
        shiftName.Color = PredefinedShiftNames.PredefinedModels[2].Color;
    }
  }

  /// <summary>
  /// Holds a non-working schedule interval as absolute start and end times while breaks are matched
  /// to shifts.
  /// </summary>
  private class TimeRange
  {
    public DateTimeOffset Start { get; set; }

    public DateTimeOffset End { get; set; }
  }

  /// <summary>
  /// Holds a non-working template interval as start and end offsets in milliseconds.
  /// </summary>
  private class TimeSpanRange
  {
    public double Start { get; set; }

    public double End { get; set; }
  }
}
