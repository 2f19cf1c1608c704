using System.Net;
using System.Net.Http.Json;
using System.Text;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using DataCollectionServerStandIn = DataCollectionServer.Program;

namespace Web.Tests;

/// <summary>
/// A data-collection server (the stand-in, on 127.0.0.1) registered through api/DorsanexServer, and a driver
/// configured on it through the host's proxy to that server (/dorsanex-server/{id}/...).
/// </summary>
[Collection(nameof(WebHost))]
public class DriverTests(WebHost host)
{
    [Fact]
    public async Task A_driver_configured_through_the_host_is_installed_on_the_registered_server()
    {
        await using var server = DataCollectionServerStandIn.Build(["--urls=http://127.0.0.1:0", "--Grpc:Port=0"]);
        await server.StartAsync();
        var port = new Uri(server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Port;
        var client = await host.LoggedInClientAsync();

        var created = await client.PostAsJsonAsync("api/DorsanexServer", new { Name = "Shop floor server", HostName = "127.0.0.1", Port = port });
        Assert.True(created.IsSuccessStatusCode, await created.Content.ReadAsStringAsync());
        var serverId = JObject.Parse(await created.Content.ReadAsStringAsync()).Value<long>("Id");
        // Registering enrolls the host with the server: it sends its public key.
        Assert.False(string.IsNullOrEmpty(server.Services.GetRequiredService<DataCollectionServer.ServerSettings>().HostPublicKey));

        var configuration = new FanucDriverConfigurationInfo
        {
            Name = "Lathe 7", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8193, CncType = FanucCncType.Series0i, Enabled = true
        };
        var installed = await client.PostAsync($"dorsanex-server/{serverId}/api/Drivers/install",
            new StringContent(JsonConvert.SerializeObject(configuration), Encoding.UTF8, "application/json"));
        Assert.True(installed.IsSuccessStatusCode, await installed.Content.ReadAsStringAsync());
        var driverId = JsonConvert.DeserializeObject<Guid>(await installed.Content.ReadAsStringAsync());

        var received = Assert.IsType<FanucDriverConfigurationInfo>(server.Services.GetRequiredService<DataCollectionServer.Drivers>().GetDriverConfiguration(driverId));
        Assert.Equal(("Lathe 7", "127.0.0.1", (ushort)8193, FanucCncType.Series0i, true),
            (received.Name, received.Host, received.Port, received.CncType, received.Enabled));
    }

    [Fact]
    public async Task A_value_written_through_the_driver_api_reaches_the_driver_over_grpc()
    {
        var grpcPort = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        grpcPort.Start();
        var grpcPortNumber = ((IPEndPoint)grpcPort.LocalEndpoint).Port;
        grpcPort.Stop();
        await using var server = DataCollectionServerStandIn.Build(["--urls=http://127.0.0.1:0", $"--Grpc:Port={grpcPortNumber}"]);
        await server.StartAsync();
        var port = new Uri(server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Port;
        var driverId = await server.Services.GetRequiredService<DataCollectionServer.Drivers>().InstallDriverAsync(
            new FanucDriverConfigurationInfo { Name = "Press 2", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8193 }, default);
        // Writing to drivers is a permission no group holds by default: the administrator grants it to itself.
        var client = await host.LoggedInClientAsync();
        await WebHost.GrantAsync(client, "permissionWriteToDriver", host.AdministratorId);
        var created = await client.PostAsJsonAsync("api/DorsanexServer", new { Name = "Press line server", HostName = "127.0.0.1", Port = port });
        Assert.True(created.IsSuccessStatusCode, await created.Content.ReadAsStringAsync());

        // The host finds the server's channel manager by name and writes over gRPC on the server's one port.
        var written = await client.PostAsJsonAsync($"api/Driver/write/Press line server/{driverId}", new { Url = "macro/500", Values = new[] { "42" } });

        Assert.True(written.IsSuccessStatusCode, await written.Content.ReadAsStringAsync());
        Assert.Equal(["42"], server.Services.GetRequiredService<DataCollectionServer.Drivers>().GetVariables(driverId)["macro/500"]);
    }

    [Fact]
    public async Task A_department_signal_keeps_the_driver_of_a_second_machine_when_the_first_moves_to_another_driver()
    {
        await using var server = DataCollectionServerStandIn.Build(["--urls=http://127.0.0.1:0", "--Grpc:Port=0"]);
        await server.StartAsync();
        var port = new Uri(server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Port;
        var drivers = server.Services.GetRequiredService<DataCollectionServer.Drivers>();
        var shared = await drivers.InstallDriverAsync(new FanucDriverConfigurationInfo { Name = "Shared driver", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8193 }, default);
        var other = await drivers.InstallDriverAsync(new FanucDriverConfigurationInfo { Name = "Other driver", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8194 }, default);
        var client = await host.LoggedInClientAsync();
        async Task<JToken> Post(string route, object body)
        {
            var response = await client.PostAsJsonAsync(route, body);
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, text);
            return JToken.Parse(text);
        }
        const string api = "api/EnterpriseStructManagement/";
        var name = Guid.NewGuid().ToString("N");
        var serverId = (await Post("api/DorsanexServer", new { Name = "Signal server " + name, HostName = "127.0.0.1", Port = port })).Value<long>("Id");
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);
        var site = (await Post(api + "createSite", new
        {
            EnterpriseId = enterprise, Name = "Signal site " + name, Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        })).Value<long>("Id");
        var department = (await Post(api + "createDepartment", new { Name = "Signal department " + name, Description = "", SiteId = site })).Value<long>("Id");
        Task<JToken> SetDriver(long equipment, Guid driver) => Post(api + "workCenter/settings/update", new
        {
            Id = equipment, ServerId = serverId, DriverIdentifier = driver, MainChannel = 1, IgnoredInSummaryStateChannels = Array.Empty<int>(),
            ReleaseDiscreteness = 1, NormativeReleaseDiscreteness = 1m
        });
        // Two machines of the department on one driver, then a signal for the department.
        var first = (await Post(api + "createEquipment", new { DepartmentId = department, Name = "First lathe", Model = "L-1" })).Value<long>("Id");
        var second = (await Post(api + "createEquipment", new { DepartmentId = department, Name = "Second lathe", Model = "L-1" })).Value<long>("Id");
        await SetDriver(first, shared);
        await SetDriver(second, shared);
        var signal = (await Post("api/Signals/saveSignal", new { Id = 0, Enabled = true, Name = "Department signal " + name, Description = "", Departments = new[] { department }, Equipment = Array.Empty<long>() })).Value<long>("Id");

        // The first machine moves to another driver; the second stays on the shared one.
        await SetDriver(first, other);
        Guid[] signalDrivers = [];
        for (var i = 0; i < 60 && !signalDrivers.Contains(other); i++)
        {
            await Task.Delay(500);
            signalDrivers = JArray.Parse(await client.GetStringAsync($"api/Signals/getSignalDriverList/{signal}")).Select(x => x["DriverIdentifier"]!.ToObject<Guid>()).ToArray();
        }

        Assert.Contains(other, signalDrivers);
        Assert.Contains(shared, signalDrivers);
    }

    [Fact]
    public async Task A_server_without_a_name_or_that_does_not_answer_is_refused()
    {
        var client = await host.LoggedInClientAsync();

        var unnamed = await client.PostAsJsonAsync("api/DorsanexServer", new { Name = "", HostName = "127.0.0.1", Port = 1 });
        Assert.False(unnamed.IsSuccessStatusCode);
        // Nothing listens on the port: the enrollment fails and the registration with it.
        var silent = await client.PostAsJsonAsync("api/DorsanexServer", new { Name = "Silent server", HostName = "127.0.0.1", Port = 1 });
        Assert.False(silent.IsSuccessStatusCode);
    }
}
