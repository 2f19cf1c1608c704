using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Kpi.Tests;

public class StorageTests : IAsyncLifetime
{
    private static readonly DateTimeOffset T0 = new DateTimeOffset(DateTime.UtcNow.Date, TimeSpan.Zero).AddDays(-1).AddHours(8);

    private HostResponder host;
    private KpiService service;

    public Task InitializeAsync()
    {
        host = new HostResponder();
        host.Values[(1, "power")] = [(T0, T0.AddHours(1), 5), (T0.AddHours(1), T0.AddHours(2), 3)];
        host.Values[(2, "power")] = [(T0, T0.AddHours(2), 1)];
        host.Values[(1, "shift")] = [(T0, T0.AddHours(2), 1)];
        host.Values[(2, "shift")] = [(T0, T0.AddHours(2), 1)];
        service = new KpiService(host, new()
        {
            ["DataobjectsStorageOptions:OperationMinimalIdleTimeSec"] = "1",
            ["DataobjectsStorageOptions:OperationMaximalIdleTimeSec"] = "1"
        });
        return Task.CompletedTask;
    }

    public async Task DisposeAsync()
    {
        await service.DisposeAsync();
        await host.DisposeAsync();
    }

    [Fact]
    public async Task Service_stopped_right_after_its_start_stops_cleanly()
    {
        // The storage worker's loop starts once the default storage exists, so it has work to plan.
        Assert.Null(await Record.ExceptionAsync(() => service.DisposeAsync().AsTask()));
    }

    [Fact]
    public async Task Storages_are_kept_through_the_api_and_odata_beside_the_default_one()
    {
        var storages = await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/Storage/list"), s => s!.AsArray().Count > 0);
        Assert.Equal("Default", (string)storages![0]!["connectionString"]!);

        var created = await service.CallAsync(HttpMethod.Post, "api/Storage/create", new { name = "memory", connectionString = "memory" });
        var id = (long)created!["id"]!;
        await service.CallAsync(HttpMethod.Post, "api/Storage/update", new { id, name = "in memory", connectionString = "memory" });
        Assert.Equal("in memory", (string)(await service.CallAsync(HttpMethod.Get, $"api/Storage/{id}/get"))!["name"]!);

        var viaOData = await service.CallAsync(HttpMethod.Post, "odata/Storages", new { name = "odata", connectionString = "memory" });
        var odataId = (long)viaOData!["id"]!;
        await service.CallAsync(HttpMethod.Patch, $"odata/Storages({odataId})", new { name = "patched" });
        var listed = (await service.CallAsync(HttpMethod.Get, "odata/Storages?$orderby=id"))!["value"]!.AsArray();
        Assert.Equal(["Default", "in memory", "patched"], listed.Select(s => (string)s!["name"]!));

        await service.CallAsync(HttpMethod.Post, $"api/Storage/{id}/delete");
        await service.CallAsync(HttpMethod.Delete, $"odata/Storages({odataId})");
        Assert.Single((await service.CallAsync(HttpMethod.Get, "api/Storage/list"))!.AsArray());

        Assert.Equal(HttpStatusCode.Forbidden,
            (await service.SendAsync(HttpMethod.Post, "api/Storage/create", new { name = "x" }, KpiService.ViewKpi)).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError,
            (await service.SendAsync(HttpMethod.Post, "api/Storage/create", "{\"name\":", KpiService.ManageKpi)).StatusCode);
    }

    [Fact]
    public async Task Delete_operation_removes_the_stored_intervals_before_its_end_and_leaves_the_queue()
    {
        var storages = await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/Storage/list"), s => s!.AsArray().Count > 0);
        var storageId = (long)storages![0]!["id"]!;
        var created = await service.CallAsync(HttpMethod.Post, "api/Configuration/create",
            DerivedValueTests.RunningConfiguration("line", storageId, T0, ("b", "a * 2")));
        var configurationId = (long)created!["id"]!;
        var b = (long)created["derivedValues"]![0]!["id"]!;
        await KpiService.EventuallyAsync(() => DerivedValueTests.IntervalsAsync(service, b, 1, T0, T0.AddHours(2)),
            i => DerivedValueTests.HoursByValue(i).GetValueOrDefault(6) >= 0.999);

        var options = JsonSerializer.Serialize(new { type = "delete", end = T0.AddHours(1.5) });
        var operation = await service.CallAsync(HttpMethod.Post, "api/StorageOperation/create", new
        {
            storageId, configurationId, shouldSuspendContext = false, operationOptions = options, priority = 5
        });
        Assert.Equal(configurationId, (long)operation!["configurationId"]!);

        var queue = await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/StorageOperation/list"), q => q!.AsArray().Count == 0);
        Assert.Empty(queue!.AsArray());
        var running = await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/StorageOperation/runningOperations"),
            r => r!.AsArray().Count == 0);
        Assert.Empty(running!.AsArray());

        var left = DerivedValueTests.HoursByValue(await DerivedValueTests.IntervalsAsync(service, b, 1, T0, T0.AddHours(2)));
        Assert.Equal([6d], left.Keys);
        Assert.Equal(0.5, left[6], 3);

        // A delete up to the end of the last interval left removes that interval too.
        await service.CallAsync(HttpMethod.Post, "api/StorageOperation/create", new
        {
            storageId, configurationId, shouldSuspendContext = false, priority = 5,
            operationOptions = JsonSerializer.Serialize(new { type = "delete", end = T0.AddHours(2) })
        });
        await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/StorageOperation/list"), q => q!.AsArray().Count == 0);
        await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "api/StorageOperation/runningOperations"), r => r!.AsArray().Count == 0);
        left = DerivedValueTests.HoursByValue(await DerivedValueTests.IntervalsAsync(service, b, 1, T0, T0.AddHours(2)));
        Assert.Equal(0, left.Values.Sum(), 3);
    }
}
