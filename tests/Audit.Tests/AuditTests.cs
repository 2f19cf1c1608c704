using System.Net;
using Xunit;
using DORSANEX.Audit;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Audit.Options;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.MessageQueues.RabbitMQ;
using DORSANEX.Core.Microservice;

namespace Audit.Tests;

public class AuditTests
{
    private static UserActionModel Action(string name, DateTimeOffset date)
        => new() { UserId = 7, ActionName = name, Date = date, Arguments = "{}", ResultCode = 200 };

    [Fact]
    public async Task Records_added_over_HTTP_come_back_in_their_grids()
    {
        await using var service = await AuditService.StartAsync();
        var date = new DateTimeOffset(2026, 3, 1, 10, 30, 0, TimeSpan.FromHours(3));
        var security = new SecurityAuditActionModel
        {
            UserId = 7, UserName = "operator", Date = date, ActionType = ActionType.PermissionGrant,
            ObjectType = ObjectType.Group, ObjectId = 12, ObjectName = "Masters", IsSuccess = true, Payload = "{}"
        };

        Assert.Equal(HttpStatusCode.Created, (await service.SendAsync(HttpMethod.Post, "api/UserAction", Permissions.AppendEvents, Action("api/Jobs/start", date))).StatusCode);
        Assert.Equal(HttpStatusCode.Created, (await service.SendAsync(HttpMethod.Post, "api/SecurityAudit", Permissions.AppendEvents, security)).StatusCode);

        var action = Assert.Single(await service.GridAsync<UserActionModel>("api/UserAction", Permissions.ViewEvents));
        Assert.Equal(("api/Jobs/start", 7L, date, 200), (action.ActionName, action.UserId, action.Date, action.ResultCode));
        var stored = Assert.Single(await service.GridAsync<SecurityAuditActionModel>("api/SecurityAudit", Permissions.ViewEvents));
        Assert.Equal((ActionType.PermissionGrant, ObjectType.Group, 12L, "Masters", date), (stored.ActionType, stored.ObjectType, stored.ObjectId, stored.ObjectName, stored.Date));
    }

    [Fact]
    public async Task Login_and_logout_records_of_one_session_come_back_as_one_record()
    {
        await using var service = await AuditService.StartAsync();
        var sessionId = Guid.NewGuid();
        var start = new DateTimeOffset(2026, 3, 1, 8, 0, 0, TimeSpan.Zero);
        var login = new UserSessionRecordModel { SessionId = sessionId, UserId = 7, StartDate = start, Attributes = "{\"IpAddress\":\"127.0.0.1\"}" };
        var logout = new UserSessionRecordModel { SessionId = sessionId, UserId = 7, EndDate = start.AddHours(8), Attributes = "{\"IpAddress\":\"127.0.0.1\"}" };

        await Task.WhenAll(
            service.SendAsync(HttpMethod.Post, "api/UserSessionRecord", Permissions.AppendEvents, login),
            service.SendAsync(HttpMethod.Post, "api/UserSessionRecord", Permissions.AppendEvents, logout));

        var record = Assert.Single(await service.GridAsync<UserSessionRecordModel>("api/UserSessionRecord", Permissions.ViewEvents));
        Assert.Equal((sessionId, start, start.AddHours(8)), (record.SessionId, record.StartDate, record.EndDate));
    }

    [Fact]
    public async Task An_add_missing_a_required_field_is_refused_and_stores_nothing()
    {
        await using var service = await AuditService.StartAsync();

        var response = await service.SendAsync(HttpMethod.Post, "api/UserAction", Permissions.AppendEvents, new { UserId = 7, Date = DateTimeOffset.Now });

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Empty(await service.GridAsync<UserActionModel>("api/UserAction", Permissions.ViewEvents));
    }

    [Fact]
    public async Task A_user_action_published_to_the_queue_set_in_QueuesOptions_is_stored()
    {
        await using var service = await AuditService.StartAsync();
        var queue = "audit-tests-" + Guid.NewGuid().ToString("N");
        using var producer = new RabbitMQProducer("127.0.0.1", "guest", "guest", queue);
        var options = new QueuesOptions();
        options.UserAction.RabbitMq = new RabbitMqOptions<UserActionModel> { Host = "127.0.0.1", QueueName = queue, UserName = "guest", Password = "guest" };

        (await service.SendAsync(HttpMethod.Post, "api/QueuesOptions", CorePermissions.ManageMicroservices, options)).EnsureSuccessStatusCode();
        producer.SendMessage(Action("api/Jobs/stop", DateTimeOffset.Now));

        await AuditService.WaitForAsync(async () =>
            (await service.GridAsync<UserActionModel>("api/UserAction", Permissions.ViewEvents)).Any(x => x.ActionName == "api/Jobs/stop"));
    }

    [Fact]
    public async Task The_code_generation_answers_a_CSharp_and_a_TypeScript_client_of_the_service()
    {
        await using var service = await AuditService.StartAsync();

        var csharp = await service.SendAsync(HttpMethod.Get, "codegen/oas/cs/common", Permissions.ViewEvents);
        var typeScript = await service.SendAsync(HttpMethod.Get, "codegen/oas/ts/common", Permissions.ViewEvents);

        Assert.Contains("public partial class UserActionClient", await csharp.Content.ReadAsStringAsync());
        Assert.Contains("export class UserActionClient", await typeScript.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task A_clear_on_request_removes_the_records_older_than_its_setting()
    {
        await using var service = await AuditService.StartAsync();
        await service.SendAsync(HttpMethod.Post, "api/UserAction", Permissions.AppendEvents, Action("old", DateTimeOffset.Now.AddDays(-60)));
        await service.SendAsync(HttpMethod.Post, "api/UserAction", Permissions.AppendEvents, Action("recent", DateTimeOffset.Now.AddDays(-10)));
        var setting = (await service.GridAsync<ClearSettingViewModel>("api/Clear", Permissions.ManageCleaning)).Single(x => x.EntityName == nameof(UserAction));

        (await service.SendAsync(HttpMethod.Put, "api/Clear/update", Permissions.ManageCleaning,
            new ClearSettingInputModel { Id = setting.Id, Days = 30, Enabled = true })).EnsureSuccessStatusCode();
        (await service.SendAsync(HttpMethod.Get, $"api/Clear/{setting.Id}/clear", Permissions.ManageCleaning)).EnsureSuccessStatusCode();

        await AuditService.WaitForAsync(async () =>
            (await service.GridAsync<ClearSettingViewModel>("api/Clear", Permissions.ManageCleaning)).Single(x => x.Id == setting.Id).ClearResult != null);
        Assert.Equal("recent", Assert.Single(await service.GridAsync<UserActionModel>("api/UserAction", Permissions.ViewEvents)).ActionName);
    }
}
