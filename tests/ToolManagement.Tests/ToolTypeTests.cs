using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class ToolTypeTests
{
    // TI_DRL is the drill class of the ISO 13399 tool items; 71CF29862B277 is its shank diameter
    // (DMM), 71D078EB7C086 the overall length (OAL) it inherits.
    private const string DrillClass = "TI_DRL";
    private const string ShankDiameter = "71CF29862B277";

    internal static async Task<JToken> SaveAsync(ToolManagementService service, object model, params (string Name, byte[] Data)[] files)
    {
        var form = new MultipartFormDataContent { { new StringContent(JsonConvert.SerializeObject(model)), "model" } };
        foreach (var (name, data) in files)
            form.Add(ToolManagementService.File(data, "image/png"), name, name + ".png");
        return await service.PostFormAsync("api/ToolTypeFull/Save", form);
    }

    internal static object DrillType(string name, params object[] properties) => new
    {
        Id = 0,
        Name = name,
        Kind = 2,
        Components = new[]
        {
            new
            {
                Id = 0,
                Order = 1,
                Code = DrillClass,
                DisplayName = "Drill",
                Properties = properties,
                UploadedImages = new[] { "picture" },
                Images = Array.Empty<object>()
            }
        }
    };

    [Fact]
    public async Task Full_save_stores_components_properties_and_pictures_and_reads_them_back()
    {
        await using var service = new ToolManagementService();
        var picture = new byte[] { 1, 2, 3, 4 };

        var saved = await SaveAsync(service, DrillType("Drill 8", new { Property = new { Id = 0, BSU = ShankDiameter, Value = "8" } }), ("picture", picture));

        var read = await service.GetAsync($"api/ToolTypeFull/{saved["id"]}");
        Assert.Equal("Drill 8", (string)read["name"]);
        var component = Assert.Single(read["components"]);
        Assert.Equal(DrillClass, (string)component["code"]);
        // The ISO catalogue lists every property of the class and its base; the stored value fills its own.
        var properties = component["properties"].Select(x => x["property"]).ToArray();
        Assert.Contains(properties, x => (string)x["bsu"] == "71D078EB7C086" && x["value"].Type == JTokenType.Null);
        var diameter = Assert.Single(properties, x => (string)x["bsu"] == ShankDiameter);
        Assert.Equal("8", (string)diameter["value"]);
        Assert.NotEqual(0, (long)diameter["id"]);

        var image = Assert.Single(component["images"]);
        Assert.Equal($"ToolManagement/api/FileStorage/{image["fileStorageId"]}/Content", (string)image["url"]);
        var content = await service.Client.GetByteArrayAsync($"api/FileStorage/{image["fileStorageId"]}/Content");
        Assert.Equal(picture, content);

        Assert.Contains(await service.GetAsync("api/ToolType"), x => (long)x["id"] == (long)saved["id"]);
    }

    [Fact]
    public async Task Full_save_of_a_stored_type_drops_what_the_model_no_longer_holds()
    {
        await using var service = new ToolManagementService();
        var saved = await SaveAsync(service, DrillType("Drill", new { Property = new { Id = 0, BSU = ShankDiameter, Value = "8" } }), ("picture", [1]));

        var model = (JObject)saved.DeepClone();
        model["name"] = "Drill renamed";
        var component = (JObject)model["components"][0];
        component["images"] = new JArray();
        component["uploadedImages"] = new JArray();
        component["properties"] = new JArray();
        var form = new MultipartFormDataContent { { new StringContent(model.ToString()), "model" } };
        var updated = await service.PostFormAsync("api/ToolTypeFull/Save", form);

        Assert.Equal((long)saved["id"], (long)updated["id"]);
        Assert.Equal("Drill renamed", (string)updated["name"]);
        var readComponent = Assert.Single(updated["components"]);
        Assert.Empty(readComponent["images"]);
        Assert.DoesNotContain(readComponent["properties"], x => x["property"]["value"].Type != JTokenType.Null);
    }

    [Fact]
    public async Task Save_without_a_name_and_delete_of_a_type_in_use_are_refused()
    {
        await using var service = new ToolManagementService();

        var unnamed = new MultipartFormDataContent { { new StringContent(JsonConvert.SerializeObject(DrillType(" "))), "model" } };
        var (status, _) = await ToolManagementService.FailureAsync(service.Client.PostAsync("api/ToolTypeFull/Save", unnamed));
        Assert.Equal(500, status);
        Assert.Empty(await service.GetAsync("api/ToolType"));

        var type = await SaveAsync(service, DrillType("Drill"));
        await service.PostAsync("api/ToolAction/Register", new { Name = "T1", ToolTypeId = (long)type["id"], StorageLocation = new { StorageZoneId = 1 } }, withUser: true);
        var (refused, body) = await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Delete, $"api/ToolTypeFull/{type["id"]}"));
        Assert.Equal(400, refused);
        Assert.Equal("Business", (string)body["exceptionGroup"]);
        Assert.NotNull(await service.GetAsync($"api/ToolType/{type["id"]}"));

        var unused = await SaveAsync(service, DrillType("Unused"));
        (await service.SendAsync(HttpMethod.Delete, $"api/ToolTypeFull/{unused["id"]}")).EnsureSuccessStatusCode();
        Assert.DoesNotContain(await service.GetAsync("api/ToolType"), x => (long)x["id"] == (long)unused["id"]);
    }
}
