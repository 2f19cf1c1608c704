using System.Diagnostics;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Shift and break nullability alone decide the segment kind: no shift is between shifts, a break
/// is a break, a shift without a break is working time.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay}")]
public readonly record struct ScheduleSegment : ITimeSegment
{
    private readonly ShiftInfo shift;
    private readonly BreakInfo @break;
    private readonly DateTimeOffset start;
    private readonly DateTimeOffset end;

    /// <summary>
    /// Смена. Этот параметр может быть <see langword="null"/>,
    /// если <see langword="true"/> <see cref="IsPeriodBetweenShifts"/>.
    /// </summary>
    public ShiftInfo? Shift
    {
        get => shift;
        // The null-forgiving operator only silences the compiler; null is stored as given, which
        // marks a period between shifts.
        init => shift = value!;
    }

    /// <summary>
    /// Перерыв. Этот параметр может быть <see langword="null"/>,
    /// если <see langword="true"/> <see cref="IsPeriodBetweenShifts"/> или <see cref="IsWorkingTime"/>.
    /// </summary>
    public BreakInfo? Break
    {
        get => @break;
        // Null is stored as given; a null break means working time or a period between shifts.
        init => @break = value!;
    }

    /// <summary>
    /// Период между сменами.
    /// </summary>
    public bool IsPeriodBetweenShifts => Shift == null;

    /// <summary>
    /// Перерыв.
    /// </summary>
    public bool IsBreak => Break != null;

    /// <summary>
    /// Рабочее время.
    /// </summary>
    public bool IsWorkingTime => Shift != null && Break == null;

    /// <summary>
    /// Start and End have no ordering check here; callers keep Start before End.
    /// </summary>
    public DateTimeOffset Start
    {
        get => start;
        init => start = value;
    }

    public DateTimeOffset End
    {
        get => end;
        init => end = value;
    }

    // ReSharper disable once UnusedMember.Local
    private string DebuggerDisplay =>
        $"{Start.ToLocalTime()} - {End.ToLocalTime()}, Shift={Shift?.ShiftName}, Break={Break?.BreakName}";
}

/// <summary>
/// Расписание рабочих центров.
/// </summary>
public class WorkCenterScheduleSegments
{
    /// <summary>
    /// Идентификатор расписания.
    /// </summary>
    public required long ScheduleId { get; init; }

    /// <summary>
    /// Идентификатор рабочего центра.
    /// </summary>
    public required long WorkCenterId { get; init; }

    /// <summary>
    /// Сегменты расписания.
    /// </summary>
    public required IReadOnlyList<ScheduleSegment> ScheduleSegments { get; init; }

    /// <summary>
    /// Период расписания.
    /// </summary>
    public required TimePeriod Period { get; init; }
}
