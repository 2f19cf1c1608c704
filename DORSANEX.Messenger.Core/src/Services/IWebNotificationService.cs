using DORSANEX.Core.Grid;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Core.Services;

/// <summary>
/// Web notifications of one user: every member takes the user they are limited to.
/// </summary>
public interface IWebNotificationService
{
    WebNotification Get(long id, long userId);

    GridRequestResult<WebNotification> GetGrid(long userId, GridRequestOptions options);

    int CountNotViewedNotifications(long userId);

    void MarkAsRead(long[] notificationIds, long userId);

    void Delete(long id, long userId);

    void BulkDelete(long[] notificationIds, long userId);

    void DeleteAllForUser(long userId);
}
