namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Schedule notification action with payload
/// </summary>
public class ScheduleNotificationAction
{
    /// <summary>
    /// Schedule notification request
    /// </summary>
    public ScheduleNotificationRequest Request { get; set; }

    /// <summary>
    /// Currently always ShiftStarted when raised by ScheduleNotificationService.
    /// </summary>
    public ActionType Action { get; set; }

    /// <summary>
    /// Performed action
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Shift started
        /// </summary>
        ShiftStarted = 1
    }
}
