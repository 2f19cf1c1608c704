using System.Text.Json;
using Xunit;

namespace Kpi.Tests;

/// <summary>
/// A configuration stored in an InfluxDB 2 storage (DORSANEX.Kpi.InfluxStorage against the stand-in): the running worker
/// writes the values there, the interval and total queries read them back, a delete operation
/// removes them.
/// </summary>
public class InfluxStorageTests : IAsyncLifetime
{
    private static readonly DateTimeOffset T0 = new DateTimeOffset(DateTime.UtcNow.Date, TimeSpan.Zero).AddDays(-1).AddHours(8);

    private InfluxServer influx;
    private HostResponder host;
    private KpiService service;

    public Task InitializeAsync()
    {
        influx = new InfluxServer();
        host = new HostResponder();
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
        influx.Dispose();
    }

    private string Connection(object credentials) =>
        "influx;" + JsonSerializer.Serialize(new Dictionary<string, string>(
            new Dictionary<string, string> { ["host"] = influx.Address, ["organization"] = "kpi", ["bucket"] = "kpiBucket" }
                .Concat(JsonSerializer.SerializeToElement(credentials).EnumerateObject().Select(p => KeyValuePair.Create(p.Name, p.Value.GetString()!)))));

    [Fact]
    public async Task Values_are_written_to_influx_and_read_back_as_intervals_and_totals_and_deleted()
    {
        var storage = await service.CallAsync(HttpMethod.Post, "api/Storage/create",
            new { name = "influx", connectionString = Connection(new { user = "kpi", password = "secret" }) });
        var storageId = (long)storage!["id"]!;
        var created = await service.CallAsync(HttpMethod.Post, "api/Configuration/create",
            DerivedValueTests.RunningConfiguration("line", storageId, T0, ("b", "a * 2")));
        var configurationId = (long)created!["id"]!;
        var b = (long)created["derivedValues"]![0]!["id"]!;
        var shift = (long)created["basicValues"]!.AsArray().Single(d => (string)d!["name"]! == "shift")!["id"]!;

        var intervals = await KpiService.EventuallyAsync(() => DerivedValueTests.IntervalsAsync(service, b, 1, T0, T0.AddHours(2)),
            i => DerivedValueTests.HoursByValue(i).GetValueOrDefault(6) >= 0.999);
        var hours = DerivedValueTests.HoursByValue(intervals);
        Assert.Equal(1, hours[10], 3);
        Assert.Equal(1, hours[6], 3);

        var totals = await KpiService.EventuallyAsync(() => DerivedValueTests.TotalsAsync(service, "GetTotalValues", b, [1, 2], T0, T0.AddHours(2)),
            t => t.Count == 2 && Math.Round((double)t[1]!["value"]!, 6) == 2);
        Assert.Equal([8d, 2d], totals.OrderBy(t => (long)t!["equipment"]!).Select(t => Math.Round((double)t!["value"]!, 6)));
        var grand = Assert.Single(await DerivedValueTests.TotalsAsync(service, "GetGrandTotalValues", b, [1, 2], T0, T0.AddHours(2)));
        Assert.Equal(5, (double)grand!["value"]!, 6);
        var tagged = Assert.Single(await DerivedValueTests.TotalsAsync(service, "GetTotalValues", b, [1], T0, T0.AddHours(2), shift));
        Assert.Equal(new Dictionary<long, double> { [1] = 10, [2] = 6 },
            tagged!["taggedValues"]!.AsArray().ToDictionary(t => (long)t!["tag"]!, t => Math.Round((double)t!["value"]!, 6)));

        await service.CallAsync(HttpMethod.Post, "api/StorageOperation/create", new
        {
            storageId, configurationId, shouldSuspendContext = false, priority = 4,
            operationOptions = JsonSerializer.Serialize(new { type = "delete", values = new[] { b }, equipment = Array.Empty<long>(), end = T0.AddHours(1.5) })
        });
        await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/StorageOperation/list"), q => q!.AsArray().Count == 0);
        var left = DerivedValueTests.HoursByValue(await DerivedValueTests.IntervalsAsync(service, b, 1, T0, T0.AddHours(2)));
        Assert.Equal([6d], left.Keys);
        Assert.Equal(0.5, left[6], 3);

        // The same kind of delete with its end given in another time zone deletes up to that instant.
        await service.CallAsync(HttpMethod.Post, "api/StorageOperation/create", new
        {
            storageId, configurationId, shouldSuspendContext = false, priority = 4,
            operationOptions = JsonSerializer.Serialize(new { type = "delete", values = new[] { b }, equipment = Array.Empty<long>(), end = T0.AddHours(1.75).ToOffset(TimeSpan.FromHours(-3)) })
        });
        await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/StorageOperation/list"), q => q!.AsArray().Count == 0);
        left = DerivedValueTests.HoursByValue(await DerivedValueTests.IntervalsAsync(service, b, 1, T0, T0.AddHours(2)));
        Assert.Equal(0.25, left[6], 3);
    }
}
