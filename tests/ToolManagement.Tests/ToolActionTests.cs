using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class ToolActionTests
{
    internal static async Task<JToken> RegisterAsync(ToolManagementService service, string name = "T1")
    {
        var type = await ToolTypeTests.SaveAsync(service, ToolTypeTests.DrillType("Drill"));
        return await service.PostAsync("api/ToolAction/Register",
            new { Name = name, Description = "new", ToolTypeId = (long)type["id"], Reason = "bought", StorageLocation = new { StorageZoneId = 3, StorageUnitId = 7 } },
            withUser: true);
    }

    private static JObject Grid => new() { ["requireTotalCount"] = true };

    [Fact]
    public async Task Register_move_to_magazine_move_to_storage_and_withdraw_keep_the_location_history()
    {
        await using var service = new ToolManagementService();
        var tool = await RegisterAsync(service);
        var toolId = (long)tool["id"];

        var registered = await service.GetAsync($"api/ToolLocation?toolLocationId={tool["toolLocationId"]}");
        Assert.Equal(3, (long)registered["storageLocation"]["storageZoneId"]);
        var registration = await service.GetAsync($"api/ToolAction?toolActionId={registered["actionId"]}");
        Assert.Equal(1, (int)registration["toolActionType"]);
        Assert.Equal(ToolManagementService.UserId, (long)registration["userId"]);
        Assert.Equal("bought", (string)registration["reason"]);

        await service.PostAsync($"api/ToolAction/MoveToMagazine?toolId={toolId}", new { Reason = "mount", EquipmentId = 5, MagazineNumber = 1, MagazinePlaceNumber = 12 }, withUser: true);
        var inMagazine = await service.GetAsync($"api/Tool/{toolId}");
        var magazine = await service.GetAsync($"api/ToolLocation?toolLocationId={inMagazine["toolLocationId"]}");
        Assert.Equal(12, (int)magazine["magazineLocation"]["magazinePlaceNumber"]);
        var move = await service.GetAsync($"api/ToolAction?toolActionId={magazine["actionId"]}");
        Assert.Equal(2, (int)move["toolActionType"]);
        Assert.Equal((long)tool["toolLocationId"], (long)move["toolLocationFromId"]);
        Assert.Equal((long)magazine["id"], (long)move["toolLocationToId"]);

        await service.PostAsync($"api/ToolAction/MoveToStorage?toolId={toolId}", new { Reason = "unmount", StorageLocation = new { StorageLocationId = 9 } }, withUser: true);
        await service.PostAsync($"api/ToolAction/Withdraw?toolId={toolId}", new { Reason = "broken" }, withUser: true);

        var locations = await service.PostAsync($"api/Tool/{toolId}/locations/grid", Grid);
        Assert.Equal(4, (int)locations["totalCount"]);
        var history = locations["data"].ToArray();
        Assert.True((bool)history[0]["withdrawed"]);
        Assert.Equal(1, history.Count(x => x["end"].Type == JTokenType.Null));
        Assert.NotNull(history.Single(x => x["magazineLocation"].Type != JTokenType.Null)["end"]);

        var grid = await service.PostAsync("api/Tool/grid", Grid);
        var row = Assert.Single(grid["data"]);
        Assert.True((bool)row["withdrawed"]);
        Assert.Equal("Drill", (string)row["toolTypeName"]);
    }

    [Fact]
    public async Task Actions_need_the_user_a_storage_place_and_a_tool_not_withdrawn()
    {
        await using var service = new ToolManagementService();
        var tool = await RegisterAsync(service);
        var toolId = (long)tool["id"];

        var (status, body) = await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, $"api/ToolAction/Withdraw?toolId={toolId}", new { Reason = "x" }));
        Assert.Equal(400, status);
        Assert.Contains("UserId", (string)body["exceptionMessage"]);

        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, $"api/ToolAction/MoveToStorage?toolId={toolId}", new { StorageLocation = new { } }, withUser: true));
        Assert.Equal((long)tool["toolLocationId"], (long)(await service.GetAsync($"api/Tool/{toolId}"))["toolLocationId"]);

        await service.PostAsync($"api/ToolAction/Withdraw?toolId={toolId}", new { Reason = "broken" }, withUser: true);
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, $"api/ToolAction/MoveToMagazine?toolId={toolId}", new { EquipmentId = 5, MagazineNumber = 1, MagazinePlaceNumber = 1 }, withUser: true));
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, $"api/ToolAction/Withdraw?toolId={toolId}", new { Reason = "again" }, withUser: true));
    }

    [Fact]
    public async Task Tool_edit_changes_name_and_description_and_a_tool_with_actions_is_not_deleted()
    {
        await using var service = new ToolManagementService();
        var tool = await RegisterAsync(service);
        var toolId = (long)tool["id"];

        await service.PostAsync($"api/ToolEdit/Update?toolId={toolId}&name=T2&description=reground", null);
        var edited = await service.GetAsync($"api/ToolEdit?toolId={toolId}");
        Assert.Equal("T2", (string)edited["name"]);
        Assert.Equal("reground", (string)edited["description"]);

        // Its registration is a recorded action, which a tool keeps (Tool.Actions: Deny).
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, $"api/Tool/{toolId}/delete"));
        Assert.Equal(1, (int)(await service.PostAsync("api/Tool/grid", Grid))["totalCount"]);
    }
}
