using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using DataCollectionServerStandIn = DataCollectionServer.Program;

namespace Web.Tests;

/// <summary>
/// The host's server-facing jobs on a data-collection server (the stand-in, on 127.0.0.1) registered through
/// api/DorsanexServer: a driver installed through the host's proxy with its settings imported through
/// api/DORSANEX, bound to a work centre, its states' events and the cleaning of the records they make, values
/// written to it, its status, and the server's OPC UA and MQTT interfaces.
/// </summary>
[Collection(nameof(WebHost))]
public class DataCollectionServerTests(WebHost host)
{
    private const string Structure = "api/EnterpriseStructManagement/";

    [Fact]
    public async Task A_work_centre_is_bound_to_a_driver_whose_two_states_are_of_one_device()
    {
        await using var server = await RegisterAsync();
        var driver = await InstallAsync(server);

        var workCentre = await WorkCentreAsync(server, driver.Id);

        var machine = await ReadAsync(await server.Client.GetAsync(Structure + $"getStateInfoByDriverState/{workCentre}/{driver.MachineState}"));
        var program = await ReadAsync(await server.Client.GetAsync(Structure + $"getStateInfoByDriverState/{workCentre}/{driver.ProgramState}"));
        Assert.Equal(("Machine state", "Program"), (machine.Value<string>("StateName"), program.Value<string>("StateName")));
        Assert.Equal(machine.Value<long>("DeviceId"), program.Value<long>("DeviceId"));
    }

    [Fact]
    public async Task A_state_event_of_a_registered_server_reaches_the_work_centre_bound_to_its_driver()
    {
        await using var server = await RegisterAsync();
        var driver = await InstallAsync(server);
        var workCentre = await WorkCentreAsync(server, driver.Id);
        await AddHostTransportAsync(server);

        await SendStateAsync(server, driver, workCentre, MachineStateType.EmergencyStop);
    }

    [Fact]
    public async Task The_equipment_state_record_cleaning_removes_records_whose_downtimes_it_clears()
    {
        await using var server = await RegisterAsync();
        var driver = await InstallAsync(server);
        var workCentre = await WorkCentreAsync(server, driver.Id);
        await AddHostTransportAsync(server);
        // Two downtime records closed, each leaving a downtime entry whose record the cleaning clears.
        foreach (var state in new[] { MachineStateType.EmergencyStop, MachineStateType.Production, MachineStateType.SwitchedOn, MachineStateType.Production })
            await SendStateAsync(server, driver, workCentre, state);

        var settings = await ReadAsync(await server.Client.PostAsJsonAsync("api/Clear/grid", new { Skip = 0, Take = 100 }));
        var setting = settings["Data"]!.Single(x => x.Value<string>("EntityName") == "title_equipmentStateRecord").Value<long>("Id");
        await ReadAsync(await server.Client.PutAsJsonAsync("api/Clear/update", new { Id = setting, Days = 100, MaxRecordCount = 1, Enabled = true }));
        await ReadAsync(await server.Client.GetAsync($"api/Clear/{setting}/clear"));

        JToken result;
        for (var i = 0; (result = (await ReadAsync(await server.Client.PostAsJsonAsync("api/Clear/grid", new { Skip = 0, Take = 100 })))["Data"]!
            .Single(x => x.Value<long>("Id") == setting)["ClearResult"]!).Type == JTokenType.Null; i++)
        {
            Assert.True(i < 60, "The cleaning did not finish.");
            await Task.Delay(500);
        }
        Assert.True(result.Value<bool>("IsSuccess"), result.ToString());
        Assert.True(result.Value<int>("RemovedItemsCount") >= 3, result.ToString());
    }

    [Fact]
    public async Task A_value_written_to_a_work_centre_is_kept_by_its_driver()
    {
        await using var server = await RegisterAsync();
        var driver = await InstallAsync(server);
        var workCentre = await WorkCentreAsync(server, driver.Id);
        // Writing to drivers is a permission no group holds by default: the administrator grants it to itself.
        await WebHost.GrantAsync(server.Client, "permissionWriteToDriver", host.AdministratorId);

        var written = await server.Client.PostAsJsonAsync($"api/Equipment/write/{workCentre}", new { Url = "macro/501", Values = new[] { "7" } });

        Assert.True(written.IsSuccessStatusCode, await written.Content.ReadAsStringAsync());
        using var standIn = new HttpClient { BaseAddress = new Uri(server.App.Urls.First()) };
        Assert.Equal(["7"], (await ReadAsync(await standIn.GetAsync($"standin/drivers/{driver.Id}/variables")))["macro/501"]!.ToObject<string[]>());
    }

    [Fact]
    public async Task A_driver_whose_machine_answers_is_counted_active()
    {
        await using var server = await RegisterAsync();
        var driver = await InstallAsync(server);
        await SendAsync(server, driver.Id, driver.ProgramState, "Program", 1);

        // A new work centre makes the host read its servers' drivers and their status again.
        await WorkCentreAsync(server, driver.Id);

        for (var i = 0; (await ReadAsync(await server.Client.GetAsync("api/Statistic/getDriversCount"))).Value<long>("Active") < 1; i++)
        {
            Assert.True(i < 60, "No active driver was counted.");
            await Task.Delay(500);
        }
    }

    [Fact]
    public async Task An_opc_ua_and_an_mqtt_interface_configuration_are_built_saved_and_read_back()
    {
        await using var server = await RegisterAsync();
        var opcUa = $"api/server/{server.Name}/interfaces/opcua";
        var mqtt = $"api/server/{server.Name}/interfaces/mqtt";

        var opcUaDefault = await ReadAsync(await server.Client.GetAsync(opcUa + "/BuildDefaultConfiguration"));
        var mqttDefault = await ReadAsync(await server.Client.GetAsync(mqtt + "/BuildDefaultConfiguration"));
        Assert.Equal((4840, "dorsanex"), (opcUaDefault.Value<int>("Port"), mqttDefault.Value<string>("TopicPrefix")));
        opcUaDefault["Port"] = 4841;
        mqttDefault["TopicPrefix"] = "shop";
        await ReadAsync(await server.Client.PostAsync(opcUa, Json(opcUaDefault)));
        await ReadAsync(await server.Client.PostAsync(mqtt, Json(mqttDefault)));

        var opcUaSaved = await ReadAsync(await server.Client.GetAsync(opcUa));
        var mqttSaved = await ReadAsync(await server.Client.GetAsync(mqtt));
        Assert.Equal((4841, "shop"), (opcUaSaved.Value<int>("Port"), mqttSaved.Value<string>("TopicPrefix")));
    }

    private sealed record Server(WebApplication App, HttpClient Client, long Id, string Name) : IAsyncDisposable
    {
        public ValueTask DisposeAsync() => App.DisposeAsync();
    }

    private sealed record Driver(Guid Id, Guid MachineState, Guid ProgramState);

    /// <summary>A stand-in started on free ports and registered through api/DorsanexServer under a new name.</summary>
    private async Task<Server> RegisterAsync()
    {
        var grpc = new TcpListener(IPAddress.Loopback, 0);
        grpc.Start();
        var grpcPort = ((IPEndPoint)grpc.LocalEndpoint).Port;
        grpc.Stop();
        var app = DataCollectionServerStandIn.Build(["--urls=http://127.0.0.1:0", $"--Grpc:Port={grpcPort}"]);
        await app.StartAsync();
        var client = await host.LoggedInClientAsync();
        var name = "Server " + Guid.NewGuid();
        var created = await ReadAsync(await client.PostAsJsonAsync("api/DorsanexServer", new { Name = name, HostName = "127.0.0.1", Port = new Uri(app.Urls.First()).Port }));
        return new Server(app, client, created.Value<long>("Id"), name);
    }

    /// <summary>
    /// An enabled driver installed through the host's proxy, and driver settings with two states of its CNC 1
    /// uploaded through api/DORSANEX/importDriverSettings.
    /// </summary>
    private static async Task<Driver> InstallAsync(Server server)
    {
        var installed = await server.Client.PostAsync($"dorsanex-server/{server.Id}/api/Drivers/install",
            Json(new FanucDriverConfigurationInfo { Name = "Lathe", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8193, Enabled = true }));
        Assert.True(installed.IsSuccessStatusCode, await installed.Content.ReadAsStringAsync());
        var driver = new Driver(JsonConvert.DeserializeObject<Guid>(await installed.Content.ReadAsStringAsync()), Guid.NewGuid(), Guid.NewGuid());
        var settings = $"""
            <root xmlns="http://x-tensive.com/dorsanex/driver-config">
              <driver type="Fanuc" identifier="{driver.Id}" name="Lathe" enabled="true">
                <states>
                  <driverState identifier="{driver.MachineState}" name="Machine state" deviceClass="CNC" deviceNumber="1" isActive="true" publish="true" />
                  <driverState identifier="{driver.ProgramState}" name="Program" deviceClass="CNC" deviceNumber="1" isActive="true" publish="true" />
                </states>
              </driver>
            </root>
            """;
        using var upload = new MultipartFormDataContent { { new StringContent(settings), "file", "Lathe.xml" } };
        var imported = await server.Client.PostAsync($"api/DORSANEX/importDriverSettings/{server.Id}/{driver.Id}/Downloaded/Undefined/none", upload);
        Assert.True(imported.IsSuccessStatusCode, await imported.Content.ReadAsStringAsync());
        return driver;
    }

    /// <summary>A new enterprise, site, department and work centre, bound to the driver in its settings.</summary>
    private static async Task<long> WorkCentreAsync(Server server, Guid driver)
    {
        var client = server.Client;
        async Task<long> Create(string route, object model) => (await ReadAsync(await client.PostAsJsonAsync(Structure + route, model))).Value<long>("Id");
        var enterprise = await Create("create", new
        {
            Name = server.Name, Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        });
        var site = await Create("createSite", new
        {
            EnterpriseId = enterprise, Name = server.Name, Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "",
            Inherit = true, AvailableToAll = true
        });
        var department = await Create("createDepartment", new { Name = server.Name, Description = "", SiteId = site });
        var workCentre = await Create("createEquipment", new { DepartmentId = department, Name = server.Name });
        await ReadAsync(await client.PostAsJsonAsync(Structure + "workCenter/settings/update", new
        {
            Id = workCentre, ServerId = server.Id, DriverIdentifier = driver, IgnoredInSummaryStateChannels = Array.Empty<int>(),
            ReleaseDiscreteness = 1, NormativeReleaseDiscreteness = 1m
        }));
        return workCentre;
    }

    /// <summary>The host's event service added as the server's event transport through the host's proxy, as its UI does.</summary>
    private async Task AddHostTransportAsync(Server server)
    {
        var events = host.Services.GetRequiredService<IOptions<GrpcEventServiceOptions>>().Value;
        await ReadAsync(await server.Client.PostAsync($"dorsanex-server/{server.Id}/api/EventTransports", Json(new GrpcEventTransportInfo
        {
            Name = "DORSANEX Host", Transport = EventTransportType.GrpcTransport, IpAddress = "127.0.0.1",
            Port = events.Port == 0 ? GrpcEventServiceOptions.DefaultPort : events.Port
        })));
    }

    /// <summary>A machine state sent from the stand-in, awaited until the work centre shows it.</summary>
    private static async Task SendStateAsync(Server server, Driver driver, long workCentre, MachineStateType state)
    {
        await SendAsync(server, driver.Id, driver.MachineState, "Machine state", (int)state);
        for (var i = 0; ; i++)
        {
            var states = await server.Client.PostAsJsonAsync("api/Equipment/GetCurrentEquipmentState", new[] { workCentre });
            if (JArray.Parse(await states.Content.ReadAsStringAsync())[0]!["State"]!.ToObject<MachineStateType>() == state)
                break;
            Assert.True(i < 60, "The work centre's state did not change.");
            await Task.Delay(500);
        }
    }

    /// <summary>An event of the driver state from the stand-in, as its machine would send it.</summary>
    private static async Task SendAsync(Server server, Guid driver, Guid state, string name, int value)
    {
        using var standIn = new HttpClient { BaseAddress = new Uri(server.App.Urls.First()) };
        var sent = await standIn.PostAsync("standin/events", new StringContent(
            $$"""{"DriverIdentifier":"{{driver}}","DriverStateIdentifier":"{{state}}","Names":["{{name}}"],"Values":[{{value}}]}"""));
        Assert.True(sent.IsSuccessStatusCode, await sent.Content.ReadAsStringAsync());
    }

    private static StringContent Json(object value) => new(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");

    private static async Task<JToken> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return string.IsNullOrEmpty(body) ? null : JToken.Parse(body);
    }
}
