namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Display-name resources of the schedule template models ([Display(ResourceType = typeof(ModelResources))]).
    /// DisplayAttribute reads public static string properties; each returns its resource key.
    /// </summary>
    public class ModelResources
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
}
