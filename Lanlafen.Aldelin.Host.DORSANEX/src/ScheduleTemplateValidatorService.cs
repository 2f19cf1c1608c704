/*
 * Checks a schedule template's shifts and breaks. It returns the first problem found as a
 * localized ScheduleException instead of throwing, or returns null when there is no problem. The
 * collection overload sorts shifts by start and requires the first to start at zero or later. It
 * runs the single-shift overload on each shift, rejects a shift that begins before the previous
 * one ends, and caps the last end at DaysCount plus one day. The single-shift overload checks the
 * shift's own order and its name id, then walks its breaks in start order.
 */
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateValidatorService : IScheduleTemplateValidatorService
    {
        private readonly ILocalizationService<LocalizationResources> localization;

        public ScheduleTemplateValidatorService(ILocalizationService<LocalizationResources> localization)
        {
            this.localization = localization;
        }

        public BusinessException ValidateModelAndGetErrors(
            ScheduleTemplateShiftModel shift,
            HashSet<long> shiftIds)
        {
            if (shift.Start >= shift.End)
            {
                return new ScheduleException(localization, "shiftEndBeforeStart", shift.Start, shift.End);
            }

            if (!shiftIds.Contains(shift.ShiftNameId))
            {
                return new ScheduleException(localization, "shiftNotFound", shift.ShiftNameId);
            }

            // A shift with no breaks is valid once its times and name id pass.
            if (!shift.Breaks.Any())
            {
                return null;
            }

            var sortedBreaks = shift.Breaks.OrderBy(x => x.Start);
            // The limit starts at minus 1000 ms so a first break at offset 0 passes the check
            // below. After each break it becomes that break's End, so the next break must start
            // strictly later. Example: breaks 0 to 600000 and 600000 to 900000 fail, because
            // 600000 <= 600000.
            var breakStartMin = TimeSpan.FromSeconds(-1).TotalMilliseconds;

            foreach (var break_ in sortedBreaks)
            {
                // Containment is checked before each break's own order, so a break outside the
                // shift reports that error even when its start is also after its end.
                if (break_.Start < shift.Start || break_.End > shift.End)
                {
                    return new ScheduleException(localization, "shiftBreakIsBeyondShift", break_.Start, break_.End);
                }

                if (break_.Start >= break_.End)
                {
                    return new ScheduleException(localization, "shiftBreakEndBeforeStart", break_.Start, break_.End);
                }

                if (break_.Start <= breakStartMin)
                {
                    return new ScheduleException(localization, "shiftBreakStartBeforePreviousEnd", breakStartMin, break_.Start);
                }

                breakStartMin = break_.End;
            }

            return null;
        }

        public BusinessException ValidateModelAndGetErrors(
            IEnumerable<ScheduleTemplateShiftModel> shiftModels,
            int daysCount,
            HashSet<long> shiftIds)
        {
            // An empty shift list counts as valid; nothing below runs.
            if (!shiftModels.Any())
            {
                return null;
            }

            var sortedShifts = shiftModels.OrderBy(c => c.Start);
            var first = sortedShifts.First();

            // Only the first shift needs the negative check, because the sort puts every later
            // start at or after it.
            if (first.Start < 0)
            {
                return new ScheduleException(localization, "firstShiftShouldStartZeroOrAfter");
            }

            var validationException = ValidateModelAndGetErrors(first, shiftIds);
            if (validationException is not null)
            {
                return validationException;
            }

            var last = first;
            foreach (var shift in sortedShifts.Skip(1))
            {
                validationException = ValidateModelAndGetErrors(shift, shiftIds);

                if (validationException is not null)
                {
                    return validationException;
                }

                // Shifts may touch: the previous End equal to the next Start passes, unlike
                // breaks.
                if (last.End > shift.Start)
                {
                    return new ScheduleException(localization, "shiftStartBeforePreviousEnd", last.End, shift.Start);
                }

                last = shift;
            }

            // Example: daysCount 2 gives 3 days, or 259200000 ms. A last shift ending at 262800000
            // (73h) fails, and the message reports 72 hours. The extra day lets the last shift run
            // past the cycle into the next day.
            var timeMax = TimeSpan.FromDays(daysCount) + TimeSpan.FromDays(1);

            if (last.End > timeMax.TotalMilliseconds)
            {
                return new ScheduleException(localization, "lastShiftShouldEndXOrBefore", timeMax.TotalHours, last.End);
            }

            return null;
        }
    }
}
