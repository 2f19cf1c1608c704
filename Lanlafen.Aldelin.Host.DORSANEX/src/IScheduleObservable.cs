namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Observable.
  /// Implementation of <c>Observable/Observer</c> pattern.
  /// </summary>
  public interface IScheduleObservable
  {
    /// <summary>
    /// Subscribes to event <c>T</c>.
    /// Handles of specified event are called inside the same transaction.
    /// </summary>
    /// <param name="action">Action to call on subscribed event.</param>
    /// <typeparam name="T">Type of event.</typeparam>
    /// <returns>Unsubscribe.</returns>
    IDisposable Subscribe<T>(Action<T> action) where T : ScheduleEvent;
  }
}
