using System.Net;
using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Web.Tests;

/// <summary>
/// The web host in-process through its own Program, on the in-memory ORM (provider "memory"), its gRPC
/// event service on 127.0.0.1, and one microservice, "Audit", found through the
/// Microservices:Audit:Address/Port settings: a small service on 127.0.0.1 answering what the host asks
/// a microservice (the security token, api/ApplicationDescriptor) and echoing every other call.
/// </summary>
public sealed class WebHost : WebApplicationFactory<Program>, IAsyncLifetime
{
    public const string Login = "web-admin";
    public const string Password = "web-admin-1";

    private WebApplication microservice;

    public int MicroservicePort { get; private set; }

    /// <summary>The stand-in microservice's module GUID (its descriptor's Guid).</summary>
    public static readonly Guid MicroserviceGuid = new("0B5C3D1E-7A10-4A51-9F3B-1E2D7C4A9B60");

    /// <summary>The security token the host gave the microservice; it calls the host with it in the apiToken header.</summary>
    public Guid MicroserviceToken { get; private set; }

    private sealed record GatewaySecurity(Guid Token);

    public async Task InitializeAsync()
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        microservice = builder.Build();
        // Every microservice answers with its version (002's VersionInjectionMiddleware); the host reads it with the descriptor.
        microservice.Use((context, next) => { context.Response.Headers.Append("Microservice-version", "1.0.0.0"); return next(context); });
        microservice.MapPost("api/Security/RefreshSecurityToken", (GatewaySecurity security) => { MicroserviceToken = security.Token; return Results.Ok(); });
        microservice.MapGet("api/ApplicationDescriptor", () => Results.Json(new
        {
            Name = "Audit",
            DisplayName = "Audit",
            Guid = MicroserviceGuid,
            AvailablePermissions = Array.Empty<object>(),
            AvailableRootRoutes = new[] { new { Route = "api", HttpMethods = 0x1F, IsSocket = false } }
        }, new System.Text.Json.JsonSerializerOptions()));
        microservice.Map("{**rest}", (HttpContext context) => Results.Text($"audit {context.Request.Method} {context.Request.Path}"));
        await microservice.StartAsync();
        MicroservicePort = new Uri(microservice.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Port;

        // The host authenticates with Negotiate, which needs Kestrel's connection features: it runs on Kestrel.
        Environment.SetEnvironmentVariable("HostWebAddresses", "http://127.0.0.1:0");
        UseKestrel(0);
        Environment.SetEnvironmentVariable("DatabaseConnection__Provider", "memory");
        Environment.SetEnvironmentVariable("DatabaseConnection__ConnectionString", "web-tests");
        Environment.SetEnvironmentVariable("GrpcOptions__Host", "127.0.0.1");
        Environment.SetEnvironmentVariable("GrpcOptions__Port", "0");
        Environment.SetEnvironmentVariable("Microservices__Audit__Address", "127.0.0.1");
        Environment.SetEnvironmentVariable("Microservices__Audit__Port", MicroservicePort.ToString());

        // The host builds its domain in the background; the API serves once the status is Running.
        var status = Services.GetRequiredService<ISystemStatusProvider>();
        for (var i = 0; i < 600 && status.SystemStatus != SystemStatus.Running; i++)
        {
            Assert.True(status.SystemStatus != SystemStatus.Error, status.StartupException?.ToString());
            await Task.Delay(100);
        }
        Assert.Equal(SystemStatus.Running, status.SystemStatus);
        ClientOptions.BaseAddress = new Uri(Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First());

        Services.GetRequiredService<ISystemSessionExecutor>().Execute(() =>
        {
            var securityService = Services.GetRequiredService<ISecurityService>();
            var userId = securityService.CreateUser(new UserModel { DisplayName = Login, Name = Login });
            Services.GetRequiredService<ISecurityManagmentService>().AddFormLogin(userId, Login, Password);
            var user = Services.GetRequiredService<IUserStore>().GetUser<User>(userId);
            securityService.Include(user, Lanlafen.Orm.Query.All<Group>().Single(g => g.SID == Group.Administrators));
        });
    }

    public async Task<HttpClient> LoggedInClientAsync()
    {
        var client = CreateClient(new WebApplicationFactoryClientOptions { BaseAddress = ClientOptions.BaseAddress, HandleCookies = true, AllowAutoRedirect = false });
        var login = await client.PostAsJsonAsync("api/Account/Login", new { UserName = Login, Password });
        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        return client;
    }

    /// <summary>
    /// The program's own app.Run() stops and disposes the host as soon as the factory stops it, so the
    /// factory's stop can find the host's services already disposed: that ends the host just the same.
    /// </summary>
    public override async ValueTask DisposeAsync()
    {
        try
        {
            await base.DisposeAsync();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    async Task IAsyncLifetime.DisposeAsync()
    {
        await DisposeAsync();
        await microservice.DisposeAsync();
    }
}

/// <summary>One host serves every test class: the host keeps process-wide state (the domain, the session resolver).</summary>
[CollectionDefinition(nameof(WebHost))]
public sealed class WebHostCollection : ICollectionFixture<WebHost>;
