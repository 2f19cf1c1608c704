using System.Net;
using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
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
    /// <summary>The built-in administrator's form login; the start changes its first password "admin" to Password.</summary>
    public const string Login = "admin";
    public const string Password = "web-admin-1";

    /// <summary>The built-in administrator's user id.</summary>
    public long AdministratorId { get; private set; }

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
        // Every microservice answers with its version (DORSANEX.Core.Microservice's VersionInjectionMiddleware); the host reads it with the descriptor.
        microservice.Use((context, next) => { context.Response.Headers.Append("Microservice-version", "1.0.0.0"); return next(context); });
        microservice.MapPost("api/Security/RefreshSecurityToken", (GatewaySecurity security) => { MicroserviceToken = security.Token; return Results.Ok(); });
        microservice.MapGet("api/ApplicationDescriptor", () => Results.Json(new
        {
            Name = "Audit",
            DisplayName = "Audit",
            Guid = MicroserviceGuid,
            AvailablePermissions = new[] { new { Key = "5D6E7F80-1A2B-4C3D-8E9F-0A1B2C3D4E5F", DisplayName = "Echo" } },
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

        // The administrator's first sign-in asks for a new password; signed in with it, the
        // administrator names itself as the tests know it.
        var client = CreateClient();
        var first = JObject.Parse(await (await client.PostAsJsonAsync("api/Account/Login", new { UserName = Login, Password = "admin" })).Content.ReadAsStringAsync());
        Assert.Equal((false, true), (first.Value<bool>("IsAuth"), first.Value<bool>("PasswordMustChanged")));
        var changed = await client.PostAsJsonAsync("api/Account/changePassword", new { UserName = Login, OldPassword = "admin", NewPassword = Password, ConfirmNewPassword = Password });
        AdministratorId = JObject.Parse(await changed.Content.ReadAsStringAsync()).Value<long>("Id");
        (await client.PostAsJsonAsync("api/User/update", new { Id = AdministratorId, DisplayName = Login, Name = Login })).EnsureSuccessStatusCode();

        // The microservice registered and synchronized at the start granted its permission to the Administrators.
        var group = JArray.Parse(await client.GetStringAsync("api/Permission/groups")).Single(g => g.Value<string>("Name") == "Audit");
        var echo = JArray.Parse(await client.GetStringAsync($"api/Permission/group/{group["Id"]}/list")).Single();
        Assert.Equal("administratorsGroupName", JObject.Parse(await client.GetStringAsync($"api/Permission/{echo["Id"]}/subjectPermission")).Value<string>("TextValue"));
    }

    public async Task<HttpClient> LoggedInClientAsync(string login = Login, string password = Password)
    {
        var client = CreateClient(new WebApplicationFactoryClientOptions { BaseAddress = ClientOptions.BaseAddress, HandleCookies = true, AllowAutoRedirect = false });
        var response = await client.PostAsJsonAsync("api/Account/Login", new { UserName = login, Password = password });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return client;
    }

    /// <summary>Grants the permission of that name to a user or a group, as an administrator does through api/Permission.</summary>
    public static async Task GrantAsync(HttpClient administrator, string permissionName, long subjectId)
    {
        foreach (var group in JArray.Parse(await administrator.GetStringAsync("api/Permission/groups")))
        {
            var permission = JArray.Parse(await administrator.GetStringAsync($"api/Permission/group/{group["Id"]}/list")).SingleOrDefault(p => p.Value<string>("Name") == permissionName);
            if (permission != null)
            {
                (await administrator.PostAsJsonAsync("api/Permission/subjectPermission/edit", new { Id = permission.Value<long>("Id"), ChangeItems = new { Added = new[] { subjectId } } })).EnsureSuccessStatusCode();
                return;
            }
        }
        Assert.Fail($"No permission {permissionName}");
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
