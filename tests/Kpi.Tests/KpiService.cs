using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

// The services start one at a time: on a fresh machine the first start writes the persisted
// settings file, which a start beside it would read half written.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Kpi.Tests;

/// <summary>
/// The KPI service as its Program starts it, in process, with an in-memory database, its host API at
/// the given responder, and the settings a test adds.
/// </summary>
public sealed class KpiService : IAsyncDisposable
{
    public const string ManageKpi = "08871044-F6F3-4BF7-AF85-EB02DA2D76BA";
    public const string ViewKpi = "FE8E0B7E-A73A-4AE9-B3B8-09C2A8D3C825";

    private readonly WebApplicationFactory<DORSANEX.Kpi.Program> factory;

    public HttpClient Client { get; }

    public KpiService(HostResponder host, Dictionary<string, string> settings = null)
    {
        var all = new Dictionary<string, string>
        {
            ["DatabaseConnection:Provider"] = "memory",
            ["DatabaseConnection:ConnectionString"] = "kpi",
            ["HostApiAddress"] = host.Address,
        };
        foreach (var setting in settings ?? [])
            all[setting.Key] = setting.Value;
        factory = new WebApplicationFactory<DORSANEX.Kpi.Program>().WithWebHostBuilder(builder =>
        {
            builder.UseEnvironment("Production");
            builder.ConfigureAppConfiguration(config => config.AddInMemoryCollection(all));
        });
        Client = factory.CreateClient();
    }

    public IServiceProvider Services => factory.Services;

    /// <summary>
    /// A token as the gateway issues it to microservices, carrying the given permissions.
    /// </summary>
    public static string Token(params string[] permissions) => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Issuer = "DORSANEX gateway",
        Audience = "Any DORSANEX microservice",
        Subject = new ClaimsIdentity(permissions.Select(p => new Claim(p, "true"))),
        SigningCredentials = new SigningCredentials(JsonWebTokenSigningKey.Key, SecurityAlgorithms.HmacSha256)
    });

    public Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, object body = null, params string[] permissions)
    {
        var request = new HttpRequestMessage(method, url);
        if (permissions.Length > 0)
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token(permissions));
        if (body != null)
            request.Content = new StringContent(body as string ?? JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
        return Client.SendAsync(request);
    }

    /// <summary>
    /// Sends with both KPI permissions and reads a successful answer as JSON.
    /// </summary>
    public async Task<JsonNode> CallAsync(HttpMethod method, string url, object body = null)
    {
        var response = await SendAsync(method, url, body, ManageKpi, ViewKpi);
        var text = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"{method} {url}: {(int)response.StatusCode} {text}");
        return text.Length == 0 ? null : JsonNode.Parse(text);
    }

    /// <summary>
    /// Polls until the check holds, for work the service does in the background.
    /// </summary>
    public static async Task<T> EventuallyAsync<T>(Func<Task<T>> read, Func<T, bool> done, int seconds = 60)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (true)
        {
            T value = default;
            try
            {
                value = await read();
                if (done(value))
                    return value;
            }
            catch (HttpRequestException) when (DateTime.UtcNow < deadline)
            {
            }
            if (DateTime.UtcNow > deadline)
                return value;
            await Task.Delay(250);
        }
    }

    public async ValueTask DisposeAsync()
    {
        Client.Dispose();
        await factory.DisposeAsync();
    }
}
