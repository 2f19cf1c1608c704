using System.Net.Http.Json;
using System.Reflection;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>The host's modules above Lanlafen.Aldelin.Host.DORSANEX: journals (Lanlafen.DORSANEX.Host.Journals), maintenance (Lanlafen.DORSANEX.Host.Maintenance), analytics (Lanlafen.DORSANEX.Host.Analytics).</summary>
[Collection(nameof(WebHost))]
public class ModuleTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    /// <summary>A work centre open to every user, in a new department, read by the given driver.</summary>
    private long AddWorkCenter(Guid driver, string name) => Write(() =>
    {
        var site = new Site(Query.All<Enterprise>().First(), name + " site");
        return new Equipment(new DORSANEXDepartment(site, null, name + " department"), name)
        {
            DriverIdentifier = driver, Inherit = false, AvailableToAll = true
        }.Id;
    });

    [Fact]
    public async Task A_journal_grid_shows_the_events_of_the_chosen_work_centre_in_the_period()
    {
        var client = await host.LoggedInClientAsync();
        Guid lathe = Guid.NewGuid(), mill = Guid.NewGuid();
        var latheId = AddWorkCenter(lathe, "Journal lathe");
        AddWorkCenter(mill, "Journal mill");
        var at = new DateTimeOffset(2026, 3, 2, 10, 0, 0, TimeSpan.Zero);
        Write(() =>
        {
            new MachineStateEvent(lathe, Guid.NewGuid(), at);
            new MachineStateEvent(lathe, Guid.NewGuid(), at.AddDays(-3)); // before the period
            new MachineStateEvent(mill, Guid.NewGuid(), at);               // another work centre
            return 0;
        });

        var response = await client.PostAsJsonAsync("api/Journals/journal/MachineStateEvent",
            new { ItemIds = new[] { latheId }, DateTimeFrom = at.AddHours(-1), DateTimeUntil = at.AddHours(1) });
        response.EnsureSuccessStatusCode();
        var rows = (JArray)JObject.Parse(await response.Content.ReadAsStringAsync())["Data"];

        var row = Assert.Single(rows);
        Assert.Equal(lathe, Guid.Parse(row.Value<string>("DriverIdentifier")!));
        Assert.Equal(latheId, row["WorkCenters"]!.Single().Value<long>("Id"));
    }

    [Fact]
    public async Task Journal_grids_of_a_removed_work_centre_are_empty()
    {
        var client = await host.LoggedInClientAsync();
        var drill = Guid.NewGuid();
        AddWorkCenter(drill, "Journal drill");
        var removed = AddWorkCenter(Guid.NewGuid(), "Journal removed");
        var at = new DateTimeOffset(2026, 3, 4, 10, 0, 0, TimeSpan.Zero);
        Write(() =>
        {
            Query.Single<Equipment>(removed).Remove();
            new MachineStateEvent(drill, Guid.NewGuid(), at);
            new MachineModeEvent(drill, Guid.NewGuid(), at);
            new NCProgramEvent(drill, Guid.NewGuid(), at);
            new NCSubProgramEvent(drill, Guid.NewGuid(), at);
            new MessageEvent(drill, Guid.NewGuid(), at);
            new MachineStatisticsEvent(drill, Guid.NewGuid(), at);
            return 0;
        });

        foreach (var journal in new[] { "MachineStateEvent", "MachineModeEvent", "NCProgramEvent", "NCSubProgramEvent", "MessageEvent", "MachineStatisticsEvent" })
        {
            var response = await client.PostAsJsonAsync($"api/Journals/journal/{journal}",
                new { ItemIds = new[] { removed }, DateTimeFrom = at.AddHours(-1), DateTimeUntil = at.AddHours(1) });
            Assert.True(response.IsSuccessStatusCode, journal + ": " + await response.Content.ReadAsStringAsync());
            Assert.Empty((JArray)JObject.Parse(await response.Content.ReadAsStringAsync())["Data"]!);
        }
    }

    [Fact]
    public async Task A_maintenance_rule_version_activated_applies_to_the_work_centres_of_its_profile()
    {
        var client = await host.LoggedInClientAsync();
        var press = AddWorkCenter(Guid.NewGuid(), "Maintained press");
        var other = AddWorkCenter(Guid.NewGuid(), "Unmaintained press");

        async Task<long> Create(string route, object model)
        {
            var response = await client.PostAsJsonAsync(route, model);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            return JObject.Parse(await response.Content.ReadAsStringAsync()).Value<long>("Id");
        }
        async Task<long[]> ActiveFor(long workCenter)
        {
            var response = await client.PostAsJsonAsync($"api/maintenance/rules/versions/workCenter/{workCenter}", new { });
            response.EnsureSuccessStatusCode();
            return JObject.Parse(await response.Content.ReadAsStringAsync())["Data"]!.Select(x => x.Value<long>("Id")).ToArray();
        }

        var profile = await Create("api/maintenance/profiles/create", new { Name = "Presses", Description = "", WorkCenterIds = new[] { press } });
        var rule = await Create("api/maintenance/rules/create", new { Name = "Oil change", Description = "", Type = MaintenanceRuleType.Current, Frequency = 30, ProfileId = profile });
        var version = await Create("api/maintenance/rules/versions/create", new { MaintenanceRuleId = rule, SpareParts = "filter", Materials = "oil", Personnel = "fitter", TechnologicalCard = "" });
        Assert.DoesNotContain(version, await ActiveFor(press));

        (await client.PostAsync($"api/maintenance/rules/versions/{version}/activate", null)).EnsureSuccessStatusCode();
        Assert.Contains(version, await ActiveFor(press));
        Assert.DoesNotContain(version, await ActiveFor(other));

        (await client.PostAsync($"api/maintenance/rules/versions/{version}/deactivate", null)).EnsureSuccessStatusCode();
        Assert.DoesNotContain(version, await ActiveFor(press));
    }

    [Fact]
    public async Task The_workload_report_sums_the_stored_machine_states_of_the_work_centre()
    {
        var client = await host.LoggedInClientAsync();
        var lathe = AddWorkCenter(Guid.NewGuid(), "Analysed lathe");
        var at = new DateTimeOffset(2026, 3, 3, 8, 0, 0, TimeSpan.Zero);
        // The pipeline stores machine-state periods through EquipmentStateRecord's internal constructor.
        var record = typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
            [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!;
        var department = Write(() =>
        {
            var equipment = Query.Single<Equipment>(lathe);
            record.Invoke([equipment, MachineStateType.Production, at, (DateTimeOffset?)at.AddHours(2)]);
            record.Invoke([equipment, MachineStateType.SwitchedOn, at.AddHours(2), (DateTimeOffset?)at.AddHours(3)]);
            return equipment.Department.Id;
        });

        // The report takes the work centres of the chosen departments that are among the chosen items.
        var response = await client.PostAsJsonAsync("api/Analytics/workload", new
        {
            ItemIds = new[] { lathe }, Departments = new[] { department },
            DateTimeOffsetFrom = at.AddHours(-1), DateTimeOffsetUntil = at.AddHours(3)
        });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        var result = Assert.Single(JArray.Parse(await response.Content.ReadAsStringAsync()));

        Assert.Equal(lathe, result.Value<long>("WorkCenterId"));
        var durations = result["Data"]!.ToDictionary(x => (ExtendedMachineStateType)x.Value<int>("State"), x => x.Value<double>("Duration"));
        Assert.Equal(7200d, durations[ExtendedMachineStateType.Production]);
        Assert.Equal(3600d, durations[ExtendedMachineStateType.SwitchedOn]);
        Assert.Equal(3600d, durations[ExtendedMachineStateType.Undefined]); // the hour before the first record
    }

    [Fact]
    public async Task The_downtime_classification_totals_the_stored_downtimes_of_the_work_centre_by_reason()
    {
        var client = await host.LoggedInClientAsync();
        var lathe = AddWorkCenter(Guid.NewGuid(), "Stopped lathe");
        var at = new DateTimeOffset(2026, 3, 4, 8, 0, 0, TimeSpan.Zero);
        var record = typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
            [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!;
        // The pipeline stores a downtime as a machine-state period with its info and the reason segments the operator chose.
        var (department, maintenance, breakReason) = Write(() =>
        {
            var equipment = Query.Single<Equipment>(lathe);
            var info = new DowntimeInfo((EquipmentStateRecord)record.Invoke([equipment, MachineStateType.SwitchedOn, at, (DateTimeOffset?)at.AddHours(3)]));
            var user = Query.All<User>().Single(x => x.Name == WebHost.Login);
            ReferenceBookReasonsOfDowntime Reason(SystemDefinedReasonOfDowntime kind) =>
                Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == kind);
            new DowntimeReason(info, at, at.AddHours(1), Reason(SystemDefinedReasonOfDowntime.Break), user);
            new DowntimeReason(info, at.AddHours(1), at.AddHours(1.5), Reason(SystemDefinedReasonOfDowntime.Maintenance), user);
            new DowntimeReason(info, at.AddHours(1.5), at.AddHours(2), Reason(SystemDefinedReasonOfDowntime.Break), user);
            new DowntimeReason(info, at.AddDays(-2), at.AddDays(-2).AddHours(1), Reason(SystemDefinedReasonOfDowntime.Break), user); // before the period
            return (equipment.Department.Id, Reason(SystemDefinedReasonOfDowntime.Maintenance).Id, Reason(SystemDefinedReasonOfDowntime.Break).Id);
        });

        var response = await client.PostAsJsonAsync("api/Analytics/downtimeClassification/total", new
        {
            ItemIds = new[] { lathe }, Departments = new[] { department },
            DateTimeOffsetFrom = at.AddHours(-1), DateTimeOffsetUntil = at.AddHours(3)
        });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        var rows = JArray.Parse(await response.Content.ReadAsStringAsync());

        // Longest first, one row per reason: its segments counted and their seconds summed.
        Assert.Equal([breakReason, maintenance], rows.Select(x => x["Reason"]!.Value<long>("Id")));
        Assert.Equal([2, 1], rows.Select(x => x.Value<int>("Count")));
        Assert.Equal([5400d, 1800d], rows.Select(x => x.Value<double>("Duration")));
    }

    [Fact]
    public async Task The_workload_with_downtime_reasons_gives_each_reason_its_time_and_records_within_the_state()
    {
        var client = await host.LoggedInClientAsync();
        var lathe = AddWorkCenter(Guid.NewGuid(), "Reasoned lathe");
        var at = new DateTimeOffset(2026, 3, 5, 8, 0, 0, TimeSpan.Zero);
        var record = typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
            [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!;
        var (department, breakReason) = Write(() =>
        {
            var equipment = Query.Single<Equipment>(lathe);
            var info = new DowntimeInfo((EquipmentStateRecord)record.Invoke([equipment, MachineStateType.SwitchedOn, at, (DateTimeOffset?)at.AddHours(3)]));
            var user = Query.All<User>().Single(x => x.Name == WebHost.Login);
            var reason = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Break);
            new DowntimeReason(info, at, at.AddHours(1), reason, user);
            new DowntimeReason(info, at.AddHours(1.5), at.AddHours(2), reason, user);
            return (equipment.Department.Id, reason.Id);
        });

        var response = await client.PostAsJsonAsync("api/Analytics/workloadWithDowntimeReasons", new
        {
            ItemIds = new[] { lathe }, Departments = new[] { department },
            DateTimeOffsetFrom = at.AddHours(-1), DateTimeOffsetUntil = at.AddHours(3)
        });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        var workCenter = Assert.Single(JObject.Parse(await response.Content.ReadAsStringAsync())["WorkCentersData"]!);

        Assert.Equal(lathe, workCenter.Value<long>("WorkCenterId"));
        var switchedOn = workCenter["StateData"]!.Single(x => x.Value<int>("State") == (int)MachineStateType.SwitchedOn);
        Assert.Equal(TimeSpan.FromHours(3), TimeSpan.Parse(switchedOn.Value<string>("Duration")!));
        var stat = switchedOn["ReasonStats"]![breakReason.ToString()]!;
        Assert.Equal(TimeSpan.FromHours(1.5), TimeSpan.Parse(stat.Value<string>("Duration")!));
        Assert.Equal(2, stat.Value<int>("Count"));
    }

    [Theory]
    [InlineData(FilterPeriodType.Yesterday)]
    [InlineData(FilterPeriodType.LastNDays)]
    public async Task The_dynamics_of_downtime_reasons_of_a_day_compare_it_with_the_day_before(FilterPeriodType period)
    {
        var client = await host.LoggedInClientAsync();
        var lathe = AddWorkCenter(Guid.NewGuid(), $"Compared lathe {period}");
        var day = new DateTimeOffset(2026, 3, 10, 0, 0, 0, TimeSpan.Zero);
        var record = typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
            [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!;
        // Two hours of stop on the day, one on the day before.
        var breakReason = Write(() =>
        {
            var equipment = Query.Single<Equipment>(lathe);
            var user = Query.All<User>().Single(x => x.Name == WebHost.Login);
            var reason = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Break);
            foreach (var (start, end) in new[] { (day.AddHours(-16), day.AddHours(-15)), (day.AddHours(8), day.AddHours(10)) })
                new DowntimeReason(new DowntimeInfo((EquipmentStateRecord)record.Invoke([equipment, MachineStateType.SwitchedOn, start, (DateTimeOffset?)end])), start, end, reason, user);
            return reason.Id;
        });

        var response = await client.PostAsJsonAsync("api/Analytics/dynamicsOfDowntimeReasons", new
        {
            WorkCenterIds = new[] { lathe }, DowntimeStatuses = new[] { Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus.Finished },
            From = day, To = day.AddDays(1), FilterPeriodType = period,
            DetailPeriodType = AnalyticSubperiodType.Day, BuildPreviousPeriodData = true
        });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        var durations = JArray.Parse(await response.Content.ReadAsStringAsync())
            .ToDictionary(x => x.Value<bool>("IsPreviousPeriod"), x => Assert.Single(x["Items"]!, i => i["Reason"]!.Value<long>("Id") == breakReason).Value<double>("Duration"));

        Assert.Equal(3_600_000d, durations[true]);
        Assert.Equal(7_200_000d, durations[false]);
    }
}
