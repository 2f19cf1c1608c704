using System.Net;
using System.Text.Json.Nodes;
using Xunit;

namespace Kpi.Tests;

/// <summary>
/// Run alone: each service in this process logs through Serilog's static logger, which a service
/// stopping in a parallel test closes, and the log messages are read here.
/// </summary>
[CollectionDefinition(nameof(ConfigurationTests), DisableParallelization = true)]
[Collection(nameof(ConfigurationTests))]
public class ConfigurationTests : IAsyncLifetime
{
    private HostResponder host;
    private KpiService service;

    public Task InitializeAsync()
    {
        host = new HostResponder();
        service = new KpiService(host);
        return Task.CompletedTask;
    }

    public async Task DisposeAsync()
    {
        await service.DisposeAsync();
        await host.DisposeAsync();
    }

    internal static object Configuration(string name, long storageId = 0, bool stopped = true, DateTimeOffset? start = null,
        string pollingInterval = "00:00:01", string derived = "a * 2") => new
    {
        name,
        runOnStartup = true,
        isStopped = stopped,
        pollingInterval,
        startPoint = start ?? new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero),
        storageId,
        equipment = new[] { new { id = 1L } },
        basicValues = new[] { new { name = "a", save = true, pollingInterval, content = "power", metadata = new { color = "red" } } },
        derivedValues = new[] { new { name = "b", save = true, content = derived, metadata = new { color = "blue" } } }
    };

    [Fact]
    public async Task Licence_check_refuses_without_a_licence()
    {
        var result = await service.CallAsync(HttpMethod.Get, "License/validate");

        Assert.Equal(2, (int)result!["status"]!);
    }

    [Fact]
    public async Task Configuration_is_created_read_updated_and_deleted_through_the_api()
    {
        var created = await service.CallAsync(HttpMethod.Post, "api/Configuration/create", Configuration("line"));
        var id = (long)created!["id"]!;

        var read = await service.CallAsync(HttpMethod.Get, $"api/Configuration/{id}/get");
        Assert.Equal("line", (string)read!["name"]!);
        Assert.Equal("a * 2", (string)read["derivedValues"]![0]!["content"]!);
        Assert.Equal("power", (string)(await service.CallAsync(HttpMethod.Get, $"api/Configuration/{id}/basicValues"))![0]!["content"]!);

        read["name"] = "line 2";
        read["derivedValues"]!.AsArray().Add(new JsonObject { ["name"] = "c", ["content"] = "a + b", ["metadata"] = new JsonObject { ["color"] = "green" } });
        await service.CallAsync(HttpMethod.Post, "api/Configuration/update", read.ToJsonString());

        var derived = (await service.CallAsync(HttpMethod.Get, $"api/Configuration/{id}/derivedValues"))!.AsArray();
        Assert.Equal(["b", "c"], derived.Select(d => (string)d!["name"]!).Order());
        Assert.Equal(["line 2"], (await service.CallAsync(HttpMethod.Get, "api/Configuration/list"))!.AsArray().Select(c => (string)c!["name"]!));

        await service.CallAsync(HttpMethod.Post, $"api/Configuration/{id}/delete");
        Assert.Empty((await service.CallAsync(HttpMethod.Get, "api/Configuration/list"))!.AsArray());
    }

    [Fact]
    public async Task Configuration_api_refuses_callers_without_the_permission_and_invalid_models()
    {
        Assert.Equal(HttpStatusCode.Unauthorized, (await service.SendAsync(HttpMethod.Get, "api/Configuration/list")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden,
            (await service.SendAsync(HttpMethod.Post, "api/Configuration/create", Configuration("x"), KpiService.ViewKpi)).StatusCode);

        var invalid = await service.SendAsync(HttpMethod.Post, "api/Configuration/create", "{\"name\":\"x\",\"pollingInterval\":\"soon\"}",
            KpiService.ManageKpi);
        Assert.Equal(HttpStatusCode.InternalServerError, invalid.StatusCode);
        Assert.Empty((await service.CallAsync(HttpMethod.Get, "api/Configuration/list"))!.AsArray());
    }

    [Fact]
    public async Task Formula_that_fails_to_parse_is_listed_in_the_log_messages()
    {
        await service.CallAsync(HttpMethod.Post, "api/Configuration/create", Configuration("unparsed", stopped: false, derived: "a * ("));

        static IEnumerable<JsonNode> Failures(JsonNode log) => log?["value"]!.AsArray()
            .Where(m => ((string)m!["message"]!).StartsWith("Error adding equipment 1 to configuration unparsed. Parsing failure")) ?? [];
        var log = await KpiService.EventuallyAsync(() => service.CallAsync(HttpMethod.Get, "odata/LogMessages"), l => Failures(l).Any());
        var failure = Assert.Single(Failures(log));
        Assert.Equal(("Error", "DORSANEX.Kpi.Runtime.Dataflow.ConfigurationRuntime"), ((string)failure["level"]!, (string)failure["logger"]!));
    }

    [Fact]
    public async Task Configuration_is_created_read_patched_and_deleted_through_odata()
    {
        var created = await service.CallAsync(HttpMethod.Post, "odata/Configurations", Configuration("odata line", pollingInterval: "PT1S"));
        var id = (long)created!["id"]!;

        var all = await service.CallAsync(HttpMethod.Get, "odata/Configurations?$filter=name eq 'odata line'");
        Assert.Equal(id, (long)all!["value"]![0]!["id"]!);

        await service.CallAsync(HttpMethod.Patch, $"odata/Configurations({id})", new { name = "patched" });
        Assert.Equal("patched", (string)(await service.CallAsync(HttpMethod.Get, $"odata/Configurations({id})"))!["name"]!);

        var summaries = await service.CallAsync(HttpMethod.Get, "api/ConfigurationSummary/list");
        Assert.Equal(1, (int)summaries![0]!["derivedValuesCount"]!);

        await service.CallAsync(HttpMethod.Delete, $"odata/Configurations({id})");
        Assert.Empty((await service.CallAsync(HttpMethod.Get, "odata/Configurations"))!["value"]!.AsArray());
    }
}
