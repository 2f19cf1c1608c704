using System.Net.Http.Json;
using Lanlafen.DORSANEX.Host.Contracts;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>A work order's operations through api/WorkOrderItem.</summary>
[Collection(nameof(WebHost))]
public class WorkOrderItemTests(WebHost host)
{
    private static async Task<string> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public async Task Work_order_items_posted_to_bulk_delete_are_deleted()
    {
        var client = await host.LoggedInClientAsync();
        var product = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Product/create", new { Name = "Bulk flange", Code = "BF-1" }))).Value<long>("Id");
        var version = JObject.Parse(await ReadAsync(await client.PostAsync($"api/Product/{product}/addVersion", null))).Value<long>("Id");
        var order = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/WorkOrder/create", new { Name = "WO-B", ProductVersionId = version, Quantity = 4m }))).Value<long>("Id");
        async Task<long> Job(string name) => long.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create",
            new { Name = name, ProductionType = ProductionType.Production, ProductionJobData = new { ProductVersionId = version, Quantity = 2m } })));
        var items = JArray.Parse(await ReadAsync(await client.PostAsJsonAsync("api/WorkOrderItem/create", new[]
        {
            new { WorkOrderId = order, JobId = await Job("JOB-B1"), Quantity = 2m },
            new { WorkOrderId = order, JobId = await Job("JOB-B2"), Quantity = 2m }
        }))).Select(x => x.Value<long>("Id")).ToArray();

        await ReadAsync(await client.PostAsJsonAsync("api/WorkOrderItem/bulkDelete", items));

        foreach (var item in items)
            Assert.False((await client.GetAsync($"api/WorkOrderItem/{item}")).IsSuccessStatusCode);
    }
}
