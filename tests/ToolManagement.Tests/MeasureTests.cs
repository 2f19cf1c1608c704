using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class MeasureTests
{
    private static async Task<JToken> SavePresetAsync(ToolManagementService service, object preset)
    {
        var saved = await service.PostAsync("api/MeasuringPreset/save", preset);
        return await service.GetAsync($"api/MeasuringPreset/{saved["id"]}");
    }

    [Fact]
    public async Task Measuring_presets_are_saved_with_fields_and_symbol_links_renamed_and_deleted()
    {
        await using var service = new ToolManagementService();
        var symbolsPresetId = await service.PresetIdAsync("ToolSymbolsPreset", "SINUMERIK default");
        var symbol = (await service.GetAsync($"api/ToolSymbolsPreset/GetToolSymbols?presetId={symbolsPresetId}"))[0];

        var preset = await SavePresetAsync(service, new
        {
            Id = 0,
            Name = "Length and radius",
            Fields = new object[]
            {
                new { Id = 0, Name = "L1", Associations = new[] { new { Id = 0, ToolSymbolsPresetId = symbolsPresetId, ToolSymbolId = (long)symbol["id"] } } },
                new { Id = 0, Name = "R1", Associations = Array.Empty<object>() },
            }
        });
        Assert.Equal("Length and radius", (string)preset["name"]);
        var fields = preset["fields"].ToArray();
        Assert.Equal(new[] { "L1", "R1" }, fields.Select(x => (string)x["name"]));
        Assert.Equal((long)symbol["id"], (long)Assert.Single(fields[0]["associations"])["toolSymbolId"]);
        Assert.Empty(fields[1]["associations"]);

        // Saving again renames the preset and a field and keeps the field's link.
        var association = fields[0]["associations"][0];
        var changed = await SavePresetAsync(service, new
        {
            Id = (long)preset["id"],
            Name = "Length",
            Fields = fields.Select(x => new
            {
                Id = (long)x["id"],
                Name = (string)x["name"] == "L1" ? "Length 1" : (string)x["name"],
                MeasuringPresetId = (long)preset["id"],
                Associations = x["associations"]
            })
        });
        Assert.Equal("Length", (string)changed["name"]);
        Assert.Equal(new[] { "Length 1", "R1" }, changed["fields"].Select(x => (string)x["name"]));
        Assert.Equal((long)association["id"], (long)Assert.Single(changed["fields"][0]["associations"])["id"]);
        Assert.Equal(1, (int)(await service.PostAsync("api/MeasuringPreset/grid", new { requireTotalCount = true }))["totalCount"]);

        (await service.SendAsync(HttpMethod.Delete, $"api/MeasuringPreset?measuringPresetId={preset["id"]}")).EnsureSuccessStatusCode();
        Assert.Empty(await service.GetAsync("api/MeasuringPreset"));
    }

    [Fact]
    public async Task Tools_are_measured_on_the_fields_of_their_type_preset_only()
    {
        await using var service = new ToolManagementService();
        var preset = await SavePresetAsync(service, new { Id = 0, Name = "Length", Fields = new[] { new { Id = 0, Name = "L1", Associations = Array.Empty<object>() } } });
        var field = (long)preset["fields"][0]["id"];
        var measured = await ToolTypeTests.SaveAsync(service, new { Id = 0, Name = "Measured", Kind = 2, MeasuringPresetId = (long)preset["id"], Components = Array.Empty<object>() });
        var plain = await ToolTypeTests.SaveAsync(service, new { Id = 0, Name = "Plain", Kind = 2, Components = Array.Empty<object>() });
        async Task<long> RegisterAsync(JToken type) => (long)(await service.PostAsync("api/ToolAction/Register",
            new { Name = "T", ToolTypeId = (long)type["id"], StorageLocation = new { StorageZoneId = 1 } }, withUser: true))["id"];
        var tool = await RegisterAsync(measured);

        await service.PostAsync("api/ToolMeasure", new { ToolId = tool, Fields = new[] { new { MeasuringFieldId = field, Value = 101.5 } } }, withUser: true);

        var measures = await service.PostAsync($"api/Tool/{tool}/measures/grid", new { requireTotalCount = true });
        var measure = Assert.Single(measures["data"]);
        Assert.Equal(ToolManagementService.UserId, (long)measure["userId"]);
        var value = Assert.Single(await service.GetAsync($"api/ToolMeasure/GetFields?toolMeasureId={measure["id"]}"));
        Assert.Equal("L1", (string)value["fieldName"]);
        Assert.Equal(101.5, (double)value["value"]);

        // A type without a preset, and a field of no preset of the tool's type, are refused.
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, "api/ToolMeasure",
            new { ToolId = await RegisterAsync(plain), Fields = Array.Empty<object>() }, withUser: true));
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, "api/ToolMeasure",
            new { ToolId = tool, Fields = new[] { new { MeasuringFieldId = field + 100, Value = 1.0 } } }, withUser: true));
    }
}
