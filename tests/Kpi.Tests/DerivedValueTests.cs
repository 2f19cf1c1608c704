using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Kpi.Tests;

/// <summary>
/// The running KpiWorker reads basic values from the host API, computes the derived values and
/// stores them; the interval and total queries read them back.
/// </summary>
public class DerivedValueTests : IAsyncLifetime
{
    private static readonly DateTimeOffset T0 = new DateTimeOffset(DateTime.UtcNow.Date, TimeSpan.Zero).AddDays(-1).AddHours(8);

    private HostResponder host;
    private KpiService service;

    public Task InitializeAsync()
    {
        host = new HostResponder();
        // Equipment 1: a = 5 for an hour, then 3; equipment 2: a = 1. The shift number tags the hours.
        host.Values[(1, "power")] = [(T0, T0.AddHours(1), 5), (T0.AddHours(1), T0.AddHours(2), 3)];
        host.Values[(2, "power")] = [(T0, T0.AddHours(2), 1)];
        host.Values[(1, "shift")] = [(T0, T0.AddHours(1), 1), (T0.AddHours(1), T0.AddHours(2), 2)];
        host.Values[(2, "shift")] = [(T0, T0.AddHours(1), 1), (T0.AddHours(1), T0.AddHours(2), 2)];
        service = new KpiService(host);
        return Task.CompletedTask;
    }

    public async Task DisposeAsync()
    {
        await service.DisposeAsync();
        await host.DisposeAsync();
    }

    internal static object RunningConfiguration(string name, long storageId, DateTimeOffset start, params (string Name, string Content)[] derived) => new
    {
        name,
        runOnStartup = true,
        isStopped = false,
        pollingInterval = "00:00:01",
        startPoint = start,
        storageId,
        equipment = new[] { new { id = 1L }, new { id = 2L } },
        basicValues = new[]
        {
            new { name = "a", save = true, pollingInterval = "00:00:01", content = "power", metadata = new { color = "red" } },
            new { name = "shift", save = true, pollingInterval = "00:00:01", content = "shift", metadata = new { color = "red" } }
        },
        derivedValues = derived.Select(d => new { name = d.Name, save = true, content = d.Content, metadata = new { color = "blue" } }).ToArray()
    };

    internal static string Period(DateTimeOffset start, DateTimeOffset end) =>
        JsonSerializer.Serialize(new { Start = start, End = end });

    internal static async Task<JsonArray> IntervalsAsync(KpiService service, long descriptionId, long equipment, DateTimeOffset start, DateTimeOffset end, string top = "")
    {
        var url = $"odata/GetIntervalsFor(descriptionId={descriptionId},equipmentId={equipment},period='{Uri.EscapeDataString(Period(start, end))}'){top}";
        return (await service.CallAsync(HttpMethod.Get, url))!["value"]!.AsArray();
    }

    internal static async Task<JsonArray> TotalsAsync(KpiService service, string action, long descriptionId, long[] equipment, DateTimeOffset start, DateTimeOffset end, long? tagId = null)
    {
        var range = JsonSerializer.Serialize(new { EquipmentIds = equipment, Periods = new[] { new { Start = start, End = end } } });
        var body = new JsonObject
        {
            ["descriptionIds"] = new JsonArray(descriptionId),
            ["aggregationRange"] = new JsonArray(range),
            ["tagId"] = tagId
        };
        return (await service.CallAsync(HttpMethod.Post, "odata/" + action, body.ToJsonString()))!["value"]!.AsArray();
    }

    /// <summary>Hours covered per value, from the intervals read back.</summary>
    internal static Dictionary<double, double> HoursByValue(JsonArray intervals) => intervals
        .GroupBy(i => (double)i!["value"]!)
        .ToDictionary(g => g.Key, g => g.Sum(i => ((DateTimeOffset)i!["end"]! - (DateTimeOffset)i["start"]!).TotalHours));

    [Fact]
    public async Task Derived_value_is_computed_from_the_host_values_and_read_back_as_intervals_and_totals()
    {
        var created = await service.CallAsync(HttpMethod.Post, "api/Configuration/create", RunningConfiguration("line", 0, T0, ("b", "a * 2")));
        var b = (long)created!["derivedValues"]![0]!["id"]!;
        var brokenConfiguration = await service.CallAsync(HttpMethod.Post, "api/Configuration/create",
            ConfigurationTests.Configuration("broken", derived: "a *"));
        var broken = (long)brokenConfiguration!["derivedValues"]![0]!["id"]!;
        var shift = (long)created["basicValues"]!.AsArray().Single(d => (string)d!["name"]! == "shift")!["id"]!;

        var intervals = await KpiService.EventuallyAsync(() => IntervalsAsync(service, b, 1, T0, T0.AddHours(2)),
            i => HoursByValue(i).GetValueOrDefault(6) >= 0.999);
        await KpiService.EventuallyAsync(() => IntervalsAsync(service, b, 2, T0, T0.AddHours(2)),
            i => HoursByValue(i).GetValueOrDefault(2) >= 1.999);
        var hours = HoursByValue(intervals);
        Assert.Equal(1, hours[10], 3);
        Assert.Equal(1, hours[6], 3);
        Assert.Single(await IntervalsAsync(service, b, 1, T0, T0.AddHours(2), "?$top=1"));
        var stored = Assert.Single((await service.CallAsync(HttpMethod.Get, $"get?descriptionId={b}&equipmentId=1"))!.AsArray());
        Assert.Equal("b", (string)stored!["name"]!);
        Assert.Equal("line", (string)(await service.CallAsync(HttpMethod.Get, $"{(long)stored["id"]!}/configuration"))!["name"]!);

        var totals = await TotalsAsync(service, "GetTotalValues", b, [1, 2], T0, T0.AddHours(2));
        Assert.Equal([8d, 2d], totals.OrderBy(t => (long)t!["equipment"]!).Select(t => Math.Round((double)t!["value"]!, 6)));

        var grand = Assert.Single(await TotalsAsync(service, "GetGrandTotalValues", b, [1, 2], T0, T0.AddHours(2)));
        Assert.Equal(5, (double)grand!["value"]!, 6);

        var tagged = Assert.Single(await TotalsAsync(service, "GetTotalValues", b, [1], T0, T0.AddHours(2), shift));
        Assert.Equal(new Dictionary<long, double> { [1] = 10, [2] = 6 },
            tagged!["taggedValues"]!.AsArray().ToDictionary(t => (long)t!["tag"]!, t => Math.Round((double)t!["value"]!, 6)));

        var failed = Assert.Single(await TotalsAsync(service, "GetTotalValues", broken, [1], T0, T0.AddHours(2)));
        Assert.NotEmpty(failed!["executionInfo"]!["exceptions"]!.AsArray());
    }
}
