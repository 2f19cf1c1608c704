using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using DORSANEX.Audit.Startup;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace Audit.Tests;

/// <summary>
/// The audit service started as its Program starts it (SetupBuilder, SetupApplication), on a test
/// server, with an in-memory audit log and no licence installed.
/// </summary>
public sealed class AuditService : IAsyncDisposable
{
    private readonly WebApplication app;
    private readonly HttpClient client;

    private AuditService(WebApplication app)
    {
        this.app = app;
        client = app.GetTestClient();
    }

    public static async Task<AuditService> StartAsync()
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseTestServer();
        builder.SetupBuilder(["--DatabaseConnection:ConnectionUrl=memory://audit-tests"]);
        var app = builder.Build();
        app.SetupApplication();
        await app.StartAsync();
        return new AuditService(app);
    }

    /// <summary>
    /// A request as the gateway forwards it: with a token carrying the given permission.
    /// </summary>
    public Task<HttpResponseMessage> SendAsync(HttpMethod method, string uri, string permission, object body = null)
    {
        var request = new HttpRequestMessage(method, uri) { Content = body == null ? null : JsonContent.Create(body, body.GetType()) };
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = "DORSANEX gateway",
            Audience = "Any DORSANEX microservice",
            Subject = new ClaimsIdentity([new Claim(permission, "true")]),
            SigningCredentials = new SigningCredentials(JsonWebTokenSigningKey.Key, SecurityAlgorithms.HmacSha256)
        }));
        return client.SendAsync(request);
    }

    public async Task<T[]> GridAsync<T>(string resource, string permission)
    {
        var response = await SendAsync(HttpMethod.Post, resource + "/grid", permission, new GridRequestOptions());
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<GridRequestResult<T>>()).Data;
    }

    /// <summary>
    /// Polls until the condition holds; the queue listener and the clear run in the background.
    /// </summary>
    public static async Task WaitForAsync(Func<Task<bool>> condition)
    {
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (!await condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "Timed out waiting for the audit service.");
            await Task.Delay(200);
        }
    }

    public async ValueTask DisposeAsync()
    {
        client.Dispose();
        await app.StopAsync();
        await app.DisposeAsync();
    }
}
