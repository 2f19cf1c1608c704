/*
 * Exposes the calling user's web notifications over HTTP for reading, paging through a grid,
 * counting unviewed ones, marking as read and deleting. Every action first resolves the user id
 * from the current HttpContext through UserIdHttpContextProvider. It then passes that id to
 * IWebNotificationService along with the request data, so the service decides what each action may
 * touch for that user.
 */
using DORSANEX.Core.Grid;
using DORSANEX.Messenger.Core.Services;
using DORSANEX.Messenger.Dto;
using DORSANEX.Messenger.Services;
using Microsoft.AspNetCore.Mvc;

namespace DORSANEX.Messenger.Api.Controllers;

[ApiController]
[Route("api/[controller]")]
public class WebNotificationController : ControllerBase
{
    private readonly IWebNotificationService webNotificationService;
    private readonly UserIdHttpContextProvider userIdHttpContextProvider;

    public WebNotificationController(IWebNotificationService webNotificationService, UserIdHttpContextProvider userIdHttpContextProvider)
    {
        this.webNotificationService = webNotificationService;
        this.userIdHttpContextProvider = userIdHttpContextProvider;
    }

    /// <summary>
    /// Получить WebNotification
    /// </summary>
    [HttpGet("{id}/get")]
    public WebNotification Get(long id)
    {
        // The user id is taken from the HttpContext, not from the route or body; only the
        // notification id comes from the client.
        var userId = this.userIdHttpContextProvider.GetUserId(this.HttpContext);
        return this.webNotificationService.Get(id, userId);
    }

    /// <summary>
    /// Получить WebNotification с условиями
    /// </summary>
    [HttpPost("grid")]
    public GridRequestResult<WebNotification> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
    {
        var userId = this.userIdHttpContextProvider.GetUserId(this.HttpContext);
        return this.webNotificationService.GetGrid(userId, gridRequestOptions);
    }
    
    /// <summary>
    /// Получить количество WebNotification
    /// </summary>
    [HttpGet("count")]
    public int Count()
    {
        var userId = this.userIdHttpContextProvider.GetUserId(this.HttpContext);
        return this.webNotificationService.CountNotViewedNotifications(userId);
    }

    /// <summary>
    /// Отметить массово, что просмотрено
    /// </summary>
    [HttpPost("markAsRead")]
    public void MarkAsRead([FromBody] long[] keys)
    {
        var userId = this.userIdHttpContextProvider.GetUserId(this.HttpContext);
        // The keys from the body are passed as given; the service receives them together with the
        // resolved user id.
        this.webNotificationService.MarkAsRead(keys, userId);
    }
    
    /// <summary>
    /// Удалить WebNotification
    /// </summary>
    [HttpPost("{id}/delete")]
    public void Delete(long id)
    {
        var userId = this.userIdHttpContextProvider.GetUserId(this.HttpContext);
        this.webNotificationService.Delete(id, userId);
    }

    /// <summary>
    /// Массово удалить WebNotification'ы
    /// </summary>
    [HttpPost("bulkDelete")]
    public void BulkDelete([FromBody] long[] notificationIds)
    {
        var userId = this.userIdHttpContextProvider.GetUserId(this.HttpContext);
        this.webNotificationService.BulkDelete(notificationIds, userId);
    }
    
    /// <summary>
    /// Удалить все WebNotification'ы для пользователя
    /// </summary>
    [HttpPost("deleteAll")]
    public void DeleteAll()
    {
        var userId = this.userIdHttpContextProvider.GetUserId(this.HttpContext);
        // Takes no ids: only the resolved user id is passed, to DeleteAllForUser.
        this.webNotificationService.DeleteAllForUser(userId);
    }
}
