using System.Net.Http.Json;
using System.Reflection;
using System.Threading.Channels;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>Downtimes and their reasons through api/DowntimeReason.</summary>
[Collection(nameof(WebHost))]
public class DowntimeTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<JToken> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return JToken.Parse(body);
    }

    /// <summary>An idle period of a new work centre, stored as the pipeline does: its record, its info and one reason segment.</summary>
    private (long Record, long Reason) AddDowntime(string name, DateTimeOffset at, Func<ReferenceBookReasonsOfDowntime> reason) => Write(() =>
    {
        var site = new Site(Query.All<Enterprise>().First(), name + " site");
        var equipment = new Equipment(new DORSANEXDepartment(site, null, name + " department"), name) { AvailableToAll = true, Inherit = false };
        var record = (EquipmentStateRecord)typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
            [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
            .Invoke([equipment, MachineStateType.SwitchedOn, at, (DateTimeOffset?)at.AddHours(1)]);
        var user = Query.All<User>().Single(x => x.Name == WebHost.Login);
        var segment = new DowntimeReason(new DowntimeInfo(record), at, at.AddHours(1), reason(), user);
        return (record.Id, segment.Id);
    });

    private static ReferenceBookReasonsOfDowntime SystemReason(SystemDefinedReasonOfDowntime kind) =>
        Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == kind);

    [Fact]
    public async Task A_downtime_reason_is_created_read_updated_and_removed_and_its_downtimes_go_back_to_the_default_reason()
    {
        var client = await host.LoggedInClientAsync();
        var reasonType = Write(() => Query.All<ReferenceBookOfDowntimeReasonType>().First().Id);

        var created = await ReadAsync(await client.PostAsJsonAsync("api/DowntimeReason/create",
            new { Name = "Waiting for crane", Color = "#12AB34", ReasonTypeId = reasonType, SortOrder = 500, AllowSetInOperator = true }));
        var id = created.Value<long>("Id");
        var read = await ReadAsync(await client.GetAsync($"api/DowntimeReason/{id}/get"));
        Assert.Equal("Waiting for crane", read.Value<string>("Name"));
        Assert.Equal(reasonType, read["ReasonType"]!.Value<long>("Id"));

        await ReadAsync(await client.PostAsJsonAsync("api/DowntimeReason/update",
            new { Id = id, Name = "Waiting for the crane", Color = "#12AB35", ReasonTypeId = reasonType, SortOrder = 500 }));
        Assert.Equal("#12AB35", (await ReadAsync(await client.GetAsync($"api/DowntimeReason/{id}/get"))).Value<string>("Color"));
        Assert.Contains(id, (await ReadAsync(await client.GetAsync("api/DowntimeReason/list"))).Select(x => x.Value<long>("Id")));

        var (_, segment) = AddDowntime("Crane bay", new DateTimeOffset(2026, 3, 5, 8, 0, 0, TimeSpan.Zero),
            () => Query.Single<ReferenceBookReasonsOfDowntime>(id));
        (await client.PostAsync($"api/DowntimeReason/{id}/delete", null)).EnsureSuccessStatusCode();

        Assert.DoesNotContain(id, (await ReadAsync(await client.GetAsync("api/DowntimeReason/list"))).Select(x => x.Value<long>("Id")));
        Assert.Equal(SystemDefinedReasonOfDowntime.Default,
            Write(() => Query.Single<DowntimeReason>(segment).Reason.SystemDefinedReasonOfDowntime));
    }

    [Fact]
    public async Task A_downtime_of_a_work_centre_is_given_a_reason_and_read_back()
    {
        var client = await host.LoggedInClientAsync();
        var at = DateTimeOffset.Now.AddHours(-2);
        var (record, _) = AddDowntime("Idle mill", at, () => SystemReason(SystemDefinedReasonOfDowntime.Default));
        var maintenance = Write(() => SystemReason(SystemDefinedReasonOfDowntime.Maintenance).Id);

        var info = await ReadAsync(await client.GetAsync($"api/DowntimeReason/getFullDowntimeInfo/{record}"));
        var reason = info["Reasons"]!.Single();
        reason["ReasonId"] = maintenance;
        reason["OperatorComment"] = "Spindle check";
        await ReadAsync(await client.PostAsync($"api/DowntimeReason/updateDowntimeInfo/{record}",
            new StringContent(info.ToString(), System.Text.Encoding.UTF8, "application/json")));

        var stored = (await ReadAsync(await client.GetAsync($"api/DowntimeReason/getFullDowntimeInfo/{record}")))["Reasons"]!.Single();
        Assert.Equal(maintenance, stored.Value<long>("ReasonId"));
        Assert.Equal("Spindle check", stored.Value<string>("OperatorComment"));
    }

    [Fact]
    public async Task A_downtime_reason_without_a_name_is_refused_and_a_predefined_one_is_not_removed()
    {
        var client = await host.LoggedInClientAsync();
        var (reasonType, defaultReason) = Write(() =>
            (Query.All<ReferenceBookOfDowntimeReasonType>().First().Id, SystemReason(SystemDefinedReasonOfDowntime.Default).Id));

        var response = await client.PostAsJsonAsync("api/DowntimeReason/create",
            new { Name = "", Color = "#12AB34", ReasonTypeId = reasonType, SortOrder = 501 });
        Assert.False(response.IsSuccessStatusCode);
        Assert.Contains("Name", await response.Content.ReadAsStringAsync());

        Assert.False((await client.PostAsync($"api/DowntimeReason/{defaultReason}/delete", null)).IsSuccessStatusCode);
        Assert.Contains(defaultReason, (await ReadAsync(await client.GetAsync("api/DowntimeReason/list"))).Select(x => x.Value<long>("Id")));
    }

    /// <summary>A downtime that starts before the asked range and ends after it counts only the range.</summary>
    [Fact]
    public async Task Downtime_statistics_clip_a_downtime_to_both_ends_of_the_range()
    {
        var client = await host.LoggedInClientAsync();
        var at = new DateTimeOffset(2026, 3, 6, 8, 0, 0, TimeSpan.Zero);
        var (record, _) = AddDowntime("Clipped mill", at, () => SystemReason(SystemDefinedReasonOfDowntime.Default));
        var (workCenter, staff) = Write(() => (Query.Single<EquipmentStateRecord>(record).Equipment.Id,
            Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login).Id));
        await ReadAsync(await client.PostAsJsonAsync("api/EnterpriseStructManagement/createEquipmentStaff",
            new[] { new { StaffId = staff, EquipmentId = workCenter, StaffType = EquipmentStaffRole.Foreman, Order = 1 } }));

        var result = await ReadAsync(await client.PostAsJsonAsync("api/Downtimes/downtimesWithStatistics", new
        {
            EquipmentStaffRole = EquipmentStaffRole.Foreman, WorkCenterIds = new[] { workCenter }, PeriodType = FilterPeriodType.CustomPeriod,
            DowntimeReasonIds = Array.Empty<long>(), DateFrom = at.AddMinutes(15), DateUntil = at.AddMinutes(45), Skip = 0, Take = 10
        }));

        Assert.Equal(at.AddMinutes(45), new DateTimeOffset(result["Downtimes"]!["Data"]!.Single().Value<DateTime>("End")));
        Assert.Equal(1800, result["Statistics"]!.Value<double>("TotalDowntimesDuration"));
    }

    /// <summary>A downtime list of work centres none of which the caller may see lists none, not every work centre's.</summary>
    [Fact]
    public async Task The_downtime_list_of_unavailable_work_centres_is_empty()
    {
        var client = await host.LoggedInClientAsync();
        var at = new DateTimeOffset(2026, 3, 7, 8, 0, 0, TimeSpan.Zero);
        AddDowntime("Visible mill", at, () => SystemReason(SystemDefinedReasonOfDowntime.Default));
        var hidden = Write(() => new Equipment(new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Hidden site"), null, "Hidden department"),
            "Hidden mill") { AvailableToAll = false, Inherit = false }.Id);

        var result = await ReadAsync(await client.PostAsJsonAsync("api/Dashboard/getEquipmentDowntimeData", new
        {
            ItemIds = new[] { hidden }, DateTimeOffsetFrom = at.AddHours(-1), DateTimeOffsetUntil = at.AddHours(2), GridOptions = new { Skip = 0, Take = 10 }
        }));

        Assert.Empty(result["Data"]!);
    }

    /// <summary>
    /// The autoclassification's loop ends on the cancellation its stop asks for: the host's stop logs no error for it.
    /// A second instance of the host's service, so the host's own one keeps running.
    /// </summary>
    [Fact]
    public void Stopping_the_downtime_autoclassification_logs_no_error()
    {
        var logger = new ErrorLogger();
        var service = ActivatorUtilities.CreateInstance<DowntimeAutoclassificationService>(host.Services, logger);
        service.Start();
        service.Stop();
        Assert.Empty(logger.Errors);
    }

    /// <summary>A work centre state closed after the autoclassification stopped fails at once instead of waiting for ever.</summary>
    [Fact]
    public async Task A_state_closed_after_the_downtime_autoclassification_stopped_is_refused()
    {
        var service = ActivatorUtilities.CreateInstance<DowntimeAutoclassificationService>(host.Services, new ErrorLogger());
        service.Start();
        service.Stop();
        await Assert.ThrowsAsync<ChannelClosedException>(() => service.HandleWorkCenterStateClosedAsync(0, DateTimeOffset.Now).WaitAsync(TimeSpan.FromSeconds(10)));
    }

    private sealed class ErrorLogger : ILogger<DowntimeAutoclassificationService>
    {
        public List<Exception> Errors { get; } = [];

        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (logLevel >= LogLevel.Error)
                Errors.Add(exception);
        }
    }
}
