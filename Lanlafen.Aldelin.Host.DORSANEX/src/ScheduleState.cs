namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Состояние расписания на момент времени.
/// </summary>
public class ScheduleState
{
    /// <summary>
    /// Идентификатор расписания.
    /// </summary>
    public required long ScheduleId { get; init; }

    /// <summary>
    /// Момент, на который вычислено состояние.
    /// </summary>
    public required DateTimeOffset Timestamp { get; init; }

    /// <summary>
    /// Момент окончания текущего состояния.
    /// </summary>
    public required DateTimeOffset End { get; init; }

    /// <summary>
    /// Текущая смена.
    /// </summary>
    public ShiftInfo? Shift { get; init; }

    /// <summary>
    /// Текущий перерыв.
    /// </summary>
    public BreakInfo? Break { get; init; }
}
