using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Базовый тип событий расписаний.
/// </summary>
public abstract class ScheduleEvent
{
    /// <summary>
    /// Идентификатор расписания.
    /// </summary>
    public required long ScheduleId { get; init; }

    /// <summary>
    /// Момент события.
    /// </summary>
    public required DateTimeOffset Timestamp { get; set; }
}

/// <summary>
/// Событие создания расписания.
/// </summary>
public class ScheduleCreatedEvent : ScheduleEvent
{
}

/// <summary>
/// Событие удаления расписания.
/// </summary>
public class ScheduleRemovedEvent : ScheduleEvent
{
    /// <summary>
    /// Идентификатор владельца расписания.
    /// </summary>
    public long OwnerId { get; set; }
}

/// <summary>
/// Событие изменения расписания.
/// </summary>
public class ScheduleUpdatedEvent : ScheduleEvent
{
}

/// <summary>
/// Событие изменения состояния расписания.
/// </summary>
public class ScheduleStateChangedEvent : ScheduleEvent
{
    /// <summary>
    /// Смена. Этот параметр равен <see langword="null" /> в период между сменами.
    /// </summary>
    public ShiftInfo? Shift { get; set; }

    /// <summary>
    /// Перерыв. Этот параметр равен <see langword="null" />, если сейчас не перерыв.
    /// </summary>
    public BreakInfo? Break { get; set; }
}
