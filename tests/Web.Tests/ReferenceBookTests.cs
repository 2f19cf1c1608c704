using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>Lanlafen.Aldelin.Host.DORSANEX's programs area through api/*: the reference book controller (products and their versions, reference book grids).</summary>
[Collection(nameof(WebHost))]
public class ReferenceBookTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<string> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public async Task A_product_version_created_and_activated_in_the_reference_book_shows_in_its_version_tree()
    {
        var client = await host.LoggedInClientAsync();
        var product = Write(() => new ReferenceBookOfProducts { Name = "Reference shaft", Code = "RB-SH-1" }.Id);

        var created = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ReferenceBook/createProductVersion", product)));
        Assert.Equal((1, "Reference shaft"), (created.Value<int>("Item1"), created.Value<string>("Item2")));
        var version = created.Value<long>("Item3");
        await ReadAsync(await client.PostAsync($"api/ReferenceBook/setProductVersionVersionStatus/{version}/{Status.Active}", null));

        var tree = JObject.Parse(await ReadAsync(await client.GetAsync($"api/ReferenceBook/getProductVersions/{product}")));
        var item = Assert.Single(tree["Items"]!);
        Assert.Equal((version, 1, (int)Status.Active), (item.Value<long>("Id"), item.Value<int>("VersionNumber"), item.Value<int>("VersionStatus")));

        // A product id of 0 names no product: the controller refuses it.
        Assert.False((await client.PostAsJsonAsync("api/ReferenceBook/createProductVersion", 0L)).IsSuccessStatusCode);
    }

    [Fact]
    public async Task A_reference_book_grid_lists_its_records_by_type_name()
    {
        var client = await host.LoggedInClientAsync();
        Write(() => new ReferenceBookOfProducts { Name = "Grid bolt", Code = "RB-GB-1" }.Id);

        var body = await ReadAsync(await client.PostAsJsonAsync("api/ReferenceBook/getReferenceBookDatas/ReferenceBookOfProducts",
            new { RequireTotalCount = true }));
        var rows = (JArray)JObject.Parse(body)["Data"]!;

        Assert.Contains(rows, row => row.Value<string>("Code") == "RB-GB-1" && row.Value<string>("Name") == "Grid bolt");
    }
}
