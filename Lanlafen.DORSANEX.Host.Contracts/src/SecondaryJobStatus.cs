namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// None is 0, so a default value means no secondary status. Appending new members keeps existing
/// numbers.
/// </summary>
public enum SecondaryJobStatus
{
    /// <summary>
    /// Не определен
    /// </summary>
    None,

    /// <summary>
    /// Пауза
    /// </summary>
    Paused,

    /// <summary>
    /// Отложен
    /// </summary>
    Postponed,

    /// <summary>
    /// Переназначен
    /// </summary>
    Rescheduled,

    /// <summary>
    /// Скрыт по причине отложенного статуса
    /// </summary>
    PostponedHidden,
    NC,
    Accepted,
    Approved,
    PostponedAndShiftJob
}
