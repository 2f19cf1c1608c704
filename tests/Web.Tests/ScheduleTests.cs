using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>Lanlafen.Aldelin.Host.DORSANEX's schedules area: a structural unit's own schedule through api/StructuralUnit.</summary>
[Collection(nameof(WebHost))]
public class ScheduleTests(WebHost host)
{
    private static async Task<string> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public async Task Clearing_a_period_inside_a_shift_keeps_the_parts_before_and_after_it()
    {
        var client = await host.LoggedInClientAsync();
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);
        var site = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/EnterpriseStructManagement/createSite", new
        {
            EnterpriseId = enterprise, Name = "Scheduled site", Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        }))).Value<long>("Id");
        await ReadAsync(await client.PostAsync($"api/StructuralUnit/{site}/schedule/detachFromParent", null));
        var shiftName = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ShiftName/create", new { Name = "Long day", Color = "#ff8000" }))).Value<long>("Id");
        var day = new DateTimeOffset(2030, 3, 4, 0, 0, 0, TimeSpan.Zero);
        await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{site}/schedule/save", new
        {
            Period = new { Start = day, End = day.AddDays(1) },
            Shifts = new[] { new { ShiftNameId = shiftName, Start = day.AddHours(6), End = day.AddHours(18), Breaks = Array.Empty<object>() } }
        }));

        await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{site}/schedule/clear", new { Start = day.AddHours(10), End = day.AddHours(12) }));

        var shifts = JArray.Parse(await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{site}/schedule/shifts", new { Start = day, End = day.AddDays(1) })));
        Assert.Equal([(day.AddHours(6), day.AddHours(10)), (day.AddHours(12), day.AddHours(18))],
            shifts.Select(x => (x["Start"]!.ToObject<DateTimeOffset>(), x["End"]!.ToObject<DateTimeOffset>())).OrderBy(x => x.Item1));
    }

    [Fact]
    public async Task Applying_a_template_cuts_only_the_units_own_shifts_at_the_period_edges()
    {
        var client = await host.LoggedInClientAsync();
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);
        async Task<long> SiteAsync(string name)
        {
            var id = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/EnterpriseStructManagement/createSite", new
            {
                EnterpriseId = enterprise, Name = name, Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
            }))).Value<long>("Id");
            await ReadAsync(await client.PostAsync($"api/StructuralUnit/{id}/schedule/detachFromParent", null));
            return id;
        }
        var other = await SiteAsync("Template neighbour site");
        var site = await SiteAsync("Template target site");
        var shiftName = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ShiftName/create", new { Name = "Template night", Color = "#0080ff" }))).Value<long>("Id");
        var day = new DateTimeOffset(2031, 5, 6, 0, 0, 0, TimeSpan.Zero);
        object Shift(double from, double to) => new { ShiftNameId = shiftName, Start = day.AddHours(from), End = day.AddHours(to), Breaks = Array.Empty<object>() };
        // The neighbour's shifts straddle the period start and the end of the last applied shift.
        await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{other}/schedule/save", new
        {
            Period = new { Start = day.AddHours(-2), End = day.AddHours(36) }, Shifts = new[] { Shift(-2, 21), Shift(28, 36) }
        }));
        await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{site}/schedule/save", new
        {
            Period = new { Start = day, End = day.AddDays(1) }, Shifts = new[] { Shift(2, 4) }
        }));
        var template = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ScheduleTemplate/create", new
        {
            Id = 0, Name = "Night past midnight", DaysCount = 1,
            Shifts = new[] { new { Start = TimeSpan.FromHours(20).TotalMilliseconds, End = TimeSpan.FromHours(30).TotalMilliseconds, ShiftNameId = shiftName, Breaks = Array.Empty<object>() } }
        }))).Value<long>("Id");
        var apply = new { ScheduleTemplateId = template, Period = new { Start = day, End = day.AddDays(1) } };

        var preview = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{site}/schedule/getApplyTemplateResult", apply)));
        await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{site}/schedule/applyTemplate", apply));

        Assert.Equal((day, day.AddHours(30), JTokenType.Null, JTokenType.Null), (preview["ClearPeriod"]!["Start"]!.ToObject<DateTimeOffset>(),
            preview["ClearPeriod"]!["End"]!.ToObject<DateTimeOffset>(), preview["FirstCutShift"]?.Type ?? JTokenType.Null, preview["LastCutShift"]?.Type ?? JTokenType.Null));
        var shifts = JArray.Parse(await ReadAsync(await client.PostAsJsonAsync($"api/StructuralUnit/{site}/schedule/shifts", new { Start = day, End = day.AddDays(2) })));
        Assert.Equal([(day.AddHours(20), day.AddHours(30))], shifts.Select(x => (x["Start"]!.ToObject<DateTimeOffset>(), x["End"]!.ToObject<DateTimeOffset>())));
    }

    [Fact]
    public async Task A_shift_target_item_saved_again_with_zero_quantity_is_removed()
    {
        var client = await host.LoggedInClientAsync();
        const string api = "api/EnterpriseStructManagement/";
        async Task<long> CreateAsync(string route, object body) =>
            JObject.Parse(await ReadAsync(await client.PostAsJsonAsync(api + route, body))).Value<long>("Id");
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);
        var site = await CreateAsync("createSite", new
        {
            EnterpriseId = enterprise, Name = "Target site", Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        });
        var department = await CreateAsync("createDepartment", new { Name = "Target department", Description = "", SiteId = site });
        var equipment = await CreateAsync("createEquipment", new { DepartmentId = department, Name = "Target lathe", Model = "T-1" });
        var start = DateTimeOffset.Now.AddHours(1);
        var job = long.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", new
        {
            Name = "SERVICE-1", ProductionType = ProductionType.Maintenance, EquipmentId = equipment, StartDate = start, EndDate = start.AddHours(2),
            MaintenanceJobData = new { Type = MaintenanceType.Planned, Cause = "Oil change" }
        })));
        var user = JObject.Parse(await ReadAsync(await client.GetAsync("api/Security/getCurrentUser"))).Value<long>("Id");
        object Target(long? id, long? item, decimal quantity) => new
        {
            Id = id, StartDate = start, EndDate = start.AddHours(8), UserId = user,
            Items = new[] { new { Id = item, JobId = job, Start = start, End = start.AddHours(2), Quantity = quantity } }
        };
        var saved = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ShiftTarget/save", Target(null, null, 3m))));

        var resaved = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ShiftTarget/save",
            Target(saved.Value<long>("Id"), saved["Items"]!.Single().Value<long>("Id"), 0m))));

        Assert.Empty(resaved["Items"]!);
    }
}
