/*
 * Shapes for shifts and breaks placed at absolute DateTimeOffset times. The input models carry a
 * name id plus start and end, and the view models add a stored Id. Each shift holds its breaks as
 * an array. ScheduleTemplateService builds ScheduleShiftInputModel and
 * ScheduleShiftBreakInputModel when it lays a template out over a period.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleShiftBreakInputModel
    {
        public required long ShiftBreakNameId { get; set; }

        public required DateTimeOffset Start { get; set; }

        public required DateTimeOffset End { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class ScheduleShiftBreakViewModel
    {
        public required long Id { get; set; }

        public required long ShiftBreakNameId { get; set; }

        public required DateTimeOffset Start { get; set; }

        public required DateTimeOffset End { get; set; }
    }

    public class ScheduleShiftInputModel
    {
        /// <summary>
        /// Unlike the break models, these properties are not required, so an initializer may leave
        /// them at zero and default(DateTimeOffset).
        /// </summary>
        public long ShiftNameId { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset End { get; set; }

        /// <summary>
        /// Breaks starts as an empty array, so a shift built without breaks can still be enumerated
        /// without a null check.
        /// </summary>
        public ScheduleShiftBreakInputModel[] Breaks { get; set; } = [];
    }

    [JsonExcludeTypeInfo]
    public class ScheduleShiftViewModel
    {
        public required long Id { get; set; }

        public required long ShiftNameId { get; set; }

        public required DateTimeOffset Start { get; set; }

        public required DateTimeOffset End { get; set; }

        public ScheduleShiftBreakViewModel[] Breaks { get; set; } = [];
    }
}
