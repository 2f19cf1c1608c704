using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Kpi.Tests;

/// <summary>
/// Answers for the host while it isn't up, on 127.0.0.1: the basic values of api/kpi/* from the
/// series a test gives, the work-center indicators (none), the report messages it records, and a
/// page for reports to render.
/// </summary>
public sealed class HostResponder : IAsyncDisposable
{
    private readonly WebApplication app;

    /// <summary>Intervals per equipment and value name.</summary>
    public ConcurrentDictionary<(long Equipment, string Name), (DateTimeOffset Start, DateTimeOffset End, double Value)[]> Values { get; } = new();

    public ConcurrentQueue<string> Messages { get; } = new();

    public string Address { get; }

    public HostResponder()
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        app = builder.Build();
        app.MapGet("/api/kpi/basicValues/{equipment:long}/{name}", (long equipment, string name, string start, string end) =>
        {
            if (!Values.TryGetValue((equipment, name), out var series))
                return Results.NotFound();
            var from = DateTimeOffset.Parse(start, CultureInfo.InvariantCulture);
            var to = DateTimeOffset.Parse(end, CultureInfo.InvariantCulture);
            var cut = series.Where(i => i.End > from && i.Start < to)
                .Select(i => new { Start = i.Start < from ? from : i.Start, End = i.End > to ? to : i.End, i.Value });
            return Results.Text(JsonSerializer.Serialize(cut), "application/json");
        });
        app.MapPost("/api/kpi/workCenterIndicatorItems", () => Results.Text("[]", "application/json"));
        app.MapPut("/api/messages", async (HttpRequest request) =>
        {
            using var reader = new StreamReader(request.Body);
            Messages.Enqueue(await reader.ReadToEndAsync());
            return Results.Ok();
        });
        app.MapGet("/", () => Results.Content(
            "<html><body><h1>KPI by period</h1><table><tr><td>Line 1</td><td>87%</td></tr></table></body></html>", "text/html"));
        app.StartAsync().GetAwaiter().GetResult();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        Address = address.TrimEnd('/') + "/";
    }

    public ValueTask DisposeAsync() => app.DisposeAsync();
}
