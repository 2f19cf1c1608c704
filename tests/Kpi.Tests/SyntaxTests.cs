using System.Net;
using Xunit;

namespace Kpi.Tests;

public class SyntaxTests : IAsyncLifetime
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

    [Fact]
    public async Task Syntax_help_lists_functions_and_suffixes_and_orders_formulas_by_dependency()
    {
        var functions = (await service.CallAsync(HttpMethod.Get, "api/Syntax/functions"))!.AsArray();
        var kinds = functions.Select(f => ((string)f!["name"]!, (string)f["type"]!)).ToList();
        Assert.Contains(("abs", "f"), kinds);
        Assert.Contains(("avgWin", "f"), kinds);
        Assert.Equal("agg", kinds[0].Item2);

        var suffixes = (await service.CallAsync(HttpMethod.Get, "api/Syntax/getSuffixes"))!.AsArray();
        Assert.Equal(["sec", "hr", "min"], suffixes.Select(s => (string)s!["name"]!));

        var sorted = await service.CallAsync(HttpMethod.Post, "api/Syntax/toposort", new[]
        {
            new { name = "c", formula = "b + 1" },
            new { name = "b", formula = "a * 2" },
            new { name = "x", formula = "y + 1" },
            new { name = "y", formula = "x - 1" }
        });
        Assert.Equal(["a"], sorted!["independentVariables"]!.AsArray().Select(v => (string)v!));
        Assert.Equal(["b", "c"], sorted["sortedDependentVariables"]!.AsArray().Select(v => (string)v!));
        Assert.Equal(["x", "y"], sorted["cyclicDependencies"]![0]!.AsArray().Select(v => (string)v!));

        var unparsable = await service.SendAsync(HttpMethod.Post, "api/Syntax/toposort", new[] { new { name = "c", formula = "b +" } });
        Assert.Equal(HttpStatusCode.InternalServerError, unparsable.StatusCode);
    }

    [Fact]
    public async Task Log_level_change_is_logged_and_an_unknown_level_is_refused()
    {
        await service.CallAsync(HttpMethod.Post, "odata/SetLogLevel", new { logLevel = "Info" });

        var messages = (await service.CallAsync(HttpMethod.Get, "odata/LogMessages"))!["value"]!.AsArray();
        Assert.Contains(messages, m => (string)m!["message"]! == "Log level changed to Info");
        Assert.Equal(HttpStatusCode.InternalServerError,
            (await service.SendAsync(HttpMethod.Post, "odata/SetLogLevel", new { logLevel = "loud" }, KpiService.ManageKpi)).StatusCode);
    }
}
