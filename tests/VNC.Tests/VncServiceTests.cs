using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace VNC.Tests;

/// <summary>
/// The VNC service as its Program starts it (on a test server), with no licence installed.
/// </summary>
public class VncServiceTests : IClassFixture<WebApplicationFactory<DORSANEX.VNC.Program>>
{
    private readonly WebApplicationFactory<DORSANEX.VNC.Program> service;

    public VncServiceTests(WebApplicationFactory<DORSANEX.VNC.Program> service) => this.service = service;

    [Fact]
    public async Task Service_describes_itself_to_the_gateway_and_reports_no_licence()
    {
        var client = service.CreateClient();

        var request = new HttpRequestMessage(HttpMethod.Get, "api/ApplicationDescriptor");
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GatewayToken(CorePermissions.ActAsGateway));
        var response = await client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        using var descriptor = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
        Assert.Equal("VNC", descriptor.RootElement.GetProperty("name").GetString());
        Assert.Equal(DORSANEX.VNC.Constants.Guid, descriptor.RootElement.GetProperty("guid").GetGuid());
        // The host proxies sock/* as websockets and web/* for the listed verbs.
        var routes = descriptor.RootElement.GetProperty("availableRootRoutes").EnumerateArray()
            .ToDictionary(x => x.GetProperty("route").GetString());
        Assert.True(routes["sock"].GetProperty("isSocket").GetBoolean());
        Assert.Equal(31, routes["web"].GetProperty("httpMethods").GetInt32());

        using var validation = JsonDocument.Parse(await client.GetStringAsync("License/validate"));
        Assert.Equal(2, validation.RootElement.GetProperty("status").GetInt32());
    }

    [Fact]
    public async Task View_request_opens_a_relay_to_the_vnc_server()
    {
        using var vncServer = XvncServer.Start();
        var requested = new List<string>();
        await using var host = await StartHostAsync(requested, vncServer.Port);
        await SetHostAsync(host.Urls.First() + "/");

        var page = await service.CreateClient().GetStringAsync("web/view/42");
        Assert.Equal(["/api/vnc/connection/42/false"], requested);
        Assert.Contains("rfb.viewOnly = true", page);
        var connectionId = Regex.Match(page, @"sock/([0-9a-f-]{36})").Groups[1].Value;

        using var socket = await service.Server.CreateWebSocketClient().ConnectAsync(new Uri(service.Server.BaseAddress, "sock/" + connectionId), CancellationToken.None);
        var greeting = new byte[12];
        var received = 0;
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        while (received < greeting.Length)
        {
            var result = await socket.ReceiveAsync(new ArraySegment<byte>(greeting, received, greeting.Length - received), timeout.Token);
            Assert.Null(result.CloseStatusDescription);
            received += result.Count;
        }
        Assert.Matches(@"^RFB 003\.00\d\n$", Encoding.ASCII.GetString(greeting));
        // The relay ends when the browser closes (it drops the connection rather than answering).
        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);

        // The connection id is used up by the relay it opened.
        Assert.Equal("Unknown connection Id", await RefusalAsync(connectionId));
    }

    [Fact]
    public async Task Unknown_connection_id_and_plain_requests_are_refused()
    {
        Assert.Equal("Unknown connection Id", await RefusalAsync(Guid.NewGuid().ToString()));

        var plain = await service.CreateClient().GetAsync("sock/" + Guid.NewGuid());
        Assert.Equal(HttpStatusCode.BadRequest, plain.StatusCode);
    }

    private async Task<string> RefusalAsync(string connectionId)
    {
        using var socket = await service.Server.CreateWebSocketClient().ConnectAsync(new Uri(service.Server.BaseAddress, "sock/" + connectionId), CancellationToken.None);
        var result = await socket.ReceiveAsync(new ArraySegment<byte>(new byte[16]), new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
        Assert.Equal(WebSocketCloseStatus.EndpointUnavailable, result.CloseStatus);
        return result.CloseStatusDescription;
    }

    /// <summary>
    /// Points the service's Host at the given address, as the gateway sets its exposed options.
    /// </summary>
    private async Task SetHostAsync(string host)
    {
        var patch = new HttpRequestMessage(HttpMethod.Patch, "odata/core/GatewayOptions")
        {
            Content = new StringContent(JsonSerializer.Serialize(new { Host = host }), Encoding.UTF8, "application/json")
        };
        patch.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GatewayToken(CorePermissions.ManageMicroservices));
        (await service.CreateClient().SendAsync(patch)).EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Stands in for the host's api/vnc/connection on 127.0.0.1: it hands out the test's VNC server.
    /// </summary>
    private static async Task<WebApplication> StartHostAsync(List<string> requested, int vncPort)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        var app = builder.Build();
        app.MapGet("api/vnc/connection/{equipmentId}/{isControl}", (HttpRequest request) =>
        {
            requested.Add(request.Path.Value);
            return Results.Json(new { name = "Lathe 42", host = "127.0.0.1", port = vncPort, password = "secret" });
        });
        await app.StartAsync();
        return app;
    }

    private static string GatewayToken(string permission) => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Issuer = "DORSANEX gateway",
        Audience = "Any DORSANEX microservice",
        Subject = new ClaimsIdentity([new Claim(permission, "true")]),
        SigningCredentials = new SigningCredentials(JsonWebTokenSigningKey.Key, SecurityAlgorithms.HmacSha256)
    });
}

/// <summary>
/// A real VNC server (TigerVNC's Xvnc, Debian package tigervnc-standalone-server) on 127.0.0.1.
/// </summary>
public sealed class XvncServer : IDisposable
{
    private readonly Process process;

    public int Port { get; }

    private XvncServer(Process process, int port)
    {
        this.process = process;
        Port = port;
    }

    public static XvncServer Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var display = Enumerable.Range(70, 100).First(x => !File.Exists($"/tmp/.X{x}-lock") && !File.Exists($"/tmp/.X11-unix/X{x}"));

        var process = Process.Start(new ProcessStartInfo("Xvnc", $":{display} -rfbport {port} -interface 127.0.0.1 -SecurityTypes None -geometry 640x480 -nolisten tcp")
        {
            RedirectStandardError = true,
            RedirectStandardOutput = true
        });
        process.ErrorDataReceived += (_, _) => { };
        process.BeginErrorReadLine();
        process.BeginOutputReadLine();

        var server = new XvncServer(process, port);
        for (var i = 0; i < 100; i++)
        {
            try
            {
                using var probe = new TcpClient();
                probe.Connect(IPAddress.Loopback, port);
                return server;
            }
            catch (SocketException) when (!process.HasExited)
            {
                Thread.Sleep(100);
            }
        }
        server.Dispose();
        throw new InvalidOperationException("Xvnc did not start");
    }

    public void Dispose()
    {
        if (!process.HasExited)
        {
            process.Kill();
            process.WaitForExit();
        }
        process.Dispose();
    }
}
