/*
 * Turns a whole-shift model into a date period by copying only its Start and End.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal static class DateFilterServiceExtensions
    {
        public static DateTimePeriodModel ShiftModelToModel(this ScheduleWholeShiftModel model) =>
            new()
            {
                Start = model.Start,
                End = model.End
            };
    }
}
