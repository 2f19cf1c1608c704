using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>The host's jobs through api/*: enterprise structure, downtimes, tickets, schedules, jobs.</summary>
[Collection(nameof(WebHost))]
public class ApiTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<JObject> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return JObject.Parse(body);
    }

    [Fact]
    public async Task A_ticket_is_created_on_a_work_centre_and_read_back()
    {
        var client = await host.LoggedInClientAsync();
        var (workCenter, ticketType) = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Ticket site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Ticket department"), "Ticket press") { AvailableToAll = true, Inherit = false };
            return (equipment.Id, Query.All<TicketType>().First().Id);
        });

        (await client.PostAsJsonAsync("api/Ticket/create", new
        {
            EquipmentId = workCenter, TicketTypeId = ticketType, ExecutorId = (long?)null, DueDate = (DateTimeOffset?)null,
            ProductionHalt = true, Comment = "Coolant leak"
        })).EnsureSuccessStatusCode();
        var id = Write(() => Query.All<Ticket>().Single(x => x.Equipment.Id == workCenter).Id);

        var ticket = await ReadAsync(await client.GetAsync($"api/Ticket/{id}"));
        Assert.Equal(workCenter, ticket["WorkCenter"]!.Value<long>("Id"));
        Assert.Equal(ticketType, ticket.Value<long>("TicketTypeId"));
        Assert.True(ticket.Value<bool>("ProductionHalt"));
        Assert.Equal(WebHost.Login, ticket["Author"]!.Value<string>("DisplayName"));
    }

    [Fact]
    public async Task A_schedule_template_with_a_shift_is_created_and_read_back()
    {
        var client = await host.LoggedInClientAsync();
        var shift = (await ReadAsync(await client.PostAsJsonAsync("api/ShiftName/create", new { Name = "Morning", Color = "#ffff00" }))).Value<long>("Id");

        var id = (await ReadAsync(await client.PostAsJsonAsync("api/ScheduleTemplate/create", new
        {
            Id = 0, Name = "One shift", DaysCount = 1,
            Shifts = new[] { new { Start = 8d, End = 16d, ShiftNameId = shift, Breaks = Array.Empty<object>() } }
        }))).Value<long>("Id");

        var template = await ReadAsync(await client.GetAsync($"api/ScheduleTemplate/{id}/get"));
        Assert.Equal(("One shift", 1), (template.Value<string>("Name"), template.Value<int>("DaysCount")));
        var read = Assert.Single(template["Shifts"]!);
        Assert.Equal((8d, 16d, shift), (read.Value<double>("Start"), read.Value<double>("End"), read.Value<long>("ShiftNameId")));
        Assert.Contains(JArray.Parse(await client.GetStringAsync("api/ScheduleTemplate/list")), x => x.Value<long>("Id") == id);
    }

    [Fact]
    public async Task A_work_order_for_a_product_version_is_created_and_read_back()
    {
        var client = await host.LoggedInClientAsync();
        var version = Write(() => new ProductVersion(new ReferenceBookOfProducts { Name = "Shaft", Code = "SH-1" }).Id);

        var id = (await ReadAsync(await client.PostAsJsonAsync("api/WorkOrder/create",
            new { Name = "WO-1", ProductVersionId = version, Quantity = 5m }))).Value<long>("Id");

        var order = await ReadAsync(await client.GetAsync($"api/WorkOrder/{id}"));
        Assert.Equal(("WO-1", version, 5m, "Shaft"),
            (order.Value<string>("Name"), order.Value<long>("ProductVersionId"), order.Value<decimal>("Quantity"), order.Value<string>("ProductName")));
        Assert.Contains(JArray.Parse(await client.GetStringAsync("api/WorkOrder/list")), x => x.Value<long>("Id") == id);
    }
}
