using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

// Each service's start scans every loaded assembly's types; one test's XmlSerializer assembly being
// generated at that moment fails the scan, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ToolManagement.Tests;

/// <summary>
/// The ToolManagement program in process, started as README's command starts it (its Program, with
/// the in-memory database settings), each instance with a store of its own.
/// </summary>
public sealed class ToolManagementService : WebApplicationFactory<DORSANEX.Messenger.Api.Program>
{
    public const long UserId = 42;

    private HttpClient client;

    public HttpClient Client => client ??= CreateClient();

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("DatabaseConnection:Provider", "memory");
        builder.UseSetting("DatabaseConnection:ConnectionString", "ToolManagement");
    }

    public async Task<JToken> GetAsync(string url) => await ReadAsync(await Client.GetAsync(url));

    public async Task<JToken> PostAsync(string url, object body, bool withUser = false)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = Json(body) };
        if (withUser)
            request.Headers.Add("UserId", UserId.ToString());
        return await ReadAsync(await Client.SendAsync(request));
    }

    public async Task<JToken> PostFormAsync(string url, MultipartFormDataContent form) => await ReadAsync(await Client.PostAsync(url, form));

    /// <summary>Sends the request and returns the response, whatever its status.</summary>
    public Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, object body = null, bool withUser = false)
    {
        var request = new HttpRequestMessage(method, url) { Content = body == null ? null : Json(body) };
        if (withUser)
            request.Headers.Add("UserId", UserId.ToString());
        return Client.SendAsync(request);
    }

    /// <summary>The id of the seeded preset of that name, from the list of the "ToolSymbolsPreset" or "ToolEdgeTypesPreset" controller.</summary>
    public async Task<long> PresetIdAsync(string controller, string name) =>
        (long)(await GetAsync($"api/{controller}/Get{controller}s")).Single(x => (string)x["name"] == name)["id"];

    public static StringContent Json(object body) => new(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

    public static async Task<JToken> ReadAsync(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode}: {text}");
        return text.Length == 0 ? null : JToken.Parse(text);
    }

    /// <summary>The failure answer of the service's exception middleware.</summary>
    public static async Task<(int Status, JObject Body)> FailureAsync(Task<HttpResponseMessage> sending)
    {
        var response = await sending;
        Assert.False(response.IsSuccessStatusCode);
        return ((int)response.StatusCode, JObject.Parse(await response.Content.ReadAsStringAsync()));
    }

    public static ByteArrayContent File(byte[] data, string mediaType)
    {
        var content = new ByteArrayContent(data);
        content.Headers.ContentType = new MediaTypeHeaderValue(mediaType);
        return content;
    }
}
