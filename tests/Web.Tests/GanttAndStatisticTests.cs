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

/// <summary>The timeline chart (api/Gantt) and the work-centre statistic (api/Statistic).</summary>
[Collection(nameof(WebHost))]
public class GanttAndStatisticTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<JToken> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return JToken.Parse(body);
    }

    private static Equipment NewWorkCenter(string name, Guid driver)
    {
        var site = new Site(Query.All<Enterprise>().First(), name + " site");
        return new Equipment(new DORSANEXDepartment(site, null, name + " department"), name)
            { DriverIdentifier = driver, AvailableToAll = true, Inherit = false };
    }

    [Fact]
    public async Task The_gantt_summary_shows_a_work_centres_states_with_their_downtime_reasons_and_refuses_an_unknown_one()
    {
        var client = await host.LoggedInClientAsync();
        var at = DateTimeOffset.Now.AddHours(-3);
        var (workCenter, record, reason) = Write(() =>
        {
            var equipment = NewWorkCenter("Gantt lathe", Guid.NewGuid());
            var state = (EquipmentStateRecord)typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                .Invoke([equipment, MachineStateType.SwitchedOn, at, (DateTimeOffset?)at.AddHours(1)]);
            var maintenance = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Maintenance);
            _ = new DowntimeReason(new DowntimeInfo(state), at, at.AddHours(1), maintenance, Query.All<User>().Single(x => x.Name == WebHost.Login));
            return (equipment.Id, state.Id, maintenance.Id);
        });
        var periods = new[] { new { Start = at.AddHours(-1), End = at.AddHours(2) } };

        var segment = Assert.Single(await ReadAsync(await client.PostAsJsonAsync($"api/Gantt/getEquipmentSummary/{workCenter}", periods)));
        Assert.Equal(record, segment.Value<long>("Id"));
        Assert.Equal(reason, Assert.Single(segment["DowntimeInfo"]!["Reasons"]!).Value<long>("ReferenceBookReasonId"));

        var unknown = await client.PostAsJsonAsync($"api/Gantt/getEquipmentSummary/{long.MaxValue}", periods);
        Assert.False(unknown.IsSuccessStatusCode);
        Assert.Contains(nameof(EquipmentNotFoundException), await unknown.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task The_gantt_error_messages_are_the_machine_messages_of_the_work_centre_in_the_period()
    {
        var client = await host.LoggedInClientAsync();
        var at = DateTimeOffset.Now.AddHours(-3);
        var workCenter = Write(() =>
        {
            var driver = Guid.NewGuid();
            var equipment = NewWorkCenter("Gantt mill", driver);
            _ = new MessageEvent(driver, Guid.NewGuid(), at) { Type = MachineMessageType.Error, Code = "E17", Text = "Spindle overheat" };
            _ = new MessageEvent(driver, Guid.NewGuid(), at.AddDays(-2)) { Type = MachineMessageType.Alarm, Code = "A5", Text = "Door open", EndTimeStamp = at.AddDays(-2).AddMinutes(5) };
            _ = new MessageEvent(Guid.NewGuid(), Guid.NewGuid(), at) { Type = MachineMessageType.Error, Code = "E1", Text = "Other machine" };
            return equipment.Id;
        });

        var messages = await ReadAsync(await client.PostAsJsonAsync($"api/Gantt/getErrorMessages/{workCenter}",
            new[] { new { Start = at.AddHours(-1), End = at.AddHours(1) } }));

        Assert.Equal("Spindle overheat", Assert.Single(messages).Value<string>("Text"));
    }

    [Fact]
    public async Task The_gantt_job_detail_shows_the_job_with_its_run_and_suspend_periods()
    {
        var client = await host.LoggedInClientAsync();
        var (workCenter, version) = Write(() =>
        {
            var equipment = NewWorkCenter("Gantt press", Guid.NewGuid());
            return (equipment.Id, new ProductVersion(new ReferenceBookOfProducts { Name = "Bolt", Code = "BL-1" }).Id);
        });
        var start = DateTimeOffset.Now.AddHours(1);
        var created = await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", new
        {
            Name = "JOB-G", ProductionType = ProductionType.Production, EquipmentId = workCenter, StartDate = start, EndDate = start.AddHours(2),
            ProductionJobData = new { Lot = "L1", ProductVersionId = version, Quantity = 5m }
        }));
        var jobId = long.Parse(created.ToString());
        var at = DateTimeOffset.Now.AddHours(-2);
        var reason = Write(() =>
        {
            var job = Query.Single<Job>(jobId);
            var user = Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login);
            var suspendReason = Query.All<OperationRunSuspendReason>().First();
            JobRunPeriod.CreateRunning(job, at, user).Stop(at.AddMinutes(30), user);
            JobRunPeriod.CreateSuspended(job, at.AddMinutes(30), user, suspendReason, "no material");
            return suspendReason.Name;
        });

        var detail = await ReadAsync(await client.PostAsync($"api/Gantt/getJobDetail/{jobId}", null));

        Assert.Equal("JOB-G", detail.Value<string>("JobName"));
        var periods = detail["RunPeriods"]!.ToArray();
        Assert.Equal(2, periods.Length);
        Assert.Equal(JTokenType.Null, periods[0]["SuspendReason"]!.Type);
        Assert.Equal(reason, periods[1]["SuspendReason"]!.Value<string>("ReasonName"));
        Assert.Empty(detail["JobTechnologyRun"]!["OperationRuns"]!);
    }

    /// <summary>A finished run of ten minutes on an operation planned for an hour is too fast, however short the job's planned span.</summary>
    [Fact]
    public async Task The_gantt_job_detail_measures_a_runs_undertime_against_its_operation()
    {
        var client = await host.LoggedInClientAsync();
        var at = DateTimeOffset.Now.AddHours(-2);
        var jobId = Write(() =>
        {
            var user = Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login);
            var stage = new TechnologyStage(new TechnologyVersion(new Technology("Undertime technology", new ProductVersion(new ReferenceBookOfProducts { Name = "Undertime pin", Code = "UP-1" }), user), user));
            var operation = new TextTechnologyOperation("Deburr", stage) { Duration = TimeSpan.FromHours(1) };
            var job = new MaintenanceJob { Name = "JOB-U", Equipment = NewWorkCenter("Undertime lathe", Guid.NewGuid()), PlannedStart = at, PlannedEnd = at.AddMinutes(5) };
            var period = JobRunPeriod.CreateRunning(job, at, user);
            var run = new TextJobTechnologyOperationRun(job, operation, at, user, period);
            period.Stop(at.AddMinutes(10), user);
            (run.Status, run.EndTime) = (OperationStatus.Completed, at.AddMinutes(10));
            return job.Id;
        });

        var detail = await ReadAsync(await client.PostAsync($"api/Gantt/getJobDetail/{jobId}", null));

        Assert.True(Assert.Single(detail["JobTechnologyRun"]!["OperationRuns"]!).Value<bool>("TooFast"));
    }

    [Fact]
    public async Task The_statistic_counts_the_current_states_in_its_six_state_slots()
    {
        var client = await host.LoggedInClientAsync();

        var states = await ReadAsync(await client.GetAsync("api/Statistic/getCurrentState"));

        Assert.Equal(6, states.Count());
        Assert.All(states, x => Assert.True(x.Value<long>() >= 0));
    }
    [Fact]
    public async Task The_dashboard_sets_a_jobs_plan_against_its_run_time_and_refuses_downtimes_without_work_centres()
    {
        var client = await host.LoggedInClientAsync();
        var (workCenter, version) = Write(() =>
        {
            var equipment = NewWorkCenter("Dashboard lathe", Guid.NewGuid());
            return (equipment.Id, new ProductVersion(new ReferenceBookOfProducts { Name = "Nut", Code = "NT-1" }).Id);
        });
        var start = DateTimeOffset.Now.AddHours(1);
        var jobId = long.Parse((await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", new
        {
            Name = "JOB-D", ProductionType = ProductionType.Production, EquipmentId = workCenter, StartDate = start, EndDate = start.AddHours(2),
            ProductionJobData = new { Lot = "L1", ProductVersionId = version, Quantity = 7m }
        }))).ToString());
        Write(() =>
        {
            var user = Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login);
            JobRunPeriod.CreateRunning(Query.Single<Job>(jobId), start.AddHours(-2), user).Stop(start.AddHours(-2).AddMinutes(30), user);
            return 0;
        });

        var rows = await ReadAsync(await client.PostAsJsonAsync("api/Dashboard/getPlanAndActualData",
            new { ItemIds = new[] { workCenter }, DateTimeOffsetFrom = start.AddHours(-1), DateTimeOffsetUntil = start.AddHours(3) }));

        var row = Assert.Single(rows);
        Assert.Equal(7m, row.Value<decimal>("ScheduledQuantity"));
        Assert.Equal("NT-1", row["ProductionInfo"]!.Value<string>("ProductCode"));
        Assert.Equal(TimeSpan.FromMinutes(30), TimeSpan.Parse(row["StatisticData"]!.Value<string>("TotalActualTime")!));

        var refused = await client.PostAsJsonAsync("api/Dashboard/getEquipmentDowntimeData", new { ItemIds = Array.Empty<long>() });
        Assert.False(refused.IsSuccessStatusCode);
        Assert.Contains("ItemIds", await refused.Content.ReadAsStringAsync());
    }
}
