/*
 * Reads and changes web notifications kept in a repository, scoping each operation to one user id.
 * Get and Delete load a single notification by id and throw when its owner differs. The grid,
 * count and bulk methods filter by user id, so ids owned by other users are skipped without error.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Core.Services;

public class WebNotificationService: IWebNotificationService
{
    private readonly IRepositoryBase<WebNotification, WebNotification> repository;

    public WebNotificationService(IRepositoryBase<WebNotification, WebNotification> repository)
    {
        this.repository = repository;
    }
    
    /// <summary>
    /// Throws InvalidOperationException when the notification belongs to another user, so one
    /// user's id cannot read another's notification.
    /// </summary>
    public WebNotification Get(long id, long userId)
    {
        var res = repository.Get(id);
        if (res.UserId != userId) 
            throw new InvalidOperationException($"The notification with ID ='{id}' is not found for user ID = '{userId}'.");
        return res;
    }

    /// <summary>
    /// The user filter is applied before the grid options, so those options see only this user's
    /// notifications.
    /// </summary>
    public GridRequestResult<WebNotification> GetGrid(long userId, GridRequestOptions options)
    {
        return repository.Get()
            .Where(notification => notification.UserId == userId)
            .ToGridRequestResult(options);
    }

    public int CountNotViewedNotifications(long userId)
    {
        return repository.Get()
            .Where(notification => notification.UserId == userId && !notification.Viewed).Count();
    }

    /// <summary>
    /// Updates each matching notification one at a time. Unknown ids and ids owned by others are
    /// ignored, and an empty array changes nothing.
    /// </summary>
    public void MarkAsRead(long[] notificationIds, long userId)
    {
        foreach (var item in repository.Get()
                     .Where(notification => notificationIds.Contains(notification.Id) && notification.UserId == userId))
        {
            item.Viewed = true;
            repository.Update(item);
        }
    }

    /// <summary>
    /// Makes the same ownership check as Get before deleting.
    /// </summary>
    public void Delete(long id, long userId)
    {
        var res = repository.Get(id);
        if (res.UserId != userId) 
            throw new InvalidOperationException($"The notification with ID ='{id}' is not found for user ID = '{userId}'.");
        repository.Delete(res.Id);
    }

    /// <summary>
    /// Only ids that exist and belong to the user are deleted; the rest are skipped.
    /// </summary>
    public void BulkDelete(long[] notificationIds, long userId)
    {
        foreach (var id in repository.Get().Where(notification => notificationIds.Contains(notification.Id) && notification.UserId == userId).Select(x => x.Id))
        {
            repository.Delete(id);
        }
    }

    /// <summary>
    /// Deletes every notification of the user one by one. A user with none is a no-op.
    /// </summary>
    public void DeleteAllForUser(long userId)
    {
        foreach (var id in repository.Get().Where(notification => notification.UserId == userId).Select(x => x.Id))
        {
            repository.Delete(id);
        }
    }
}
