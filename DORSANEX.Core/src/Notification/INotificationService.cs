/*
 * Declares notification contracts: a generic Notify, a transaction that takes pushed events and a
 * Commit, and per-DTO add, update and delete notices.
 */
namespace DORSANEX.Core.Notification;

public interface INotificationService
{
    void Notify<TEvent>(TEvent newEvent);
}

public interface INotificationTransaction
{
    void PushEvent(object currentEvent);
    void Commit();
}

public interface INotificationService<TDto> : INotificationService
{
    void EntityAdded(TDto dto);
    void EntityUpdated(TDto dto);
    void EntityDeleted(long id);
}
