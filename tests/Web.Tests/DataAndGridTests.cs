using System.Net.Http.Json;
using System.Reflection;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>
/// Lanlafen.Aldelin.Host.DORSANEX's data jobs: api/Data, the grids of api/grid, several downtimes given one reason, the work centres' monitoring
/// info, a control program's file diff, a value range's colormap and an extra field's state.
/// </summary>
[Collection(nameof(WebHost))]
public class DataAndGridTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<JToken> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body.Length == 0 ? JValue.CreateNull() : JToken.Parse(body);
    }

    private static Equipment NewWorkCenter(string name)
    {
        var site = new Site(Query.All<Enterprise>().First(), name + " site");
        return new Equipment(new DORSANEXDepartment(site, null, name + " department"), name) { AvailableToAll = true, Inherit = false };
    }

    /// <summary>A machine state record of the work centre, stored as the pipeline does.</summary>
    private static EquipmentStateRecord NewRecord(Equipment equipment, MachineStateType type, DateTimeOffset start, DateTimeOffset? end) =>
        (EquipmentStateRecord)typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
            [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
            .Invoke([equipment, type, start, end]);

    private static MultipartFormDataContent Upload(string name, string text) =>
        new() { { new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(text)), "file", name } };

    [Fact]
    public async Task A_grid_request_value_whose_type_names_a_framework_type_is_not_built_as_that_type()
    {
        var client = await host.LoggedInClientAsync();
        // The untyped search value carries a "$type" naming a type that none of the host's messages carry.
        var body = new JObject { ["Skip"] = 0, ["SearchValue"] = new JObject { ["$type"] = "System.Text.StringBuilder, System.Private.CoreLib" } };
        var response = await client.PostAsync("api/ReportTemplates", new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json"));
        Assert.False(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task The_data_api_answers_every_call_after_the_first()
    {
        var client = await host.LoggedInClientAsync();
        var version = Write(() => new ProductVersion(new ReferenceBookOfProducts { Name = "Data shaft", Code = "DT-1" }).Id);

        var types = await ReadAsync(await client.GetAsync("api/Data/getTypes"));
        Assert.Contains(types, type => type.Value<string>("TypeTitle") != null);
        Assert.Equal(types.Count(), (await ReadAsync(await client.GetAsync("api/Data/getTypes"))).Count());
        Assert.Equal(version, (await ReadAsync(await client.GetAsync($"api/Data/getObject/{version}"))).Value<long>("Id"));
    }

    [Fact]
    public async Task Each_grid_of_api_grid_lists_the_records_of_its_owner()
    {
        var client = await host.LoggedInClientAsync();
        var productVersion = Write(() => new ProductVersion(new ReferenceBookOfProducts { Name = "Grid gear", Code = "GG-1" }).Id);
        var technology = (await ReadAsync(await client.PostAsJsonAsync("api/Technology/createTechnology",
            new { Name = "Grid technology", ProductVersionId = productVersion, Description = "" }))).Value<long>();
        var version = (await ReadAsync(await client.PostAsync($"api/Technology/createTechnologyVersion/{technology}", null))).Value<long>();
        await ReadAsync(await client.PostAsync($"api/MediaFile/upload/owner/{version}", Upload("sketch.txt", "a sketch")));

        async Task<JToken[]> Records(string grid)
        {
            for (var i = 0; ; i++)
            {
                var records = (await ReadAsync(await client.PostAsJsonAsync($"api/grid/getRecords/{grid}", new { Parameters = version, RequireTotalCount = true })))["Data"]!.ToArray();
                // History rows are written after the transaction that made the change.
                if (records.Length > 0 || i == 50)
                    return records;
                await Task.Delay(100);
            }
        }

        Assert.NotEmpty(await Records("History"));
        Assert.NotEmpty(await Records("HistoryChildren"));
        Assert.Equal("sketch.txt", Assert.Single(await Records("MediaFiles")).Value<string>("FileNameOverride"));
        Assert.Equal("sketch.txt", Assert.Single(await Records("TechnologyMediaFiles")).Value<string>("FileNameOverride"));
    }

    [Fact]
    public async Task Several_downtimes_are_given_one_reason_and_comment()
    {
        var client = await host.LoggedInClientAsync();
        var at = DateTimeOffset.Now.AddHours(-3);
        var (workCenter, records, segments, reason, staff) = Write(() =>
        {
            var equipment = NewWorkCenter("Batch lathe");
            var user = Query.All<User>().Single(x => x.Name == WebHost.Login);
            var defaultReason = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Default);
            var first = NewRecord(equipment, MachineStateType.SwitchedOn, at, at.AddHours(1));
            var second = NewRecord(equipment, MachineStateType.SwitchedOn, at.AddHours(2), at.AddHours(2.5));
            var segments = new[] { first, second }.Select(r => new DowntimeReason(new DowntimeInfo(r), r.StartDate, r.EndDate, defaultReason, user).Id).ToArray();
            var maintenance = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Maintenance);
            return (equipment.Id, new[] { first.Id, second.Id }, segments, maintenance.Id, Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login).Id);
        });
        await ReadAsync(await client.PostAsJsonAsync("api/EnterpriseStructManagement/createEquipmentStaff",
            new[] { new { StaffId = staff, EquipmentId = workCenter, StaffType = EquipmentStaffRole.Foreman, Order = 1 } }));

        await ReadAsync(await client.PostAsJsonAsync("api/Downtimes/setMultipleDowntimeReason", new[]
        {
            new
            {
                IdTuples = records.Zip(segments, (record, segment) => new { RecordId = record, DowntimeReasonId = segment }),
                ReferenceBookReasonsOfDowntimeId = reason, WorkcenterId = workCenter, OperatorComment = "Coolant pump"
            }
        }));

        foreach (var record in records)
        {
            var stored = (await ReadAsync(await client.GetAsync($"api/DowntimeReason/getFullDowntimeInfo/{record}")))["Reasons"]!.Single();
            Assert.Equal((reason, "Coolant pump"), (stored.Value<long>("ReasonId"), stored.Value<string>("OperatorComment")));
        }
    }

    [Fact]
    public async Task The_monitoring_info_gives_each_work_centre_with_its_current_state()
    {
        var client = await host.LoggedInClientAsync();
        var (running, idle) = Write(() =>
        {
            var first = NewWorkCenter("Monitored lathe");
            var second = NewWorkCenter("Monitored mill");
            NewRecord(first, MachineStateType.Production, DateTimeOffset.Now.AddMinutes(-10), null);
            return (first.Id, second.Id);
        });

        var info = await ReadAsync(await client.PostAsJsonAsync("api/Dashboard/getWorkCenterMonitoringInfo", new[] { running, idle }));

        var states = info.ToDictionary(x => x["WorkCenterInfo"]!.Value<long>("Id"), x => (MachineStateType)x.Value<int>("MachineStateType"));
        Assert.Equal(2, states.Count);
        Assert.Equal(MachineStateType.Production, states[running]);
    }

    [Fact]
    public async Task The_diff_of_a_control_programs_file_change_gives_the_new_files_text()
    {
        var client = await host.LoggedInClientAsync();
        var (type, processing) = Write(() => (Query.All<ReferenceBookOfControlProgramType>().First().Id, Query.All<ReferenceBookOfControlProgramProcessingType>().First().Id));
        var program = (await ReadAsync(await client.PostAsJsonAsync("api/ControlProgram/create",
            new { Name = "O4711", ProgramTypeId = type, ProcessingTypeId = processing }))).Value<long>("Id");
        var version = (await ReadAsync(await client.GetAsync($"api/ControlProgram/{program}/versions")))["Items"]!.First().Value<long>("Id");
        await ReadAsync(await client.PostAsync($"api/ControlProgramVersion/{version}/upload", Upload("O4711.nc", "G0 X1\n")));
        await ReadAsync(await client.PostAsync($"api/ControlProgramVersion/{version}/upload", Upload("O4711.nc", "G0 X2\n")));

        // The second upload's change: a file replaced (the first one's had no file before it).
        JToken change = null;
        for (var i = 0; i < 50 && change == null; i++, await Task.Delay(100))
            change = (await ReadAsync(await client.PostAsJsonAsync("api/grid/getRecords/History", new { Parameters = version })))["Data"]!
                .FirstOrDefault(x => x.Value<string>("FieldName") == "File" && x.Value<string>("OldValue") is { Length: > 0 });
        Assert.NotNull(change);

        var diff = await ReadAsync(await client.GetAsync($"api/ProgramDiff/diffControlProgramVersion?historyItemId={change.Value<long>("Id")}"));
        // The file it replaced is removed with the change; the diff gives the new file's text.
        Assert.Equal("G0 X2\n", diff.Value<string>("ModifiedValue"));
    }

    [Fact]
    public async Task A_value_ranges_colormap_is_read_back()
    {
        var client = await host.LoggedInClientAsync();
        var colormap = new JObject
        {
            ["colors"] = new JArray("#FF0000", "#00FF00"),
            ["boundaries"] = new JArray(new JObject { ["value"] = 0, ["include"] = "left" }, new JObject { ["value"] = 50, ["include"] = "right" })
        };
        var body = new JObject { ["Name"] = "Coolant pressure", ["Min"] = 0, ["Max"] = 100, ["Colormap"] = colormap };
        var created = await ReadAsync(await client.PostAsync("api/ValueRange/create", new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json")));

        var read = await ReadAsync(await client.GetAsync($"api/ValueRange/{created.Value<long>("Id")}/get"));
        Assert.Equal(["#FF0000", "#00FF00"], read["Colormap"]!["colors"]!.Values<string>());
        Assert.Equal([(0d, "left"), (50d, "right")], read["Colormap"]!["boundaries"]!.Select(x => (x.Value<double>("value"), x.Value<string>("include"))));
    }

    [Fact]
    public async Task A_new_extra_field_is_added_once_it_awaits_addition()
    {
        var client = await host.LoggedInClientAsync();
        object Field(long id, ExtraFieldState state) =>
            new { Id = id, Name = "Torque", Caption = "Torque", OwnerType = ExtraFieldOwnerType.ValueRange, Type = ExtraFieldType.Decimal, State = state };
        await ReadAsync(await client.PostAsJsonAsync("api/ExtraFields", Field(0, ExtraFieldState.NotAssign)));
        var id = (await ReadAsync(await client.GetAsync("api/ExtraFields"))).Single(x => x.Value<string>("Name") == "Torque").Value<long>("Id");
        async Task<ExtraFieldState> State() => (ExtraFieldState)(await ReadAsync(await client.GetAsync($"api/ExtraFields/{id}"))).Value<int>("State");
        Assert.Equal(ExtraFieldState.Disabled, await State());

        // A disabled field is not added straight away: it awaits addition first.
        Assert.False((await client.PutAsJsonAsync("api/ExtraFields", Field(id, ExtraFieldState.Added))).IsSuccessStatusCode);
        Assert.Equal(ExtraFieldState.Disabled, await State());
        await ReadAsync(await client.PostAsync($"api/ExtraFields/{id}/awaitForAddition", null));
        Assert.Equal(ExtraFieldState.Disabled | ExtraFieldState.AwaitForAddition, await State());

        await ReadAsync(await client.PutAsJsonAsync("api/ExtraFields", Field(id, ExtraFieldState.Added)));
        Assert.Equal(ExtraFieldState.Added, await State());
    }
}
