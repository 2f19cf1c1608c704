using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManagement.Tests;

public class MachineDataTests
{
    private const long Machine = 5;

    /// <summary>
    /// A registered tool whose generated id "1" the machine reads from its chip (RFID), on a
    /// machine set to the SINUMERIK edge types.
    /// </summary>
    private static async Task<long> PrepareAsync(ToolManagementService service)
    {
        await service.PostAsync("api/ToolIdGeneratorFull/Save", new
        {
            Id = 0, Name = "plain", Format = "{ident}", Ident = 1,
            DefaultRule = new { Parameters = Array.Empty<object>() },
            RootItemRules = Array.Empty<object>(), ClassItemRules = Array.Empty<object>()
        });
        var tool = await ToolActionTests.RegisterAsync(service);
        (await service.SendAsync(HttpMethod.Put, "api/EquipmentToolData", new { EquipmentId = Machine, ToolEdgeTypesPresetId = await service.PresetIdAsync("ToolEdgeTypesPreset", "SINUMERIK default"), ToolIdStrategy = 1 })).EnsureSuccessStatusCode();
        return (long)tool["id"];
    }

    private static object Place(DateTimeOffset time, double remaining, double l1) => new
    {
        EquipmentIds = new[] { Machine },
        TimeStamp = time,
        MagazineNumber = 1,
        PlaceNumber = 2,
        ToolNumber = 7,
        ToolIdent = "1",
        State = 3,
        Edges = new[]
        {
            new
            {
                Number = 1,
                Type = 121,
                Monitoring = new[] { new { Type = 1, PreWarning = 5.0, Remaining = remaining, Desired = 100.0 } },
                Parameters = $"{{\"L1\": {l1}, \"R1\": 4.0}}"
            }
        }
    };

    [Fact]
    public async Task Magazine_events_record_the_places_their_tools_states_edge_lives_and_parameters()
    {
        await using var service = new ToolManagementService();
        var toolId = await PrepareAsync(service);
        var start = DateTimeOffset.Now.AddHours(-1);

        await service.PostAsync("api/ToolMachineData/PostMagazineEvent", new { Places = new[] { Place(start, 50, 100.5) } });
        await service.PostAsync("api/ToolMachineData/PostMagazinePlaceEvent", Place(start.AddMinutes(10), 40, 100.25));

        var record = Assert.Single(await service.GetAsync($"api/MagazineInfo/getMagazineInfo/{Machine}/1"));
        Assert.Equal(2, (int)record["placeNumber"]);
        Assert.Equal(toolId, (long)record["toolInstanceId"]);
        Assert.Equal(Machine, (long)record["workCenterId"]);
        var records = new[] { (long)record["id"] };

        Assert.Equal(3, (int)Assert.Single(await service.PostAsync("api/MagazineInfo/getMagazineToolParams", records))["state"]);
        Assert.Equal(40, (double)Assert.Single(await service.PostAsync("api/MagazineInfo/getMagazineToolEdgeLife", records))["remaining"]);
        var edge = Assert.Single(await service.PostAsync("api/MagazineInfo/getMagazineToolEdgeParameter", records));
        Assert.Equal(121, (long)edge["edgeType"]);
        Assert.Equal("End mill (with corner rounding)", (string)edge["edgeName"]);
        Assert.Contains("100.25", (string)edge["jsonParams"]);
        Assert.Equal(13, edge["items"].Count());
        Assert.NotEqual(0, (long)edge["iconFileId"]);

        Assert.Empty(await service.GetAsync($"api/MagazineInfo/getMagazineInfo/{Machine + 1}/1"));
        Assert.Empty(await service.PostAsync("api/MagazineInfo/getMagazineToolParams", Array.Empty<long>()));
    }

    [Fact]
    public async Task Edge_corrections_are_listed_per_reading_with_one_column_per_symbol()
    {
        await using var service = new ToolManagementService();
        var toolId = await PrepareAsync(service);
        var start = DateTimeOffset.Now.AddHours(-1);
        foreach (var (minutes, l1) in new[] { (0, 100.5), (10, 100.5), (20, 100.25) })
            await service.PostAsync("api/ToolMachineData/PostMagazinePlaceEvent", Place(start.AddMinutes(minutes), 50, l1));

        var parameters = await service.PostAsync("api/MagazineInfo/getEdgeCorrectionsParameters", new { InstanceIds = new[] { toolId } });
        Assert.Equal(JTokenType.Null, parameters["error"].Type);
        var columns = parameters["paramsInfo"].ToArray();
        Assert.Equal("L1", (string)columns[0]["name"]);
        Assert.Equal("Length 1", (string)columns[0]["title"]);
        Assert.Equal(13, columns.Length);

        var byLocation = new { EquipmentIds = new[] { Machine }, StartMoment = start.AddMinutes(-1).UtcDateTime, EndMoment = DateTime.UtcNow };
        var grid = await service.PostAsync("api/MagazineInfo/loadEdgeCorrectionsData", new { requireTotalCount = true, CorrectionsData = new { LocationDto = byLocation } });
        Assert.Equal(2, (int)grid["totalCount"]);
        var newest = grid["data"][0];
        Assert.Equal(100.25, (double)newest["l1"]);
        Assert.Equal(4.0, (double)newest["r1"]);
        Assert.Equal(JTokenType.Null, newest["l2"].Type);
        Assert.Equal("End mill (with corner rounding)", (string)newest["edgeTypeName"]);
        Assert.Equal(toolId, (long)newest["toolInstanceId"]);

        var none = await service.PostAsync("api/MagazineInfo/getEdgeCorrectionsParameters", new { InstanceIds = new[] { toolId + 1 } });
        Assert.Empty(none["paramsInfo"]);
        Assert.NotEqual(JTokenType.Null, none["error"].Type);

        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, "api/MagazineInfo/getEdgeCorrectionsParameters", new { InstanceIds = Array.Empty<long>() }));
        await ToolManagementService.FailureAsync(service.SendAsync(HttpMethod.Post, "api/MagazineInfo/loadEdgeCorrectionsData",
            new { CorrectionsData = new { LocationDto = new { EquipmentIds = new[] { Machine } } } }));
    }

    [Fact]
    public async Task Active_tool_events_open_and_close_records_per_channel()
    {
        await using var service = new ToolManagementService();
        var toolId = await PrepareAsync(service);
        var start = DateTimeOffset.Now.AddHours(-1);

        await service.PostAsync("api/ToolMachineData/PostActiveToolEvent", new { EquipmentIds = new[] { Machine }, Number = 1, TimeStamp = start, TNum = 7, Ident = "1" });
        // The same tool again changes nothing; another one closes the first record.
        await service.PostAsync("api/ToolMachineData/PostActiveToolEvent", new { EquipmentIds = new[] { Machine }, Number = 1, TimeStamp = start.AddMinutes(5), TNum = 7, Ident = "1" });
        await service.PostAsync("api/ToolMachineData/PostActiveToolEvent", new { EquipmentIds = new[] { Machine }, Number = 1, TimeStamp = start.AddMinutes(10), TNum = 8, Ident = "unknown" });

        var records = (await service.PostAsync("api/ActiveToolRecord/records", new { WorkCenterId = Machine, Periods = Array.Empty<object>() })).OrderBy(x => (int)x["toolNumber"]).ToArray();
        Assert.Equal(2, records.Length);
        Assert.Equal(toolId, (long)records[0]["toolInstanceId"]);
        Assert.Equal(start.AddMinutes(10), (DateTimeOffset)records[0]["endDate"]);
        Assert.Equal(JTokenType.Null, records[1]["toolInstanceId"].Type);
        Assert.Equal(JTokenType.Null, records[1]["endDate"].Type);

        var early = await service.PostAsync("api/ActiveToolRecord/records", new { WorkCenterId = Machine, Periods = new[] { new { Start = start.AddMinutes(1), End = start.AddMinutes(2) } } });
        Assert.Equal(7, (int)Assert.Single(early)["toolNumber"]);
        Assert.Equal(8, (int)(await service.GetAsync($"api/ActiveToolRecord/{records[1]["id"]}"))["toolNumber"]);
        Assert.Equal(2, (int)(await service.PostAsync("api/ActiveToolRecord/grid", new { requireTotalCount = true }))["totalCount"]);
    }

    [Fact]
    public async Task Equipment_tool_data_defaults_until_it_is_stored()
    {
        await using var service = new ToolManagementService();

        var unset = await service.GetAsync($"api/EquipmentToolData/{Machine}");
        Assert.Equal(3, (int)unset["toolIdStrategy"]);
        Assert.Equal(0, (long)unset["id"]);

        var presetId = await service.PresetIdAsync("ToolEdgeTypesPreset", "SINUMERIK default");
        (await service.SendAsync(HttpMethod.Put, "api/EquipmentToolData", new { EquipmentId = Machine, ToolEdgeTypesPresetId = presetId, ToolIdStrategy = 2, ToolIdPrefix = "T-" })).EnsureSuccessStatusCode();
        var stored = await service.GetAsync($"api/EquipmentToolData/{Machine}");
        Assert.Equal(2, (int)stored["toolIdStrategy"]);
        Assert.Equal("T-", (string)stored["toolIdPrefix"]);
        Assert.Equal(presetId, (long)stored["toolEdgeTypesPresetId"]);
    }

    [Fact]
    public async Task A_magazine_record_keeps_its_start_and_an_unchanged_event_adds_no_readings()
    {
        await using var service = new ToolManagementService();
        await PrepareAsync(service);
        var start = DateTimeOffset.Now.AddHours(-1);

        // The first event opens the record and writes its readings, the second repeats them.
        foreach (var minutes in new[] { 0, 10 })
            await service.PostAsync("api/ToolMachineData/PostMagazinePlaceEvent", Place(start.AddMinutes(minutes), 50, 100.5));

        var record = Assert.Single(await service.GetAsync($"api/MagazineInfo/getMagazineInfo/{Machine}/1"));
        Assert.Equal(start, (DateTimeOffset)record["startDate"]);
        var life = Assert.Single(await service.PostAsync("api/MagazineInfo/getMagazineToolEdgeLife", new[] { (long)record["id"] }));
        Assert.Equal(start, (DateTimeOffset)life["timestamp"]);
        var byLocation = new { EquipmentIds = new[] { Machine }, StartMoment = start.AddMinutes(-1).UtcDateTime, EndMoment = DateTime.UtcNow };
        var readings = await service.PostAsync("api/MagazineInfo/loadEdgeCorrectionsData", new { requireTotalCount = true, CorrectionsData = new { LocationDto = byLocation } });
        Assert.Equal(1, (int)readings["totalCount"]);
    }

    [Fact]
    public void Edge_correction_rows_of_alike_named_columns_of_other_types_get_a_type_of_their_own()
    {
        // One reading's symbol typed Int32, another's typed Double: both columns are nullable.
        var whole = DORSANEX.ToolManagement.Core.Models.D2OConverterFactory.GetConverter(new() { ["EdgeNumber"] = typeof(int), ["DT1"] = typeof(int?) });
        var fractional = DORSANEX.ToolManagement.Core.Models.D2OConverterFactory.GetConverter(new() { ["EdgeNumber"] = typeof(int), ["DT1"] = typeof(double?) });

        var row = fractional.Convert(new() { ["EdgeNumber"] = 1, ["DT1"] = (double?)0.25 });
        Assert.Equal(0.25, fractional.ObjType.GetProperty("DT1")!.GetValue(row));
        Assert.NotEqual(whole.ObjType, fractional.ObjType);
    }
}
