using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Web;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>
/// The page DORSANEXWallMiddleware sends page requests to while the host starts or is in error.
/// </summary>
[Collection(nameof(WebHost))]
public class StatusPageTests(WebHost host)
{
    [Fact]
    public async Task The_status_page_shows_the_current_status()
    {
        var page = await host.CreateClient().GetAsync("Home/Info");

        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        // No translation of the host's texts is in the tree: the key is shown.
        Assert.Contains($"<div id=\"status\">{HomeControllerResources.SystemStatus_Running}</div>", await page.Content.ReadAsStringAsync());
    }
}

/// <summary>
/// The real Audit service (DORSANEX.Audit's built program, started by the test on 127.0.0.1) in the stand-in's place:
/// the host's "Audit" setting is pointed at it for the test, then back at the stand-in.
/// </summary>
[Collection(nameof(WebHost))]
public partial class AuditServiceTests(WebHost host) : IAsyncLifetime
{
    private Process audit;

    private HttpClient client;

    public async Task InitializeAsync()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        audit = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "DORSANEX.Audit"),
            [$"--urls=http://127.0.0.1:{port}", "--DatabaseConnection:ConnectionUrl=memory://web-tests"]));
        client = await host.LoggedInClientAsync();
        await PointAuditAtAsync(port, DORSANEX.Audit.Constants.Guid);
    }

    public async Task DisposeAsync()
    {
        try
        {
            await SaveAuditAsync(false);
            await PointAuditAtAsync(host.MicroservicePort, WebHost.MicroserviceGuid);
        }
        finally
        {
            audit.Kill();
            await audit.WaitForExitAsync();
        }
    }

    /// <summary>
    /// Points the host's Audit setting at a port and synchronizes it until it carries the guid of the service there
    /// and, for the Audit service, until the host's proxy reaches it (the host rebuilds its routes and audit senders
    /// on the settings' change event, after the synchronization).
    /// </summary>
    private async Task PointAuditAtAsync(int port, Guid guid)
    {
        JToken Setting(string list) => JArray.Parse(list).Single(x => x.Value<string>("Name") == "Audit");
        var id = Setting(await client.GetStringAsync("api/MicroserviceSettings/list")).Value<long>("Id");
        (await client.PostAsJsonAsync("api/MicroserviceSettings/update", new { Id = id, Host = "127.0.0.1", Port = port, Scheme = "http" })).EnsureSuccessStatusCode();
        for (var i = 0; i < 150; i++)
        {
            await client.PostAsync($"api/MicroserviceSettings/{id}/synchronize", null);
            if (Setting(await client.GetStringAsync("api/MicroserviceSettings/list")).Value<string>("Guid") == guid.ToString()
                && (guid != DORSANEX.Audit.Constants.Guid || (await client.PostAsJsonAsync("Audit/api/UserAction/grid", new { })).IsSuccessStatusCode))
                return;
            await Task.Delay(200);
        }
        Assert.Fail($"The host's Audit setting does not reach the service on port {port}.");
    }

    private Task<HttpResponseMessage> SaveAuditAsync(bool save)
    {
        var audit = host.Services.GetRequiredService<DorsanexSettings>().AuditSettings;
        return client.PostAsJsonAsync("api/Settings/save", new[] { audit.UserActions.Save.SID, audit.UserSessions.Save.SID }.Select(sid => new { SID = sid, Value = save }).ToArray());
    }

    [Fact]
    public async Task An_anonymous_call_the_audit_service_refuses_comes_back_with_its_status_and_error()
    {
        var anonymous = host.CreateClient();

        var refused = await anonymous.PostAsJsonAsync("Audit/api/UserAction", new { UserId = 7 });

        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        var error = JObject.Parse(await refused.Content.ReadAsStringAsync());
        Assert.Equal(("BadResponse", "ServiceResponseException"), (error.Value<string>("ExceptionGroup"), error.Value<string>("ExceptionType")));
        // Audit's own answer, its validation problem, comes through in the message.
        Assert.Contains("The ActionName field is required.", error.Value<string>("ExceptionMessage"));
    }

    [Fact]
    public async Task With_the_audit_on_a_sign_in_and_a_user_action_reach_the_audit_services_grids()
    {
        (await SaveAuditAsync(true)).EnsureSuccessStatusCode();

        var user = await host.LoggedInClientAsync();
        (await user.PostAsJsonAsync("api/ShiftName/create", new { Name = "Audited", Color = "#008000" })).EnsureSuccessStatusCode();

        JToken[] actions = [], sessions = [];
        for (var i = 0; i < 100 && (actions.Length < 2 || sessions.Length == 0); i++)
        {
            await Task.Delay(200);
            actions = (await GridAsync("UserAction")).Where(x => x.Value<string>("actionName") is "/api/Account/Login" or "/api/ShiftName/create").ToArray();
            sessions = await GridAsync("UserSessionRecord");
        }
        Assert.Equal(["/api/Account/Login", "/api/ShiftName/create"], actions.Select(x => x.Value<string>("actionName")).Order());
        // The sign-in opened the user's session record.
        Assert.Contains(sessions, x => x.Value<long>("userId") == actions[0].Value<long>("userId"));
    }

    private async Task<JToken[]> GridAsync(string resource)
    {
        var response = await client.PostAsJsonAsync($"Audit/api/{resource}/grid", new { });
        response.EnsureSuccessStatusCode();
        return JObject.Parse(await response.Content.ReadAsStringAsync())["data"]!.ToArray();
    }
}
