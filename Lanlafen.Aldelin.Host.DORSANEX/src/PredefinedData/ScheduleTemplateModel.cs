/*
 * Shapes a schedule template: a bilingual name, a length in days, and shifts with breaks that
 * refer to shift and break names by Guid.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

public class ScheduleTemplateModel
{
  public required LanguageValuesModel Name { get; set; }

  public required int DaysCount { get; set; }

  public required ScheduleTemplateShiftModel[] Shifts { get; set; }
}

public class ScheduleTemplateShiftModel
{
  public required TimeSpan Start { get; set; }

  public required TimeSpan End { get; set; }

  public required Guid ShiftGuid { get; set; }

  public required ScheduleTemplateShiftBreakModel[] Breaks { get; set; }
}

public class ScheduleTemplateShiftBreakModel
{
  /// <summary>
  /// Break fields are init-only, so a break is fixed once built, while shift and template fields
  /// stay settable.
  /// </summary>
  public required TimeSpan Start { get; init; }

  public required TimeSpan End { get; init; }

  public required Guid ShiftBreakNameGuid { get; init; }
}
