using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class PresetTests
{
    [Fact]
    public async Task Default_symbol_and_edge_type_presets_are_there_with_parameters_and_pictures()
    {
        await using var service = new ToolManagementService();

        var symbolPresets = await service.GetAsync("api/ToolSymbolsPreset/GetToolSymbolsPresets");
        Assert.Equal(new[] { "HEIDENHAIN iTNC default", "HEIDENHAIN NCK default", "SINUMERIK default" }, symbolPresets.Select(x => (string)x["name"]));
        var sinumerikId = (long)symbolPresets.Single(x => (string)x["name"] == "SINUMERIK default")["id"];
        var sinumerik = await service.GetAsync($"api/ToolSymbolsPreset/GetToolSymbolsPreset?presetId={sinumerikId}");
        Assert.Contains(sinumerik["symbols"], x => (string)x["symbol"] == "WR2");

        var edgeTypePresets = await service.GetAsync("api/ToolEdgeTypesPreset/GetToolEdgeTypesPresets");
        var sinumerikTypes = Assert.Single(edgeTypePresets, x => (string)x["name"] == "SINUMERIK default");
        Assert.Equal((long)sinumerik["id"], (long)sinumerikTypes["symbolPresetId"]);
        Assert.Equal("SINUMERIK default", (string)(await service.GetAsync($"api/ToolEdgeTypesPreset/GetToolEdgeTypesPreset?presetId={sinumerikTypes["id"]}"))["name"]);

        var edgeTypes = await service.GetAsync($"api/ToolEdgeTypesPreset/GetToolEdgeParametersPresets?presetId={sinumerikTypes["id"]}");
        // End mill with corner rounding: the milling symbols and the corner radius pair, in that order.
        var endMill = Assert.Single(edgeTypes, x => (int)x["edgeType"] == 121);
        var symbols = sinumerik["symbols"].ToDictionary(x => (long)x["id"], x => (string)x["symbol"]);
        Assert.Equal(new[] { "L1", "L2", "L3", "R1", "WL1", "WL2", "WL3", "WR1", "BL1", "BL2", "BL3", "R2", "WR2" },
            endMill["parameters"].Select(x => symbols[(long)x["symbolId"]]));
        var picture = await service.Client.GetByteArrayAsync($"api/FileStorage/{endMill["icon"]["fileStorageId"]}/Content");
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, picture.Take(4));
    }

    [Fact]
    public async Task An_uploaded_icon_replaces_the_edge_type_picture()
    {
        await using var service = new ToolManagementService();
        var presetId = await service.PresetIdAsync("ToolEdgeTypesPreset", "SINUMERIK default");
        var edgeType = (await service.GetAsync($"api/ToolEdgeTypesPreset/GetToolEdgeParametersPresets?presetId={presetId}")).First();
        var icon = new byte[] { 1, 2, 3, 4, 5 };

        var form = new MultipartFormDataContent
        {
            { new StringContent(presetId.ToString()), "Id" },
            { new StringContent("SINUMERIK default"), "Name" },
            { new StringContent(JsonConvert.SerializeObject(new[] { new { Id = (long)edgeType["id"], EdgeType = (int)edgeType["edgeType"], UploadedIcon = $"{icon.Length}|mill.png" } })), "EdgeParameters" },
            { ToolManagementService.File(icon, "image/png"), "mill.png", "mill.png" },
        };
        var saved = await service.PostFormAsync("api/ToolEdgeTypesPreset/Save", form);
        Assert.Equal("SINUMERIK default", (string)saved["name"]);

        var read = (await service.GetAsync($"api/ToolEdgeTypesPreset/GetToolEdgeParametersPresets?presetId={presetId}")).First();
        Assert.Equal(icon, await service.Client.GetByteArrayAsync($"api/FileStorage/{read["icon"]["fileStorageId"]}/Content"));
    }

    [Fact]
    public async Task Presets_in_use_are_not_deleted_and_free_ones_are()
    {
        await using var service = new ToolManagementService();
        // The SINUMERIK symbols are used by the SINUMERIK edge types; HEIDENHAIN iTNC edge types by a machine.
        var itncTypes = await service.PresetIdAsync("ToolEdgeTypesPreset", "HEIDENHAIN iTNC default");
        var nckTypes = await service.PresetIdAsync("ToolEdgeTypesPreset", "HEIDENHAIN NCK default");
        var nckSymbols = await service.PresetIdAsync("ToolSymbolsPreset", "HEIDENHAIN NCK default");
        await service.SendAsync(HttpMethod.Put, "api/EquipmentToolData", new { EquipmentId = 5, ToolEdgeTypesPresetId = itncTypes, ToolIdStrategy = 1 });

        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Delete, $"api/ToolSymbolsPreset/Delete?presetId={await service.PresetIdAsync("ToolSymbolsPreset", "SINUMERIK default")}"));
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Delete, $"api/ToolEdgeTypesPreset/Delete?presetId={itncTypes}"));
        Assert.Equal(3, (await service.GetAsync("api/ToolSymbolsPreset/GetToolSymbolsPresets")).Count());
        Assert.Equal(3, (await service.GetAsync("api/ToolEdgeTypesPreset/GetToolEdgeTypesPresets")).Count());

        (await service.SendAsync(HttpMethod.Delete, $"api/ToolEdgeTypesPreset/Delete?presetId={nckTypes}")).EnsureSuccessStatusCode();
        (await service.SendAsync(HttpMethod.Delete, $"api/ToolSymbolsPreset/Delete?presetId={nckSymbols}")).EnsureSuccessStatusCode();
        Assert.DoesNotContain(await service.GetAsync("api/ToolEdgeTypesPreset/GetToolEdgeTypesPresets"), x => (long)x["id"] == nckTypes);
        Assert.DoesNotContain(await service.GetAsync("api/ToolSymbolsPreset/GetToolSymbolsPresets"), x => (long)x["id"] == nckSymbols);
        Assert.Empty(await service.GetAsync($"api/ToolSymbolsPreset/GetToolSymbols?presetId={nckSymbols}"));
    }
}
