namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Provides methods for notifying the listeners about schedule changes.
  /// </summary>
  /// <remarks>
  /// Does not implement the "publisher-subscriber" pattern, since the subscribers
  /// are migrated to the pull data model.
  /// </remarks>
  public interface IScheduleNotifier
  {
    /// <summary>
    /// Notifies listeners of a schedule that was just created.
    /// </summary>
    void NotifyScheduleCreated(long scheduleId);

    void NotifyScheduleUpdated(long scheduleId);

    /// <summary>
    /// ownerId is passed in because the schedule no longer exists after removal.
    /// </summary>
    void NotifyScheduleRemoved(long scheduleId, long ownerId);
  }
}
