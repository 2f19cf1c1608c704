using System.Net;
using System.Net.Http.Json;
using System.Text;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Contracts;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using DataCollectionServerStandIn = DataCollectionServer.Program;

namespace Web.Tests;

/// <summary>
/// Lanlafen.Aldelin.Host.DORSANEX's structure area: the snapshot screen (api/Snapshot) configuring a driver's snapshots on its data-collection
/// server (the stand-in, on 127.0.0.1) over gRPC.
/// </summary>
[Collection(nameof(WebHost))]
public class SnapshotTests(WebHost host)
{
    [Fact]
    public async Task A_snapshot_created_through_the_host_is_stored_with_the_driver_on_its_server_and_read_back()
    {
        var grpcPort = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        grpcPort.Start();
        var grpcPortNumber = ((IPEndPoint)grpcPort.LocalEndpoint).Port;
        grpcPort.Stop();
        await using var server = DataCollectionServerStandIn.Build(["--urls=http://127.0.0.1:0", $"--Grpc:Port={grpcPortNumber}"]);
        await server.StartAsync();
        var port = new Uri(server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Port;
        var drivers = server.Services.GetRequiredService<DataCollectionServer.Drivers>();
        var driverId = await drivers.InstallDriverAsync(
            new FanucDriverConfigurationInfo { Name = "Lathe 9", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8193 }, default);
        var client = await host.LoggedInClientAsync();
        var created = await client.PostAsJsonAsync("api/DorsanexServer", new { Name = "Snapshot server", HostName = "127.0.0.1", Port = port });
        Assert.True(created.IsSuccessStatusCode, await created.Content.ReadAsStringAsync());

        var model = new SnapshotModel
        {
            Name = "Spindle load", ServerName = "Snapshot server", DriverIdentifier = driverId,
            SnapshotConfigurationInfo = new FanucSnapshotConfigurationInfo { Type = DorsanexSnapshotType.Fanuc }
        };
        var response = await client.PostAsync("api/Snapshot/createSnapshot",
            new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        var answer = JObject.Parse(await response.Content.ReadAsStringAsync());
        var snapshotId = Guid.Parse(answer.Value<string>("SnapshotIdentifier")!);

        // The host gives the snapshot its identifier and name; the server keeps it with the driver.
        Assert.Equal("Spindle load", answer.Value<string>("Name"));
        Assert.Equal("Spindle load", drivers.GetDriverSnapshotConfiguration(driverId, snapshotId).Name);
        var read = await client.GetAsync($"api/Snapshot/getSnapshot/Snapshot server/{driverId}/{snapshotId}");
        Assert.True(read.IsSuccessStatusCode, await read.Content.ReadAsStringAsync());
        Assert.Equal(snapshotId, Guid.Parse(JObject.Parse(await read.Content.ReadAsStringAsync()).Value<string>("Identifier")!));
    }

    [Fact]
    public async Task A_snapshot_without_a_model_is_refused()
    {
        var client = await host.LoggedInClientAsync();

        var response = await client.PostAsync("api/Snapshot/createSnapshot", new StringContent("null", Encoding.UTF8, "application/json"));

        Assert.False(response.IsSuccessStatusCode);
    }
}
