using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>
/// Removing an entity that lists or references shared ones (users, groups, work centres) removes the links, not
/// what they point at.
/// </summary>
[Collection(nameof(WebHost))]
public class RemovalRuleTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<string> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public async Task A_removed_dashboard_grid_profile_or_group_leaves_its_user()
    {
        var client = await host.LoggedInClientAsync();
        var widgets = new[] { new { X = 0, Y = 0, Width = 2, Height = 2, Options = "{}", Name = "Clock" } };
        var dashboard = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Dashboard/saveDashboard", new { Name = "Mine", Options = "{}", Widgets = widgets })));
        // Saving it again replaces its widgets.
        await ReadAsync(await client.PostAsJsonAsync("api/Dashboard/saveDashboard", new { Id = dashboard.Value<long>("Id"), Name = "Mine", Options = "{}", Widgets = widgets }));
        await ReadAsync(await client.PostAsJsonAsync("api/Dashboard/removeDashboard", dashboard.Value<long>("Id")));
        Assert.DoesNotContain(JArray.Parse(await ReadAsync(await client.GetAsync("api/Dashboard/getDashboards"))), x => x.Value<long>("Id") == dashboard.Value<long>("Id"));

        var profile = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/GridProfile/create", new { GridKey = "removal-rule", Name = "Mine", Data = "{}" })));
        await ReadAsync(await client.PostAsync($"api/GridProfile/{profile.Value<long>("Id")}/delete", null));
        Assert.Equal("[]", await ReadAsync(await client.GetAsync("api/GridProfile/removal-rule/list")));

        var group = await ReadAsync(await client.PostAsJsonAsync("api/Group/create", new { Name = "Removed group", Description = "" }));
        var user = JObject.Parse(await ReadAsync(await client.GetAsync("api/Security/getCurrentUser"))).Value<long>("Id");
        await ReadAsync(await client.PostAsJsonAsync($"api/User/{user}/saveMemberships", new { Added = new[] { long.Parse(group) }, Removed = Array.Empty<long>() }));
        await ReadAsync(await client.PostAsync($"api/Group/{group}/delete", null));

        // The user signs in again.
        await host.LoggedInClientAsync();
    }

    [Fact]
    public async Task The_record_cleaning_leaves_the_work_centre_of_the_records_it_removes()
    {
        var client = await host.LoggedInClientAsync();
        const string api = "api/EnterpriseStructManagement/";
        async Task<long> CreateAsync(string route, object body) =>
            JObject.Parse(await ReadAsync(await client.PostAsJsonAsync(api + route, body))).Value<long>("Id");
        var enterprise = Write(() => Query.All<Enterprise>().First().Id);
        var site = await CreateAsync("createSite", new
        {
            EnterpriseId = enterprise, Name = "Cleaned site", Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        });
        var department = await CreateAsync("createDepartment", new { Name = "Cleaned department", Description = "", SiteId = site });
        var equipment = await CreateAsync("createEquipment", new { DepartmentId = department, Name = "Cleaned lathe", Model = "C-1" });
        // A production confirmation older than the cleaning's 100 days, as the server-event pipeline stores it.
        var record = Write(() =>
            new ProductionConfirmRecord(Query.Single<Equipment>(equipment), 1, DateTimeOffset.Now.AddDays(-200), 5, TimeSpan.FromMinutes(5),
                ReleaseCountingType.ByCounter, 5, 0, 0).Id);

        var settings = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Clear/grid", new { Skip = 0, Take = 100 })));
        // The grid names each setting by its title (here the key: the tree holds no translation of it).
        var setting = settings["Data"]!.Single(x => x.Value<string>("EntityName") == "title_productionConfirmRecord").Value<long>("Id");
        await ReadAsync(await client.GetAsync($"api/Clear/{setting}/clear"));

        // The cleaning runs in the background.
        for (var i = 0; i < 100 && Write(() => Query.SingleOrDefault<ProductionConfirmRecord>(record) != null); i++)
            await Task.Delay(100);
        Assert.Null(Write(() => Query.SingleOrDefault<ProductionConfirmRecord>(record)));
        Assert.Equal("Cleaned lathe", JObject.Parse(await ReadAsync(await client.GetAsync(api + $"getEquipment/{equipment}"))).Value<string>("Name"));
    }

    [Fact]
    public async Task A_removed_work_centre_takes_its_vnc_connection_and_vnc_users_along()
    {
        var client = await host.LoggedInClientAsync();
        const string api = "api/EnterpriseStructManagement/";
        async Task<long> CreateAsync(string route, object body) =>
            JObject.Parse(await ReadAsync(await client.PostAsJsonAsync(api + route, body))).Value<long>("Id");
        var enterprise = Write(() => Query.All<Enterprise>().First().Id);
        var site = await CreateAsync("createSite", new
        {
            EnterpriseId = enterprise, Name = "Remote site", Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        });
        var department = await CreateAsync("createDepartment", new { Name = "Remote department", Description = "", SiteId = site });
        var equipment = await CreateAsync("createEquipment", new { DepartmentId = department, Name = "Remote lathe", Model = "R-1" });
        await ReadAsync(await client.PutAsJsonAsync($"api/vnc/connection/{equipment}",
            new { EquipmentId = equipment, Host = "10.0.0.5", Port = 5900, ViewPassword = "view", ControlPassword = "control", Proxy = "" }));
        var user = JObject.Parse(await ReadAsync(await client.GetAsync("api/Security/getCurrentUser"))).Value<long>("Id");
        await ReadAsync(await client.PostAsJsonAsync($"api/vnc/addVncUsersToEquipment/{equipment}", new[] { user }));
        var (connection, vncUser) = Write(() =>
            (Query.All<VncConnectionInfo>().Single(x => x.Equipment.Id == equipment).Id, Query.All<VncStaff>().Single(x => x.Equipment.Id == equipment).Id));

        await ReadAsync(await client.PostAsync(api + $"removeEquipment/{equipment}", null));
        Write(() =>
        {
            Assert.Null(Query.SingleOrDefault<Equipment>(equipment));
            Assert.Null(Query.SingleOrDefault<VncConnectionInfo>(connection));
            Assert.Null(Query.SingleOrDefault<VncStaff>(vncUser));
            return 0;
        });
    }

    [Fact]
    public async Task A_removed_shift_target_takes_its_items_along()
    {
        var client = await host.LoggedInClientAsync();
        const string api = "api/EnterpriseStructManagement/";
        async Task<long> CreateAsync(string route, object body) =>
            JObject.Parse(await ReadAsync(await client.PostAsJsonAsync(api + route, body))).Value<long>("Id");
        var enterprise = Write(() => Query.All<Enterprise>().First().Id);
        var site = await CreateAsync("createSite", new
        {
            EnterpriseId = enterprise, Name = "Planned site", Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        });
        var department = await CreateAsync("createDepartment", new { Name = "Planned department", Description = "", SiteId = site });
        var equipment = await CreateAsync("createEquipment", new { DepartmentId = department, Name = "Planned lathe", Model = "P-1" });
        var start = DateTimeOffset.Now.AddHours(1);
        var job = long.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", new
        {
            Name = "SERVICE-2", ProductionType = ProductionType.Maintenance, EquipmentId = equipment, StartDate = start, EndDate = start.AddHours(2),
            MaintenanceJobData = new { Type = MaintenanceType.Planned, Cause = "Oil change" }
        })));
        var user = JObject.Parse(await ReadAsync(await client.GetAsync("api/Security/getCurrentUser"))).Value<long>("Id");
        var target = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ShiftTarget/save", new
        {
            StartDate = start, EndDate = start.AddHours(8), UserId = user,
            Items = new[] { new { JobId = job, Start = start, End = start.AddHours(2), Quantity = 3m } }
        })));
        var item = target["Items"]!.Single().Value<long>("Id");

        await ReadAsync(await client.DeleteAsync($"api/ShiftTarget?shiftDailyPlanId={target.Value<long>("Id")}"));
        Assert.Null(Write(() => Query.SingleOrDefault<ShiftTarget>(target.Value<long>("Id"))));
        Assert.Null(Write(() => Query.SingleOrDefault<ShiftTargetItem>(item)));
    }

    [Fact]
    public async Task A_removed_control_program_takes_its_history_along()
    {
        var client = await host.LoggedInClientAsync();
        var (type, processing) = Write(() => (Query.All<ReferenceBookOfControlProgramType>().First().Id, Query.All<ReferenceBookOfControlProgramProcessingType>().First().Id));
        var program = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ControlProgram/create",
            new { Name = "O4712", ProgramTypeId = type, ProcessingTypeId = processing }))).Value<long>("Id");
        // History rows are written after the transaction that made the change.
        long[] history = [];
        for (var i = 0; i < 50 && history.Length == 0; i++, await Task.Delay(100))
            history = Write(() => Query.All<HistoryItem>().Where(x => x.Owner.Id == program).Select(x => x.Id).ToArray());
        Assert.NotEmpty(history);

        await ReadAsync(await client.PostAsync($"api/ControlProgram/{program}/delete", null));
        Assert.Empty(Write(() => Query.All<HistoryItem>().Where(x => history.Contains(x.Id)).Select(x => x.Id).ToArray()));
    }
}
