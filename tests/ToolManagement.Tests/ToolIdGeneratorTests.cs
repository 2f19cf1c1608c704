using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class ToolIdGeneratorTests
{
    private static object Constants(params string[] values) => values.Select((x, i) => new { Order = i, ConstValue = x }).ToArray();

    private static object Generator(string name, string format, object defaultParameters, object rootItemRules = null, object classItemRules = null) => new
    {
        Id = 0,
        Name = name,
        Format = format,
        Ident = 1,
        DefaultRule = new { Parameters = defaultParameters },
        RootItemRules = rootItemRules ?? Array.Empty<object>(),
        ClassItemRules = classItemRules ?? Array.Empty<object>(),
    };

    [Fact]
    public async Task Registered_tools_get_ids_from_the_first_rule_that_fits_and_the_counter()
    {
        await using var service = new ToolManagementService();
        // Drill (9) is the root item kind of the TI_DRL class the drill type's component has.
        var byKind = await service.PostAsync("api/ToolIdGeneratorFull/Save", Generator("by kind", "{0}-{ident}", Constants("T"),
            rootItemRules: new[] { new { RootItemClassType = 9, Parameters = Constants("DRL") } }));
        // A class item rule reads the shank diameter stored on the drill component.
        var byProperty = await service.PostAsync("api/ToolIdGeneratorFull/Save", Generator("by property", "D{0}/{ident}", Constants("0"),
            classItemRules: new[] { new { BSUClassCode = "TI_DRL", Parameters = new[] { new { Order = 0, ParameterType = 1, BSUPropertyCode = "71CF29862B277" } } } }));
        await service.PostAsync("api/ToolIdGeneratorFull/MakeToolIdGeneratorDefault", (long)byKind["id"]);

        var read = await service.GetAsync($"api/ToolIdGeneratorFull/{byKind["id"]}");
        Assert.Equal(9, (int)Assert.Single(read["rootItemRules"])["rootItemClassType"]);
        Assert.Equal("DRL", (string)Assert.Single(read["rootItemRules"][0]["parameters"])["constValue"]);

        var drill = await ToolTypeTests.SaveAsync(service, ToolTypeTests.DrillType("Drill", new { Property = new { Id = 0, BSU = "71CF29862B277", Value = "8" } }));
        var other = await ToolTypeTests.SaveAsync(service, new { Id = 0, Name = "Holder", Kind = 2, Components = Array.Empty<object>() });

        async Task<JToken[]> RegisterAsync(JToken type)
        {
            var tool = await service.PostAsync("api/ToolAction/Register", new { Name = "T", ToolTypeId = (long)type["id"], StorageLocation = new { StorageZoneId = 1 } }, withUser: true);
            return (await service.GetAsync($"api/Tool/{tool["id"]}/generatedIds")).ToArray();
        }

        var first = await RegisterAsync(drill);
        Assert.Equal("DRL-1", (string)first.Single(x => (bool)x["isDefault"])["value"]);
        Assert.Equal("D8/1", (string)first.Single(x => !(bool)x["isDefault"])["value"]);

        var second = await RegisterAsync(other);
        Assert.Equal("T-2", (string)second.Single(x => (bool)x["isDefault"])["value"]);
        Assert.Equal("D0/2", (string)second.Single(x => !(bool)x["isDefault"])["value"]);

        var grid = await service.PostAsync("api/ToolGeneratedId/grid", new { requireTotalCount = true });
        Assert.Equal(4, (int)grid["totalCount"]);
        Assert.Equal(3, (int)(await service.GetAsync($"api/ToolIdGenerator/{byKind["id"]}"))["ident"]);
    }

    [Fact]
    public async Task Invalid_generators_are_refused_and_the_default_one_is_not_deleted()
    {
        await using var service = new ToolManagementService();

        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, "api/ToolIdGeneratorFull/Save", Generator("no ident", "{0}", Constants("T"))));
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, "api/ToolIdGeneratorFull/Save", Generator("counts", "{0}{1}-{ident}", Constants("T"))));
        // Root item rules name a tool kind, not an item family (2, cutting items).
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, "api/ToolIdGeneratorFull/Save", Generator("family", "{0}-{ident}", Constants("T"),
            rootItemRules: new[] { new { RootItemClassType = 2, Parameters = Constants("C") } })));
        Assert.Equal(0, (int)(await service.PostAsync("api/ToolIdGenerator/grid", new { requireTotalCount = true }))["totalCount"]);

        var generator = await service.PostAsync("api/ToolIdGeneratorFull/Save", Generator("plain", "{ident}", Constants()));
        var spare = await service.PostAsync("api/ToolIdGeneratorFull/Save", Generator("spare", "S{ident}", Constants()));
        await service.PostAsync("api/ToolIdGeneratorFull/MakeToolIdGeneratorDefault", (long)generator["id"]);

        var (status, _) = await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, $"api/ToolIdGenerator/{generator["id"]}/delete"));
        Assert.Equal(400, status);
        await service.PostAsync($"api/ToolIdGenerator/{spare["id"]}/delete", null);
        var left = await service.PostAsync("api/ToolIdGenerator/grid", new { requireTotalCount = true });
        Assert.Equal((long)generator["id"], (long)Assert.Single(left["data"])["id"]);
    }

    [Fact]
    public async Task A_generator_with_parameters_drops_a_rule_and_is_deleted()
    {
        await using var service = new ToolManagementService();
        var saved = await service.PostAsync("api/ToolIdGeneratorFull/Save", Generator("two rules", "{0}-{ident}", Constants("T"),
            rootItemRules: new[] { new { RootItemClassType = 9, Parameters = Constants("DRL") } }));

        saved["rootItemRules"] = new JArray();
        var changed = await service.PostAsync("api/ToolIdGeneratorFull/Save", saved);
        Assert.Empty(changed["rootItemRules"]);
        Assert.Equal("T", (string)Assert.Single(changed["defaultRule"]["parameters"])["constValue"]);

        await service.PostAsync($"api/ToolIdGenerator/{saved["id"]}/delete", null);
        Assert.Equal(0, (int)(await service.PostAsync("api/ToolIdGenerator/grid", new { requireTotalCount = true }))["totalCount"]);
    }

    [Fact]
    public async Task A_class_item_rule_reads_a_component_of_a_sub_class()
    {
        await using var service = new ToolManagementService();
        // TI_TIT, the tool items' base class, declares the overall length (OAL, 71D078EB7C086) that TI_MILL inherits.
        var generator = await service.PostAsync("api/ToolIdGeneratorFull/Save", Generator("by length", "L{0}/{ident}", Constants("0"),
            classItemRules: new[] { new { BSUClassCode = "TI_TIT", Parameters = new[] { new { Order = 0, ParameterType = 1, BSUPropertyCode = "71D078EB7C086" } } } }));
        await service.PostAsync("api/ToolIdGeneratorFull/MakeToolIdGeneratorDefault", (long)generator["id"]);
        var mill = await ToolTypeTests.SaveAsync(service, new
        {
            Id = 0, Name = "Mill", Kind = 2,
            Components = new[] { new { Id = 0, Order = 1, Code = "TI_MILL", DisplayName = "Mill", Properties = new[] { new { Property = new { Id = 0, BSU = "71D078EB7C086", Value = "120" } } }, UploadedImages = Array.Empty<string>(), Images = Array.Empty<object>() } }
        });

        var tool = await service.PostAsync("api/ToolAction/Register", new { Name = "M", ToolTypeId = (long)mill["id"], StorageLocation = new { StorageZoneId = 1 } }, withUser: true);
        Assert.Equal("L120/1", (string)Assert.Single(await service.GetAsync($"api/Tool/{tool["id"]}/generatedIds"))["value"]);
    }
}
