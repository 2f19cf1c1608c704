/*
 * Builds a fixed list of four schedule templates, each spanning DaysCount days and holding shifts
 * with lunch breaks whose Start and End are offsets from the template's first day. Every shift
 * points at PredefinedShiftNames.FirstShiftGuid and every break at
 * PredefinedShiftBreakNames.FirstBreakGuid, so the templates are tied to entries in those two
 * lists by Guid. The list and its models are created once and shared by every reader. Template and
 * shift properties are settable, so a change made through them is seen by all later readers.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

public static class PredefinedScheduleTemplates
{
  public static IReadOnlyList<ScheduleTemplateModel> PredefinedModels { get; } = [
    new() {
      // One-day template: 08:00 to 17:00 is 9 hours, and taking out the 12:00 to 13:00 break,
      // which lies inside the shift, leaves 8 working hours.
      Name = new LanguageValuesModel(En: "Work day, one shift", Ru: "Рабочий день, одна смена"), DaysCount = 1,
      Shifts = new ScheduleTemplateShiftModel[] {
        new() {
          Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(17), ShiftGuid = PredefinedShiftNames.FirstShiftGuid,
          Breaks = new ScheduleTemplateShiftBreakModel[] {
            new() { Start = TimeSpan.FromHours(12), End   = TimeSpan.FromHours(13), ShiftBreakNameGuid = PredefinedShiftBreakNames.FirstBreakGuid },
          }
        }
      }
    },
    new() {
      Name = new LanguageValuesModel(En: "Pre-holiday day, one shift", Ru: "Предпраздничный день, одна смена"), DaysCount = 1,
      Shifts = new ScheduleTemplateShiftModel[] {
        new() {
          // Same layout as the work day but ending an hour earlier at 16:00, so 8 hours minus the
          // one-hour break leaves 7 working hours.
          Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(16), ShiftGuid = PredefinedShiftNames.FirstShiftGuid,
          Breaks = new ScheduleTemplateShiftBreakModel[] {
            new() { Start = TimeSpan.FromHours(12), End   = TimeSpan.FromHours(13), ShiftBreakNameGuid = PredefinedShiftBreakNames.FirstBreakGuid },
          }
        }
      }
    },
    new() {
      Name = new LanguageValuesModel(En: "Day off", Ru: "Выходной день"),
      Shifts    = Array.Empty<ScheduleTemplateShiftModel>(),
      DaysCount = 1
    },
    new() {
      Name = new LanguageValuesModel(En: "Standart work week, one shift", Ru: "Стандартная рабочая неделя, одна смена"),
      DaysCount = 7,
      Shifts = new ScheduleTemplateShiftModel[] {
        new() {
          // Each offset is whole days plus hours from the template start, so the third shift
          // starts at FromDays(2) + 8 h = 56 h and its break at 2 days + 12 h = 60 h. Only day
          // offsets 0 to 4 get a shift. Days 5 and 6 of the seven have none, the same as the
          // one-day Day off template with its empty Shifts array.
          Start = TimeSpan.FromDays(0) + TimeSpan.FromHours(8), End = TimeSpan.FromDays(0) + TimeSpan.FromHours(17), ShiftGuid = PredefinedShiftNames.FirstShiftGuid,
          Breaks = new ScheduleTemplateShiftBreakModel[] {
            new() { Start = TimeSpan.FromDays(0) + TimeSpan.FromHours(12), End   = TimeSpan.FromDays(0) + TimeSpan.FromHours(13), ShiftBreakNameGuid = PredefinedShiftBreakNames.FirstBreakGuid },
          }
        },
        new() {
          Start = TimeSpan.FromDays(1) + TimeSpan.FromHours(8), End = TimeSpan.FromDays(1) + TimeSpan.FromHours(17), ShiftGuid = PredefinedShiftNames.FirstShiftGuid,
          Breaks = new ScheduleTemplateShiftBreakModel[] {
            new() { Start = TimeSpan.FromDays(1) + TimeSpan.FromHours(12), End   = TimeSpan.FromDays(1) + TimeSpan.FromHours(13), ShiftBreakNameGuid = PredefinedShiftBreakNames.FirstBreakGuid },
          }
        },
        new() {
          Start = TimeSpan.FromDays(2) + TimeSpan.FromHours(8), End = TimeSpan.FromDays(2) + TimeSpan.FromHours(17), ShiftGuid = PredefinedShiftNames.FirstShiftGuid,
          Breaks = new ScheduleTemplateShiftBreakModel[] {
            new() { Start = TimeSpan.FromDays(2) + TimeSpan.FromHours(12), End   = TimeSpan.FromDays(2) + TimeSpan.FromHours(13), ShiftBreakNameGuid = PredefinedShiftBreakNames.FirstBreakGuid },
          }
        },
        new() {
          Start = TimeSpan.FromDays(3) + TimeSpan.FromHours(8), End = TimeSpan.FromDays(3) + TimeSpan.FromHours(17), ShiftGuid = PredefinedShiftNames.FirstShiftGuid,
          Breaks = new ScheduleTemplateShiftBreakModel[] {
            new() { Start = TimeSpan.FromDays(3) + TimeSpan.FromHours(12), End   = TimeSpan.FromDays(3) + TimeSpan.FromHours(13), ShiftBreakNameGuid = PredefinedShiftBreakNames.FirstBreakGuid },
          }
        },
        new() {
          Start = TimeSpan.FromDays(4) + TimeSpan.FromHours(8), End = TimeSpan.FromDays(4) + TimeSpan.FromHours(17), ShiftGuid = PredefinedShiftNames.FirstShiftGuid,
          Breaks = new ScheduleTemplateShiftBreakModel[] {
            new() { Start = TimeSpan.FromDays(4) + TimeSpan.FromHours(12), End   = TimeSpan.FromDays(4) + TimeSpan.FromHours(13), ShiftBreakNameGuid = PredefinedShiftBreakNames.FirstBreakGuid },
          }
        }
      }
    }
  ];
}
