namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Display names of the schedule template models ([Display(ResourceType = typeof(ModelResources))]).
/// Each value is its key, which the client translates.
/// </summary>
public static class ModelResources
{
  public static string SSScheduleModelShiftsBreaks => nameof(SSScheduleModelShiftsBreaks);
  public static string SSScheduleModelShiftsBreaksEnd => nameof(SSScheduleModelShiftsBreaksEnd);
  public static string SSScheduleModelShiftsBreaksShiftBreakName => nameof(SSScheduleModelShiftsBreaksShiftBreakName);
  public static string SSScheduleModelShiftsBreaksShiftBreakNameId => nameof(SSScheduleModelShiftsBreaksShiftBreakNameId);
  public static string SSScheduleModelShiftsBreaksStart => nameof(SSScheduleModelShiftsBreaksStart);
  public static string SSScheduleModelShiftsEnd => nameof(SSScheduleModelShiftsEnd);
  public static string SSScheduleModelShiftsShiftName => nameof(SSScheduleModelShiftsShiftName);
  public static string SSScheduleModelShiftsShiftNameId => nameof(SSScheduleModelShiftsShiftNameId);
  public static string SSScheduleModelShiftsStart => nameof(SSScheduleModelShiftsStart);
}
